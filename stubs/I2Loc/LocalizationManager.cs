// Stand-in for the I2 Localization asset (I2.Loc): LocalizationManager over a plain tab-separated
// table, Resources/I2Languages (header "Term" + one column per language, one row per term).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        /// <summary>The table's rows by their first cell; the header row is under "Term".</summary>
        private static readonly Dictionary<string, string[]> rows = Load();
        private static string currentLanguage = "English";

        internal static readonly List<Localize> Live = new List<Localize>();

        public static string CurrentLanguage
        {
            get
            {
                return currentLanguage;
            }
            set
            {
                currentLanguage = value;
                foreach (Localize localize in Live)
                {
                    localize.OnLocalize();
                }
            }
        }

        public static bool HasLanguage(string lang, bool allowDiscartingRegion, bool initialize)
        {
            return Array.IndexOf(rows["Term"], lang) > 0;
        }

        public static string GetTermTranslation(string term)
        {
            return rows.TryGetValue(term, out string[] row) ? row[Array.IndexOf(rows["Term"], currentLanguage)] : term;
        }

        public static UnityEngine.Object FindAsset(string name)
        {
            Font font = new Font();
            font.name = name;
            return font;
        }

        private static Dictionary<string, string[]> Load()
        {
            Dictionary<string, string[]> table = new Dictionary<string, string[]>();
            foreach (string line in Resources.Load<TextAsset>("I2Languages").text.Split('\n', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] cells = line.Split('\t');
                table[cells[0]] = cells;
            }
            return table;
        }
    }
}
