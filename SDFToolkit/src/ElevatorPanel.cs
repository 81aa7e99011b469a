/*
 * Call panel for one floor of an elevator. The panel is disabled while the elevator is on its own
 * floor. Interacting plays a switch sound and calls the elevator to this floor. The elevator's run
 * and arrive notifications mark the panel busy during travel and, on arrival at another floor,
 * re-enable it and show the prompt if the player is still nearby.
 */
using UnityEngine;

public class ElevatorPanel : WorldTrigger
{
    [Space(10)]
    /// <summary>
    /// 当前面板所在的层级
    /// </summary>
    public int levelIndex;
    public Elevator elevator;

    protected override void OnEnable()
    {
        base.OnEnable();
        //进入的时候就停止激活
        if (levelIndex == elevator.currentLevel)
        {
            flag.TurnOn(Flag.Disable);
        }
    }

    public override void Interactive(Player player)
    {
        // Calling the elevator to the floor it is already on does nothing.
        if (elevator.currentLevel == levelIndex)
            return;
        elevator.platformAudio.Play("elevatorSwitch");
        elevator.Call(levelIndex, 0);

        interactiveIcon.Hide(false);
    }

    public void OnElevatorRun(int level)
    {

        flag.TurnOn(Flag.Using);
        interactiveIcon.Hide(false);
    }

    public void OnElevatorArrive(int level)
    {
        flag.TurnOff(Flag.Using);
        if (level == levelIndex)
        {
            flag.TurnOn(Flag.Disable);
        }
        else
        {
            flag.TurnOff(Flag.Disable);
            interactiveIcon.ShowIfPlayerStay();
        }
    }

}
