/*
 * Contract for anything that holds a dialog: it reports a speaker type and supplies a portrait and
 * dialog asset. Its finish and per-sentence hooks do nothing by default, and returning Continue
 * lets the dialog proceed.
 */
using UnityEngine;
public interface IDialogger
{
    public enum DialogType
    {
        Npc, Pc, Recording, Radio
    }

    public DialogType type { get; }

    /// <summary>
    /// 返回立绘和对话内容
    /// </summary>
    /// <returns></returns>
    public (Sprite, DialogSO) GetDialogContent();

    /// <summary>
    /// 对话结束时执行
    /// </summary>
    /// <param name="readAllSentence">玩家是否读完了所有剧情</param>
    public void OnDialogFinish(bool readAllSentence = true) { }

    public DialogResult OnSentenceFinish(DialogPage page, int index)
    {
        return DialogResult.Continue;
    }
}
