using System.Globalization;
using UnityEngine;

/// <summary>
/// What the game asks the phone: its OS version, the user's country and whether the Facebook app
/// is installed.
/// </summary>
public class DGNative : DGSingleton<DGNative>
{
    public string OSVersion
    {
        get { return SystemInfo.operatingSystem; }
    }

    /// <summary>
    /// Upper-case ISO 3166 code of the current culture; "US" when the culture names no country.
    /// </summary>
    public string UserLocaleCountryCode
    {
        get
        {
            string name = CultureInfo.CurrentCulture.Name;
            int dash = name.LastIndexOf('-');
            if (dash < 0 || name.Length - dash - 1 != 2)
            {
                return "US";
            }
            return name.Substring(dash + 1).ToUpper();
        }
    }

    /// <summary>
    /// The stand-in phone has no Facebook app.
    /// </summary>
    public static bool IsFacebookAppInstalled()
    {
        return false;
    }
}
