// Stand-in for Unity Localization's LocalizeStringEvent, written for this project: while enabled it writes its entry's
// text for the selected locale into the TMP_Text on its GameObject, again whenever the entry or the locale changes.
using TMPro;
using UnityEngine.Localization.Settings;

namespace UnityEngine.Localization.Components
{
    public class LocalizeStringEvent : MonoBehaviour
    {
        public LocalizedString StringReference = new LocalizedString();
        [System.NonSerialized]
        private bool listening;

        public void SetTable(string tableReference)
        {
            StringReference.TableReference = tableReference;
            RefreshString();
        }

        public void SetEntry(string entryName)
        {
            StringReference.TableEntryReference = entryName;
            RefreshString();
        }

        public void RefreshString()
        {
            if (!listening || string.IsNullOrEmpty(StringReference.TableReference.TableCollectionName)
                || string.IsNullOrEmpty(StringReference.TableEntryReference.Key)) return;
            var label = GetComponent<TMP_Text>();
            if (label != null) label.text = StringReference.GetLocalizedString();
        }

        private void OnLocaleChanged(Locale locale) { RefreshString(); }

        private void OnEnable()
        {
            listening = true;
            LocalizationSettings.SelectedLocaleChanged += OnLocaleChanged;
            RefreshString();
        }

        private void OnDisable()
        {
            listening = false;
            LocalizationSettings.SelectedLocaleChanged -= OnLocaleChanged;
        }
    }
}
