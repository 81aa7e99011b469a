/*
 * Two-stage machine. Interacting while Sleep starts a charge and records the bonfire trigger in
 * the save, ChargeFinish then moves it to Running, and interacting while Running transports the
 * player to the Home scene. Loading a map whose flags include BonfireTrigger puts it straight into
 * Running.
 */
using DG.Tweening;
using UnityEngine;

[SelectionBase]
public class TransportMachine_Level : Machine, IMapDataSaver
{

    protected override void OnEnable()
    {
        base.OnEnable();

        Saves.AddSaver(this);

        // Replays the running animation when re-enabled in an already running state.
        if (state == State.Running)
        {
            animator.SetTrigger(MAKeys.RunningImmdiately);
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        Saves.RemoveSaver(this);
    }

    public override void Interactive(Player player)
    {
        if (!player.CanUseMachine()) return;
        // Presses during the turn-on or turn-off animation are ignored.
        if (state == State.TurningOn) return;
        if (state == State.TurningOff) return;

        if (state == State.Running)
        {
            animator.SetTrigger(anpropUse);

            interactiveIcon.Hide();

            player.TransportStart();

            audioLibrary.Play("transport");

            //when state != scene loading, fade play done
            GameState.Set(GameState.LoadingScene);

            // 7.5 s after the use animation and transport start, the scene switches to Home.
            DOVirtual.DelayedCall(7.5f, () =>
            {
                Engine.Instance.SwitchScene(SceneIndex.Home);
            });

            return;
        }

        if (state == State.Sleep)
        {
            audioLibrary.Play("charge");

            animator.SetTrigger(anpropTurnOn);
            player.ReturnMachineChargeStart(player.transform.position);

            interactiveIcon.Hide();
            state = State.TurningOn;

            Saves.Instance.SaveTriggerBonfire();

        }
    }

    public void ChargeFinish()
    {
        Engine.player.TransportMachineChargeFinish();

        //only for after transport
        DOVirtual.DelayedCall(0.2f, () =>
        {
            // Running is set 0.2 s after the charge finishes; the icon reappears only if the
            // PlayerStay flag is set.
            state = State.Running;
            if (flag.Has(WorldTrigger.Flag.PlayerStay)) interactiveIcon.Show();
        });
    }

    private void SetRunningImmdiately()
    {
        state = State.Running;
        animator.SetTrigger(MAKeys.RunningImmdiately);
    }


    #region save 
    /// <summary>
    /// Nothing is written here; the running state comes back from the map's BonfireTrigger flag in
    /// Load.
    /// </summary>
    public void Save(Saves save, ref MapData mapData)
    {

    }

    public void Load(Saves save, in MapData mapData, in PlayerData playerData)
    {
        if (mapData.mapFlag.Has(MapFlag.BonfireTrigger))
        {
            SetRunningImmdiately();
        }
    }
    #endregion
}
