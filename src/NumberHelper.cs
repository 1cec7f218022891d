/*
 * Shortens large amounts to one decimal place with a K, M or B suffix.
 */
using UnityEngine;

public static class NumberHelper
{
    private const double BILLION = 1000000000;
    private const double MILLION = 1000000;
    private const double THOUSAND = 1000;

    /// <summary>
    /// Checks the largest threshold first. For example, 1500 gives "1.5K", 2,345,678 gives "2.3M",
    /// and 999 stays "999" through amount.ToString() because no suffix applies. Negative amounts
    /// never get a suffix.
    /// </summary>
    public static string MorphNumber(float amount)
    {
        double finalValue = amount;
        string suffix = string.Empty;

        if(amount >= BILLION)
        {
            finalValue /= BILLION;
            suffix = "B";
        }
        else if(amount >= MILLION)
        {
            finalValue /= MILLION;
            suffix = "M";
        }
        else if(amount >= THOUSAND)
        {
            finalValue /= THOUSAND;
            suffix = "K";
        }

        if(string.IsNullOrEmpty(suffix))
        {
            return amount.ToString();
        }

        return finalValue.ToString("0.0") + suffix;
    }
}
