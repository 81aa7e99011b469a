// Stand-in for Unity Localization's LocalizedString, written for this project: a table entry read for the selected locale.
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.Tables;

namespace UnityEngine.Localization
{
    public class LocalizedString
    {
        public TableReference TableReference;
        public TableEntryReference TableEntryReference;

        public LocalizedString() { }

        public LocalizedString(TableReference tableReference, TableEntryReference entryReference)
        {
            TableReference = tableReference;
            TableEntryReference = entryReference;
        }

        public string GetLocalizedString()
        {
            return LocalizationSettings.GetString(TableReference.TableCollectionName, TableEntryReference.Key);
        }
    }
}
