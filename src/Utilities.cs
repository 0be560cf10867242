using System.Collections.Generic;

/// <summary>
/// Small string helpers.
/// </summary>
public class Utilities
{
    /// <summary>
    /// The items joined by commas: "a,b,c".
    /// </summary>
    public static string ToCommaSeparateList(List<string> list)
    {
        return string.Join(",", list);
    }
}
