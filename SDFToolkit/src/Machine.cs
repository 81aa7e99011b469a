/*
 * Base for interactive machines that switch themselves on and off by the player's distance.
 * UpdateStateBaseOnDst starts the turn-on or turn-off animation and moves state into a transition.
 * Animator state behaviours then call TurnOnFinish or TurnOffFinish when those animations exit,
 * which completes the state change. The Animator trigger hashes are static and shared by every
 * machine.
 */
using UnityEngine;
using Spine.Unity;

public abstract class Machine : WorldTrigger
{

    public static int anpropTurnOnImmdiately = Animator.StringToHash("TurnOnImmdiately");
    public static int anpropTurnOn = Animator.StringToHash("TurnOn");
    public static int anpropTurnOff = Animator.StringToHash("TurnOff");
    public static int anpropUse = Animator.StringToHash("Use");

    [SerializeField] protected bool freezeThisMachine;

    /// <summary>
    /// Sleep and Running are stable states; TurningOn and TurningOff last until an animation exit
    /// calls the matching finish method.
    /// </summary>
    public State state;

    public enum State
    {
        Sleep,
        TurningOn,
        TurningOff,
        Running,
        Using
    }

    [SerializeField] protected SkeletonMecanim skeletonMecanim;
    [SerializeField] protected Animator animator;
    public AudioLibrary audioLibrary;

    protected MachineState machineState;

    protected override void OnEnable()
    {
        base.OnEnable();
        interactiveIcon.Hide(true);
    }

    /// <summary>
    /// The range is a box of 8 units horizontally and 5 vertically around the machine, e.g. a
    /// player 6 right and 6 up is out of range because 6 &gt; 5. With no player, outOfRange stays
    /// false and the machine counts as in range.
    /// </summary>
    protected void UpdateStateBaseOnDst()
    {

        bool outOfRange = false;
        if (Engine.player != null)
        {

            Vector2 playerPos = Engine.player.transform.position;
            float maxVerticalDistance = 5;
            float maxHorizontalDistance = 8;

            float hDistance = Mathf.Abs(playerPos.x - transform.position.x);
            float vDistance = Mathf.Abs(playerPos.y - transform.position.y);

            outOfRange = hDistance > maxHorizontalDistance || vDistance > maxVerticalDistance;

        }

        switch (state)
        {

            case State.Sleep:

                if (!outOfRange)
                {
                    // A frozen machine never starts turning on but can still turn off from
                    // Running.
                    if (freezeThisMachine)
                    {
                        return;
                    }
                    animator.SetTrigger(anpropTurnOn);
                    state = State.TurningOn;
                    print("Play turn on");
                    audioLibrary.Play("turnOn");
                }
                break;

            case State.Running:

                if (outOfRange)
                {
                    animator.SetTrigger(anpropTurnOff);
                    state = State.TurningOff;
                    audioLibrary.Play("turnOff");
                }
                break;

        }

    }



    /// <summary>
    /// Called from MachineAnimTurningOn when the turn-on animation state exits.
    /// </summary>
    public void TurnOnFinish()
    {
        state = State.Running;
    }

    public void TurnOffFinish()
    {
        state = State.Sleep;
    }
}
