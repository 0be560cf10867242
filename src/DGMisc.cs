using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Small text helpers: \uXXXX decoding, Base64, and the country codes packed into leaderboard
/// scores as a three-digit index.
/// </summary>
public class DGMisc
{
    private static readonly string[] countryCodes = new string[]
    {
        "us", "kr", "jp", "cn", "tw", "hk", "gb", "de", "fr", "it",
        "es", "pt", "br", "mx", "ar", "ca", "au", "nz", "ru", "ua",
        "pl", "nl", "be", "ch", "at", "se", "no", "dk", "fi", "ie",
        "tr", "gr", "il", "sa", "ae", "eg", "za", "ng", "in", "id",
        "th", "vn", "ph", "my", "sg", "cl", "co", "pe", "cz", "hu"
    };

    public static string DecodeEncodedNonAsciiCharacters(string value)
    {
        return Regex.Replace(value, @"\\u(?<code>[0-9a-fA-F]{4})", m =>
            ((char)int.Parse(m.Groups["code"].Value, NumberStyles.HexNumber)).ToString());
    }

    public static string EncodeBase64(string value)
    {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(value));
    }

    /// <summary>
    /// Empty for an index outside the table.
    /// </summary>
    public static string GetCountryCode(int index)
    {
        if (index < 0 || index >= countryCodes.Length)
        {
            return string.Empty;
        }
        return countryCodes[index];
    }

    /// <summary>
    /// -1 for a code outside the table.
    /// </summary>
    public static int GetCountryCodeIndex(string lowerCaseCountryCode)
    {
        return Array.IndexOf(countryCodes, lowerCaseCountryCode);
    }
}
