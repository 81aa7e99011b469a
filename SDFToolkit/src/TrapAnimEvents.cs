/*
 * Handlers called by animation events by name. The Begin and End handlers open and close the
 * trap's hit window, the idle events play idle sounds, and ExecuteFinish broadcasts that the
 * execute animation ended.
 */
using UnityEngine;

public class TrapAnimEvents : MonoBehaviour
{
    public Trap trap;
    public SyncPositionAudioLibrary audio;

    private void Attack0Begin()
    {
        trap.doTrapCheck = true;
    }

    private void Attack0End()
    {
        trap.doTrapCheck = false;
    }

    private void Attack1Begin()
    {
        trap.doTrapCheck = true;
    }

    private void Attack2End()
    {
        trap.doTrapCheck = false;
    }

    private void Idle0Begin()
    {
        audio.Play("idle0");
    }

    private void Idle1Begin()
    {
        audio.Play("idle1");
    }

    private void Trap3IdleAudio()
    {
        audio.Play("idle");
    }

    private void ExecuteFinish()
    {
        Events.onMonsterExecuteAnimFinished?.Invoke();
    }
}
