// Stand-in for Unity Localization's Locale, written for this project: a language by its code ("en") and name.
namespace UnityEngine.Localization
{
    public struct LocaleIdentifier
    {
        public LocaleIdentifier(string code) { Code = code; }

        public string Code { get; }

        public override string ToString() { return Code; }
    }

    public class Locale : ScriptableObject
    {
        public LocaleIdentifier Identifier { get; set; }
        public string LocaleName { get; set; }

        internal Locale(string code, string localeName)
        {
            Identifier = new LocaleIdentifier(code);
            LocaleName = localeName;
            name = localeName;
        }

        public override string ToString() { return LocaleName; }
    }
}
