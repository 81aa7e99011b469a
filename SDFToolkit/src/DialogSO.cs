/*
 * Dialog asset holding an ordered array of sentences in several languages, read by cursor index.
 * TryGetDialogInfoAt reads the language from GameConfig and reports out-of-range cursors by
 * returning false. GetDialogInfo takes the language as an argument and returns a default
 * DialogInfo in that case.
 */
using UnityEngine;

using static System.Math;
using Random = UnityEngine.Random;

[CreateAssetMenu(menuName = "RRR Assets/Dialog")]
public class DialogSO : ScriptableObject
{
	public DialogSentence[] sentences;

    public bool TryGetSingleSentence(int cursor, out DialogSentence sentence)
    {
        sentence = null;
        // Valid cursors run from 0 to Length-1. Anything else returns false with sentence left
        // null.
        if(cursor < 0 || cursor >= sentences.Length)
        {
            return false;
        }
        sentence = sentences[cursor];
        return true;
    }

    public bool TryGetDialogInfoAt(int cursor, out DialogInfo result)
    {
        result = default;

        var language = GameConfig.language;
        if(cursor < 0 || cursor >= sentences.Length)
            return false;
        
        var sentence = sentences[cursor];
        result.clip = sentence.clip;
        // A language outside these four still returns true with the clip set, but text stays at
        // its default.
        if(language == Language.English)
        {
            result.text = sentence.enSentence;
        }
        else if(language == Language.SimplifiedChinese)
        {
            result.text = sentence.scSentence;
        }
        else if(language == Language.Japanese)
        {
            result.text = sentence.jpSentence;
        }
        else if(language == Language.TraditionalChinese)
        {
            result.text = sentence.tcSentence;
        }
        return true;
    }

	public DialogInfo GetDialogInfo(int cursor, Language language = Language.English)
	{
		// An out-of-range cursor returns default with neither clip nor text, the same as an entry
		// whose fields are empty.
		DialogInfo rst = default;

        //拿到当前序列的句子
		if (TryGetSingleSentence(cursor, out var sentence))
		{
            //将句子配置为当前语言的文本
			rst.clip = sentence.clip;

			if (language == Language.English)
			{
				rst.text = sentence.enSentence;
			}
			else if (language == Language.SimplifiedChinese)
			{
				rst.text = sentence.scSentence;
			}
			else if (language == Language.Japanese)
			{
				rst.text = sentence.jpSentence;
			}
			else if (language == Language.TraditionalChinese)
			{
				rst.text = sentence.tcSentence;
			}
		}
		return rst;
	}
}

/// <summary>
/// One dialog line with text in four languages and an audio clip.
/// </summary>
[System.Serializable]
public class DialogSentence
{
	[TextArea] public string enSentence;
    [TextArea] public string scSentence;
    [TextArea] public string jpSentence;
    [TextArea] public string tcSentence;

    public AudioClip clip;

    /// <summary>
    /// Unlike the DialogSO lookups, an unlisted language falls back to the English text.
    /// </summary>
    public string GetSentence(Language language)
    {
        switch(language)
        {
            case Language.English:
                return enSentence;
            case Language.SimplifiedChinese:
                return scSentence;
            case Language.Japanese:
                return jpSentence;
            case Language.TraditionalChinese:
                return tcSentence;
        }
        return enSentence;
    }

}
