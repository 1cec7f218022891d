using UnityEngine;

public static class NumberHelper
{
    private const double BILLION = 1000000000;
    private const double MILLION = 1000000;
    private const double THOUSAND = 1000;

    /// <summary>
    /// Shortens large numbers to one decimal place, e.g. 1,250,000 gives "1.3M" and 999 gives
    /// "999".
    /// </summary>
    public static string MorphNumber(float amount)
    {
        double finalValue = amount;
        string whatInit = string.Empty;

        // Checked from the largest unit down, so 2,000,000,000 gives "2.0B" and not "2000.0M".
        if(amount >= BILLION)
        {
            finalValue /= BILLION;
            whatInit = "B";
        }
        else if(amount >= MILLION)
        {
            finalValue /= MILLION;
            whatInit = "M";
        }
        else if(amount >= THOUSAND)
        {
            finalValue /= THOUSAND;
            whatInit = "K";
        }

        if(string.IsNullOrEmpty(whatInit))
        {
            // Below a thousand the float is printed as it is, with no suffix.
            return amount.ToString();
        }

        return finalValue.ToString("0.0") + whatInit;
    }
}
