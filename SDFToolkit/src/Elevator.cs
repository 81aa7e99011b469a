/*
 * Runs a multi-level lift as a timed state machine. Call picks a target level and starts a
 * sequence, advanced in LateUpdate, of Triggering, Starting, Running and Ending stages, each gated
 * by a timer and an audio cue. While the lift runs, a 0..1 progress value goes to the
 * PlatformController, which moves the platform and its riders. Child ElevatorPanel components are
 * collected in Awake and told when a run starts and when the lift arrives. Update spins a visual
 * part while moving and fades two displays in only when the player is inside and the lift is idle.
 */
using System.Collections.Generic;
using UnityEngine;

public class Elevator : MonoBehaviour, IMapDataSaver {
    public ElevatorType type;

    [SerializeField]
    private GUID guid;
    #region 电梯基本设置

    public float moveSpeed = 1.0f;
    /// <summary>
    /// Seconds from Call until the start sound and the Starting stage.
    /// </summary>
    private static float triggerTime = 0.9f;
    /// <summary>
    /// Seconds between the start sound and the platform beginning to move.
    /// </summary>
    private static float startTime = 1.3f;
    /// <summary>
    /// Seconds of the Ending stage after arrival before panels are notified.
    /// </summary>
    private static float arriveTime = 1.0f;

    [Header("Settings"), Space(10)]
    [Header("Reference")]
    [SerializeField]
    private Transform rotator;

    /// <summary>
    /// 声音
    /// </summary>
    public AudioLibrary platformAudio;
    public AudioLibrary elevatorAudio;
    public bool isUsing;
    public bool playerStay;

    public Transform elevatorBgTrans;
    /// <summary>
    /// 平台
    /// </summary>
    public PlatformController platform;
    public LayerMask characterLayer;
    public BoxCollider2D underCheckCollider;

    [SerializeField]
    private SpriteRenderer wDisplayRnder;
    [SerializeField]
    private SpriteRenderer sDisplayRnder;

    [Space(10)]
    [SerializeField]
    private Color displayDisableColor;

    public CameraArea camerArea;
    public ElevatorArea elevatorArea;

    /// <summary>
    /// 电梯触发器
    /// </summary>
    private List<ElevatorPanel> elevatorPanels = new List<ElevatorPanel>();

    #endregion

    /// <summary>
    /// Index into levelPositions for the current run; set only by Call, after a range check, or by
    /// the return trip.
    /// </summary>
    [HideInInspector]
    public int targetLevel = -1;
    /// <summary>
    /// 电梯位置列表
    /// </summary>
    [Space(10)]
    public Vector2[] levelPositions;

    private Color wTargetCol;
    private Color sTargetCol;

    private float wAlpha;
    private float sAlpha;

    /// <summary>
    /// Level the lift rests at; changes only on a completed run or in SetToLevelImmdiately, never
    /// when a downward run is stopped.
    /// </summary>
    public int currentLevel;

    private State state;

    /// <summary>
    /// Time.time at which the current timed stage ends; zero means the timer has already passed.
    /// </summary>
    private float nextUpdateTime;
    /// <summary>
    /// Fraction of the current run, from 0 to 1; reset to 0 on arrival and when a downward run is
    /// stopped.
    /// </summary>
    private float progress;
    /// <summary>
    /// Vertical distance of the current run, used to turn moveSpeed into progress per second.
    /// </summary>
    private float dst;

    private bool returnPrevLevel;

    #region -- Unity核心函数 --

    #region Register/Unregister

    private void OnEnable() {
        Saves.AddSaver(this);
    }

    private void OnDisable() {
        Saves.RemoveSaver(this);
    }

    #endregion

    private void Awake() {
        for (int i = 0; i < levelPositions.Length; i++) {
            // Example: an offset of (0, 5) on a lift at (10, 0) becomes (10, 5).
            levelPositions[i] += (Vector2)transform.position;
        }
        // Only direct children are scanned; each panel gets a back-reference to this lift.
        for (int i = 0; i < transform.childCount; i++) {
            if (transform.GetChild(i).TryGetComponent<ElevatorPanel>(out var panel)) {
                elevatorPanels.Add(panel);
                panel.elevator = this;
            }
        }
    }

    private void Update() {
        if (isUsing) {
            // The spin direction follows travel at 120 degrees per second: negative x when the
            // target level is above, positive x when it is below.
            rotator.Rotate(120 * Time.deltaTime * (targetLevel > currentLevel ? -Vector3.right : Vector3.right));
        }

        bool canDisplayW = playerStay && !isUsing;
        bool canDisplayS = playerStay && !isUsing;

        float wTargetAlpha = canDisplayW ? 1.0f : 0.0f;
        float sTargetAlpha = canDisplayS ? 1.0f : 0.0f;

        // The displays fade in at 6 per second, taking about 1/6 s, and fade out twice as fast.
        float wSpeed = canDisplayW ? 6.0f : 12.0f;
        float sSpeed = canDisplayS ? 6.0f : 12.0f;

        wAlpha = Mathf.MoveTowards(wAlpha, wTargetAlpha, wSpeed * Time.deltaTime);
        sAlpha = Mathf.MoveTowards(sAlpha, sTargetAlpha, sSpeed * Time.deltaTime);

        // The RGB comes from UpdateTargetColBaseOnLevels, while alpha always comes from the fade,
        // so the alpha of the target colour has no effect here.
        wDisplayRnder.color = new Color(wTargetCol.r, wTargetCol.g, wTargetCol.b, wAlpha);
        sDisplayRnder.color = new Color(sTargetCol.r, sTargetCol.g, sTargetCol.b, sAlpha);
    }

    private void LateUpdate() {
        UpdateState();
    }

    #endregion

    /// <summary>
    /// 电梯触发函数
    /// 您可以通过指定楼层来将电梯移动到世界的任何地方
    /// 或者通过指定高度
    /// 也就是delta，来进行
    /// </summary>
    /// <param name="level">目标楼层</param>
    public void Call(int level = -1, int delta = 0) {
        // Calls made during a run are ignored.
        if (isUsing) {
            return;
        }

        int target;
        // A level of -1 means relative: with currentLevel 2 and delta -1 the target is 1. Any
        // other level is absolute, and delta is then ignored.
        if (level == -1)
            target = currentLevel + delta;
        else
            target = level;

        // Targets equal to the current level or out of range are dropped with no side effects.
        if (!CanMoveTo(target)) {
            return;
        }

        targetLevel = target;
        isUsing = true;

        elevatorAudio.Play("panel");

        state = State.Triggering;

        nextUpdateTime = Time.time + triggerTime;

        // Panels learn the target right away, before the platform starts to move.
        foreach (var item in elevatorPanels) {
            item.OnElevatorRun(targetLevel);
        }
    }

    private void UpdateState() {

        #region local function

        // A timer value of zero counts as already arrived, which the return trip relies on.
        bool TimerArrive() => nextUpdateTime <= Time.time;

        // Used both for a normal arrival and for a stopped downward run; both wait arriveTime
        // before the Ending stage completes.
        void SetEnding() {
            state = State.Ending;
            platformAudio.Stop("running");
            platformAudio.Play("arrive");
            nextUpdateTime = Time.time + arriveTime;
        }

        #endregion

        if (state == State.Idle)
            return;
        switch (state) {
            case State.Triggering:
                if (!TimerArrive())
                    return;

                state = State.Starting;
                platformAudio.Play("start");
                nextUpdateTime = Time.time + startTime;
                break;

            case State.Starting:

                if (TimerArrive()) {
                    state = State.Running;

                    Vector2 targetPos = levelPositions[targetLevel];
                    platform.StartMove(targetPos);

                    platformAudio.Play("running");
                    // If the platform already sits at the target height, dst is 0 and progress
                    // becomes infinity, which is clamped to 1, so the run finishes on its first
                    // frame.
                    dst = Mathf.Abs(targetPos.y - platform.transform.position.y);

                    nextUpdateTime = 0;
                }

                break;

            case State.Running:

                // Example: moveSpeed 1 and dst 4 add 0.25 progress per second, so the run takes 4
                // s.
                progress += Time.deltaTime * moveSpeed / dst;

                progress = Mathf.Clamp01(progress);
                platform.UpdatePos(progress);

                #region 当电梯回去时检测
                // Only downward runs check underCheckCollider. If it touches a character, the
                // platform stops where it is and the lift enters Ending with isUsing still true.
                if (targetLevel < currentLevel && underCheckCollider.IsTouchingLayers(characterLayer)) {
                    progress = 0;
                    returnPrevLevel = true;
                    SetEnding();
                }
                #endregion

                if (progress >= 1.0f) {
                    progress = 0;
                    nextUpdateTime = 0;

                    currentLevel = targetLevel;
                    foreach (var item in elevatorPanels) {
                        // Panels at the new level get the Using flag; all others lose it.
                        if (item.levelIndex != currentLevel)
                            item.flag.TurnOff(WorldTrigger.Flag.Using);
                        else
                            item.flag.TurnOn(WorldTrigger.Flag.Using);
                    }

                    UpdateTargetColBaseOnLevels();

                    // From here Call is accepted again, and it replaces whatever stage is active.
                    isUsing = false;
                    // Idle is replaced at once by SetEnding, so even a completed run passes
                    // through the Ending stage.
                    state = State.Idle;
                    dst = 0;

                    SetEnding();

                    platform.velocity = Vector2.zero;
                }
                break;

            case State.Ending:
                if (TimerArrive()) {
                    nextUpdateTime = 0;
                    state = State.Idle;
                    if (returnPrevLevel) {
                        // The blocked move was downward and currentLevel was never changed, so the
                        // lift goes back to the level it left from.
                        targetLevel = currentLevel;
                        // nextUpdateTime was just set to 0, so Starting fires on the next frame
                        // without a start delay or start sound. The path runs from the platform's
                        // current spot back to levelPositions[currentLevel].
                        state = State.Starting;

                        returnPrevLevel = false;
                    }

                    // Panels hear of arrival at currentLevel in both cases, including just before
                    // a return trip.
                    foreach (var item in elevatorPanels) {
                        item.OnElevatorArrive(currentLevel);
                    }
                }

                break;

        }
    }

    private bool CanMoveTo(int target) {
        // Valid targets are 0 to levelPositions.Length - 1, excluding the current level.
        if (target == currentLevel)
            return false;

        if (target < 0 || target >= levelPositions.Length)
            return false;

        return true;
    }

    private void UpdateTargetColBaseOnLevels() {
        // The w display uses displayDisableColor at the highest level and the s display at level
        // 0; otherwise they are white.
        wTargetCol = currentLevel == levelPositions.Length - 1 ? displayDisableColor : Color.white;
        sTargetCol = currentLevel == 0 ? displayDisableColor : Color.white;

        if (!playerStay)
            wTargetCol.a = sTargetCol.a = 0.0f;
    }

    /// <summary>
    /// Called by ElevatorArea; refreshes the display colours for the current level.
    /// </summary>
    public void Enter() {
        print("Player Enter");
        playerStay = true;
        UpdateTargetColBaseOnLevels();
    }

    public void Exit() {
        print("Player Exit");
        playerStay = false;
        UpdateTargetColBaseOnLevels();
    }

    #region 状态枚举
    public enum ElevatorType {
        A,
        B
    }

    public enum State {
        Idle,
        Triggering,
        Starting,
        Running,
        Ending
    }

    #endregion

    public void Save(Saves save, ref MapData mapData) {

    }

    public void Load(Saves save, in MapData mapData, in PlayerData playerData) {

    }

    private void SetToLevelImmdiately(int level) {
        // Jumps the platform to a level without the state machine, audio or panel updates.
        currentLevel = level;
        platform.transform.position = levelPositions[level];
    }

    void IMapDataSaver.Load(Saves save, in MapData mapData, in PlayerData playerData) {
        Load(save, mapData, playerData);
    }
}
