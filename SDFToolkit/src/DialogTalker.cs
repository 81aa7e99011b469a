/*
 * Base class for world triggers that start a talk. Interactive ignores calls while Flag.Using is
 * on; otherwise it sets the flag, calls the overridable StartTalk and hides the interaction icon.
 */
using UnityEngine;

public abstract class DialogTalker : WorldTrigger
{
    [Space(10)]
    public Sprite dialogIcon;
    public DialogSO dialog;

    public virtual void StartTalk(Player player)
    {
    }

    public virtual void FinishTalk()
    {
    }

    public override void Interactive(Player playerInteractive)
    {
        if (flag.Has(Flag.Using))
            return;

        flag.TurnOn(Flag.Using);
        StartTalk(playerInteractive);
        interactiveIcon.Hide(false);
    }
}
