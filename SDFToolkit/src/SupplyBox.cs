/*
 * Interactable box that refills the player and plays a sound, locking itself with the Using flag
 * until the delayed finish callback.
 */
using UnityEngine;

public class SupplyBox : WorldTrigger
{
    [SerializeField]
    private SoundSO supplyBoxSound;

    private SoundHandler soundHandler;

    protected override void OnEnable()
    {
        base.OnEnable();

        soundHandler = supplyBoxSound.GetAudioHandler(transform);
    }

    public override void Interactive(Player playerInteractive)
    {
        // Ignores repeat presses while a previous use is still in progress.
        if (flag.Has(WorldTrigger.Flag.Using))
        {
            return;
        }
        flag.TurnOn(WorldTrigger.Flag.Using);

        interactiveIcon.Hide();

        playerInteractive.Refill();

        soundHandler.Play();

        UsingFinishCallback(Values.interactiveDelayTime);
    }
}
