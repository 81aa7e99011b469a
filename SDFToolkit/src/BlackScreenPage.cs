using System;
using DG.Tweening;

/// <summary>
/// Full-screen black fade, for example while a portal moves the player. Like the loading page it
/// adds no history and opens no background.
/// </summary>
public class BlackScreenPage : UIPage
{
    public override Tween Open(float time = -1, Action finishCallback = null, bool openBG = true, bool addRecord = true)
    {
        return base.Open(time, finishCallback, false, false);
    }

    public override Tween Close(float time = -1, Action finishCallback = null, bool removeRecord = true)
    {
        return base.Close(time, finishCallback, false);
    }
}
