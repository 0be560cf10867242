// Stand-in for the I2 Localization asset (I2.Loc): the Localize component that writes a term's
// translation into the Text on its GameObject and again whenever the language changes.
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    public class Localize : MonoBehaviour
    {
        private string term;

        public void SetTerm(string primary, string secondary)
        {
            term = primary;
            OnLocalize();
        }

        internal void OnLocalize()
        {
            if (term != null)
            {
                GetComponent<Text>().text = LocalizationManager.GetTermTranslation(term);
            }
        }

        private void OnEnable()
        {
            LocalizationManager.Live.Add(this);
            OnLocalize();
        }

        private void OnDisable()
        {
            LocalizationManager.Live.Remove(this);
        }
    }
}
