/*
 * Wraps an int and formats it through NumberHelper.MorphNumber, which takes it as a float.
 */
using UnityEngine;

public class MNumber
{
    public int value;

    public MNumber(int v)
    {
        value = v;
    }

    public string MorphNumber()
    {
        return NumberHelper.MorphNumber(value);
    }
}
