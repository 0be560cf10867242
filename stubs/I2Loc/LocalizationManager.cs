// Stand-in for the I2 Localization asset (I2.Loc): LocalizationManager over a plain tab-separated
// table, Resources/I2Languages (header "Term" + one column per language, one row per term).
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        private static List<string> languages;
        private static Dictionary<string, string[]> terms;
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
                Load();
                if (value != null && languages.Contains(value))
                {
                    currentLanguage = value;
                    Live.RemoveAll(l => l == null);
                    foreach (Localize localize in Live.ToArray())
                    {
                        localize.OnLocalize();
                    }
                }
            }
        }

        public static bool HasLanguage(string lang, bool allowDiscartingRegion = true, bool initialize = true)
        {
            Load();
            if (lang == null)
            {
                return false;
            }
            if (languages.Contains(lang))
            {
                return true;
            }
            return allowDiscartingRegion && languages.Contains(WithoutRegion(lang));
        }

        public static string GetTermTranslation(string term)
        {
            Load();
            if (term == null || !terms.TryGetValue(term, out string[] row))
            {
                return term;
            }
            int column = languages.IndexOf(currentLanguage);
            string text = column >= 0 && column < row.Length ? row[column] : null;
            if (string.IsNullOrEmpty(text))
            {
                text = row.Length > 0 ? row[0] : term;
            }
            return text;
        }

        public static Object FindAsset(string name)
        {
            Font font = new Font();
            font.name = name;
            return font;
        }

        private static string WithoutRegion(string lang)
        {
            int cut = lang.IndexOf(" (");
            return cut < 0 ? lang : lang.Substring(0, cut);
        }

        private static void Load()
        {
            if (terms != null)
            {
                return;
            }
            languages = new List<string>();
            terms = new Dictionary<string, string[]>();
            TextAsset asset = Resources.Load<TextAsset>("I2Languages");
            if (asset == null)
            {
                return;
            }
            string[] lines = asset.text.Replace("\r", string.Empty).Split('\n');
            for (int k = 0; k < lines.Length; k++)
            {
                if (lines[k].Length == 0)
                {
                    continue;
                }
                string[] cells = lines[k].Split('\t');
                string[] values = new string[cells.Length - 1];
                System.Array.Copy(cells, 1, values, 0, values.Length);
                if (languages.Count == 0)
                {
                    languages.AddRange(values);
                }
                else
                {
                    terms[cells[0]] = values;
                }
            }
        }
    }
}
