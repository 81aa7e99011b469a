// Stand-in for Unity Localization's table references, written for this project: a table by name and an entry by key.
namespace UnityEngine.Localization.Tables
{
    public struct TableReference
    {
        public string TableCollectionName { get; private set; }

        public static implicit operator TableReference(string tableCollectionName)
        {
            return new TableReference { TableCollectionName = tableCollectionName };
        }
    }

    public struct TableEntryReference
    {
        public string Key { get; private set; }

        public static implicit operator TableEntryReference(string key)
        {
            return new TableEntryReference { Key = key };
        }
    }
}
