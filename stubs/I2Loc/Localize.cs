// Stand-in for the I2 Localization asset (I2.Loc): the Localize component that writes a term's
// translation into the Text on its GameObject and again whenever the language changes.
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    public class Localize : MonoBehaviour
    {
        public string Term;

        public void SetTerm(string primary, string secondary)
        {
            Term = primary;
            OnLocalize();
        }

        internal void OnLocalize()
        {
            if (string.IsNullOrEmpty(Term))
            {
                return;
            }
            Text text = GetComponent<Text>();
            if (text != null)
            {
                text.text = LocalizationManager.GetTermTranslation(Term);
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
