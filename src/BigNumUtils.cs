using System.Numerics;

/// <summary>
/// Shows big coin amounts short: 1234567 with 2 decimals is "1.23M".
/// </summary>
public static class BigNumUtils
{
    private static readonly string[] units = { "", "K", "M", "B", "T" };

    /// <summary>
    /// Below 1000 the number is shown whole; above, in thousands, millions, ... and past the
    /// named units in aa, ab, ... with the decimals cut, not rounded.
    /// </summary>
    public static string ToString(BigInteger num, int decimals = 2)
    {
        BigInteger absolute = BigInteger.Abs(num);
        if (absolute < 1000)
        {
            return num.ToString();
        }
        int unit = 0;
        BigInteger scale = 1;
        while (absolute >= scale * 1000)
        {
            scale *= 1000;
            unit++;
        }
        BigInteger whole = BigInteger.DivRem(absolute, scale, out BigInteger rest);
        string text = (num.Sign < 0 ? "-" : "") + whole;
        if (decimals > 0)
        {
            string fraction = (rest * BigInteger.Pow(10, decimals) / scale).ToString().PadLeft(decimals, '0');
            text += "." + fraction;
        }
        return text + UnitName(unit);
    }

    /// <summary>
    /// Coins are kept as BigInteger strings.
    /// </summary>
    public static string ToString(string num, int decimals = 2)
    {
        return ToString(BigInteger.Parse(num), decimals);
    }

    private static string UnitName(int unit)
    {
        if (unit < units.Length)
        {
            return units[unit];
        }
        int index = unit - units.Length;
        return ((char)('a' + index / 26 % 26)).ToString() + (char)('a' + index % 26);
    }
}
