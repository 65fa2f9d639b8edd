/*
 * Formats numbers for display: unit suffixes for powers of a thousand, three-digit truncation of
 * floats and big integers, and decimal shifting of floats into integer strings, plus random
 * strings from chosen character sets.
 */
using System;
using System.Globalization;
using System.Numerics;
using System.Text;

public static class StringUtil
{
    //每3个0一个单位: K M B T, 再往后 aa ab ... az ba ...
    static readonly string[] units = { "", "K", "M", "B", "T" };

    /// <summary>
    /// 10的zeroNum次方的单位, 如 3 -> K, 6 -> M
    /// </summary>
    public static string getUnitString(this int zeroNum)
    {
        // After "", K, M, B, T come two letters: zeroNum 15 gives i = 5, minus 5 is 0, so "aa"; 18
        // gives "ab".
        int i = zeroNum / 3;
        if (i < units.Length) return units[i];
        i -= units.Length;
        return "" + (char)('a' + i / 26 % 26) + (char)('a' + i % 26);
    }

    /// <summary>
    /// 保留3位有效数字 (多的舍去), 如 1.2345 -> 1.23, 12.345 -> 12.3, 123.45 -> 123
    /// </summary>
    public static string g3(float value)
    {
        if (value == 0) return "0";
        decimal d = (decimal)value;
        // Digits before the point: 12.345 gives floor(1.09) + 1 = 2, so f = 10 and the result is
        // 12.3; values of 1000 and up get f = 1 and only lose their fraction.
        int digits = (int)Math.Floor(Math.Log10(Math.Abs((double)d))) + 1;
        decimal f = (decimal)Math.Pow(10, Math.Max(0, Math.Min(20, 3 - digits)));
        return ((double)(Math.Truncate(d * f) / f)).ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// 大数字的简写, 3位有效数字加单位, 如 12345 -> 12.3K
    /// </summary>
    public static string getValidString(BigInteger num)
    {
        string sign = num.Sign < 0 ? "-" : "";
        string s = BigInteger.Abs(num).ToString();
        if (s.Length <= 3) return sign + s;
        // Example 12345: length 5, zeroNum = 4 / 3 * 3 = 3, intLen 2, dec "3", giving "12.3K";
        // 1000 gives dec "00" trimmed to "", so "1K".
        int zeroNum = (s.Length - 1) / 3 * 3;
        int intLen = s.Length - zeroNum;
        string dec = s.Substring(intLen, 3 - intLen).TrimEnd('0');
        return sign + s.Substring(0, intLen) + (dec == "" ? "" : "." + dec) + getUnitString(zeroNum);
    }

    /// <summary>
    /// value 乘 10的zeroNum次方 的整数字符串 (小数部分舍去), 如 (1.5, 3) -> "1500"
    /// </summary>
    public static string getStringByZeroNum(float value, int zeroNum)
    {
        string s = ((decimal)value).ToString(CultureInfo.InvariantCulture);
        int dot = s.IndexOf('.');
        string intPart = dot < 0 ? s : s.Substring(0, dot);
        string decPart = dot < 0 ? "" : s.Substring(dot + 1);
        // Extra decimals are cut, missing ones padded: (1.5, 3) gives "1" + "500"; (1.2345, 2)
        // gives "123".
        decPart = decPart.Length >= zeroNum ? decPart.Substring(0, zeroNum) : decPart.PadRight(zeroNum, '0');
        return intPart + decPart;
    }

    /// <summary>
    /// 随机字符串: 数字, 小写, 大写, 符号, 再加 custom 里的字符
    /// </summary>
    public static string getRandomString(int length, bool useNum, bool useLow, bool useUpp, bool useSpe, string custom)
    {
        string pool = custom ?? "";
        if (useNum) pool += "0123456789";
        if (useLow) pool += "abcdefghijklmnopqrstuvwxyz";
        if (useUpp) pool += "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        if (useSpe) pool += "!\"#$%&'()*+,-./:;<=>?@[\\]^_`{|}~";
        StringBuilder sb = new StringBuilder();
        Random r = new Random();
        for (int i = 0; i < length; i++)
        {
            // With every flag false and custom null or empty the pool is empty, and any length
            // above zero throws on indexing.
            sb.Append(pool[r.Next(pool.Length)]);
        }
        return sb.ToString();
    }
}
