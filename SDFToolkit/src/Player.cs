/*
 * Drives the player character each frame and holds its stats, weapon slots and collected items.
 * Update runs UpdatePlayerState for energy and body-fluid regeneration, UpdateWeight to ease the
 * aim layer weight, HandleInput to turn keys into Try actions, and HandleAim to move the target
 * bone, in that order. Almost every action is gated by bits in actionFlag: a Try method checks the
 * flags and turns its bit on, and a matching public finish method such as ShootFinish,
 * ReloadFinish or CombatFinish turns it off; this class never calls those finish methods itself.
 * Shooting casts rays from the current weapon's muzzle bone toward the edge of the camera view and
 * damages what they hit. Stats, slots and items are written and read through two Save/Load pairs,
 * one for map data and one for player data.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

/// <summary>
/// Has the same shape as SwitchWeapon(WeaponHandler, bool), so that method can be bound to it.
/// </summary>
public delegate void PlayerSwitchHandler(WeaponHandler weaponHandler, bool equipImmdiately = false);
public delegate void PlayerCallback();

/// <summary>
/// 玩家的核心类，用于控制玩家行为和管理物品
/// </summary>
public class Player : MonoBehaviour, IMapDataSaver
{
    /// <summary>
    /// 角色类型
    /// </summary>
    public enum PlayerType
    {
        /// <summary>
        /// 战斗角色
        /// </summary>
        Combat,

        /// <summary>
        /// 基地角色
        /// </summary>
        Home
    }

    /// <summary>
    /// 外观类型
    /// </summary>
    public enum SkinType
    {
        /// <summary>
        /// Picks one of the two Spine skin names kept for each visual. TakeDamage moves the combat
        /// skin to R18, and the ChangeCloth interaction toggles the home skin in both directions.
        /// </summary>
        Normal,
        R18
    }

    /// <summary>
    /// 玩家库存结构
    /// </summary>
    public class Inventory
    {
        /// <summary>
        /// 武器槽
        /// </summary>
        public WeaponHandler[] weaponSlots = new WeaponHandler[3];
        /// <summary>
        /// 物品列表
        /// </summary>
        public List<ValuableSO> itemList = new List<ValuableSO>();
        /// <summary>
        /// 医用药剂数量
        /// </summary>
        public int medicineCount;

        /// <summary>
        /// Tops up the reserve of every held weapon except Special-level ones, and skips empty
        /// slots; the clip itself is not touched.
        /// </summary>
        public void RefillAll()
        {
            foreach (var weapon in weaponSlots)
            {
                if (weapon != null)
                {
                    if (weapon.so.weaponLevel == GunSO.WeaponLevel.Special)      //特殊装备不补满
                        continue;
                    // The gap is the GunSO's Total() minus the weapon's current Total(), all added
                    // to reserve; for example 120 against 48 gives 72. A negative gap lowers the
                    // reserve.
                    int need = weapon.so.bulletInfo.Total() - weapon.bulletInfo.Total();
                    weapon.bulletInfo.reserve += need;
                }
            }

        }

        /// <summary>
        /// 是否拥有该物品
        /// </summary>
        /// <param name="valuable"></param>
        /// <returns></returns>
        public bool Has(ValuableSO valuable)
        {
            return itemList.Contains(valuable);
        }

        /// <summary>
        /// 获取指定下标的武器
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public WeaponHandler GetWeapon(int index)
        {
            // No bounds check is made here: index must be 0, 1 or 2, the length of weaponSlots, or
            // the array access throws IndexOutOfRangeException.
            return weaponSlots[index];
        }

        /// <summary>
        /// 获取一把武器
        /// </summary>
        /// <param name="weaponHandler"></param>
        public void GetNewWeapon(WeaponHandler weaponHandler)
        {
            // The slot is chosen by casting WeaponLevel to int, so a new weapon of the same level
            // replaces the old one in that slot. The level's ordinal must be 0, 1 or 2.
            weaponSlots[(int)weaponHandler.WeaponLevel] = weaponHandler;
        }

        /// <summary>
        /// 查询指定物品数量
        /// </summary>
        /// <param name="valuable"></param>
        /// <returns></returns>
        public int GetCount(ValuableSO valuable)
        {
            // Returns 1 however many copies the list holds, and 0 if the item is absent.
            if (!itemList.Contains(valuable))
                return 0;
            return 1;
        }

        /// <summary>
        /// 消耗指定数量医用药剂
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        public int CostMedicine(int count = 1)
        {
            // Subtracts, clamps at zero, then stores and returns the result; for example 1
            // medicine with count 2 gives 0 rather than -1.
            return medicineCount = Mathf.Max(0, medicineCount - count);
        }

        /// <summary>
        /// 增加一件物品
        /// </summary>
        /// <param name="valuable"></param>
        public void Add(ValuableSO valuable)
        {
            itemList.AddOnce(valuable);
        }
    }

    /// <summary>
    /// 自动移动信息
    /// </summary>
    public struct AutoMoveInfo
    {
        public Vector2 position;

        /// <summary>
        /// 到达后面向的方向
        /// </summary>
        public int faceDirAfterArrive;

        public AutoMoveInfo(Vector2 position, int faceDir)
        {
            this.position = position;
            this.faceDirAfterArrive = faceDir;
        }
    }

    /// <summary>
    /// 死亡信息
    /// </summary>
    public struct DeadInfo
    {
        /// <summary>
        /// Sent with onPlayerDead. killCardSprite is fallKillCard for falls, the monster's killCard
        /// for monster attacks, and null for any other damage type.
        /// </summary>
        public DamageType type;
        public Sprite killCardSprite;

        public DeadInfo(DamageType type, Sprite killCardSprite)
        {
            this.type = type;
            this.killCardSprite = killCardSprite;
        }
    }

    /// <summary>
    /// 建筑内部行为类型
    /// </summary>
    public enum HomeInteractives
    {
        Toilet,     //厕所
        Eat,        //吃东西
        ChangeCloth,    //换衣服
        Sleep,           //睡觉
        Shower,  //洗澡
    }

    /// <summary>
    /// Passed as the height argument of the temporary camera lock-ons in OnPlayerEnterExecute and
    /// SaveGameStart.
    /// </summary>
    public const float HEIGHT = 1.8f;

    /// <summary>
    /// Set by SetAutoMove and told of the arrival once in OnAutoMoveFinished, which then clears it
    /// so a later auto move without a trigger notifies nobody.
    /// </summary>
    private IEventTrigger eventTrigger;

    #region 数值

    /// <summary>
    /// Lets the empty-gun sound play once per held press of fire. TryReload sets it when a
    /// shot-driven reload finds no ammo, and releasing Mouse0 clears it.
    /// </summary>
    private bool checkReloadForShoot = false;


    private float hp;                   //当前生命值
    private float nextDamageableTime = -1;

    /// <summary>
    /// Kept as a fraction. Regeneration caps it at 1, and CostEnergy can push it below zero, which
    /// keeps TryCombat refused until regeneration lifts it above zero again.
    /// </summary>
    private float energy;               //当前活力值

    /// <summary>
    /// A fraction that fills over bodyFluidFullTime seconds; each time it passes 1 it turns into
    /// one medicine in UpdatePlayerState.
    /// </summary>
    private float bodyFluid;            //当前体液值
    /// <summary>
    /// Carried only through the PlayerData Save and Load.
    /// </summary>
    private float exp;
    [SerializeField]
    private MedicineSO bodyFluidMedicineSO;

    #endregion

    #region 注入的组件与资源

    public PlayerSettingSO playerSetting;
    public Inventory inventory = new Inventory();

    /// <summary>
    /// Chooses which renderer HideVisual and ShowVisual toggle, and whether HandleInput reads the
    /// combat keys. SwitchPlayerType sets it.
    /// </summary>
    public PlayerType playerType;
    public SkinType homeSkinType;
    public SkinType combatSkinType;

    /// <summary>
    /// Spine skin names applied through Skeleton.SetSkin; they must match skins in the skeleton
    /// data.
    /// </summary>
    private readonly string combatR18SkinName = "Damaged";
    private readonly string combatNormalSkinName = "Normal";

    private readonly string homeR18SkinName = "PH2";
    private readonly string homeNormalSkinName = "PH1";

    [SerializeField]
    private float bulletTracerDuration = 0.2f;

    /// <summary>
    /// When on, pulling the trigger with an empty clip starts a reload through TryReload(true).
    /// </summary>
    [SerializeField]
    private bool autoReload = true;

    /// <summary>
    /// Mask used by every shooting raycast in TryShoot.
    /// </summary>
    public LayerMask hitLayer;

    /// <summary>
    /// Masks of the player's own layer and of the terrain, for monsters looking for the player.
    /// </summary>
    public static int PlayerLayer => LayerMask.GetMask("Player");
    public static int TerrainLayer => LayerMask.GetMask("Terrain");

    /// <summary>
    /// CanBeHitBy tests against this box, and HideVisual and ShowVisual switch it off and on.
    /// </summary>
    [SerializeField]
    private BoxCollider2D hitCollider;      //命中碰撞盒

    /// <summary>
    /// 准星
    /// </summary>
    [SerializeField]
    private Crosshair crosshair;

    [SerializeField]
    private PlayerController playerController;

    [SerializeField]
    private AudioLibrary audioLibrary;

    [SerializeField]
    private PlayerWeaponFX weaponFx;

    [SerializeField]
    private PlayerUI ui;

    /// <summary>
    /// HideVisual and ShowVisual toggle only these renderers, while SwitchPlayerType toggles their
    /// whole GameObjects.
    /// </summary>
    [SerializeField]
    private MeshRenderer combatVisualRnder;
    [SerializeField]
    private MeshRenderer homeVisualRnder;

    public Animator combatAnimator;

    public Animator homeAnimator;

    /// <summary>
    /// Spine skeleton on which OnEnable looks up the muzzle, shell, target and aim bones by name.
    /// </summary>
    [SerializeField]
    private SkeletonMecanim combatSM;

    [SerializeField]
    private SkeletonMecanim homeSM;

    //枪口位置骨骼
    private readonly string stgMuzzleBoneName = "gun";
    /// <summary>
    /// Each muzzle name maps to one GunSO.GunType in GetFirePosAndAngle; stgMuzzleBoneName above
    /// belongs to STG108.
    /// </summary>
    private readonly string pistolMuzzleBoneName = "gun3";
    private readonly string mgMuzzleBoneName = "gun4";
    private readonly string mpMuzzleBoneName = "gun5";
    private readonly string sgMuzzleBoneName = "gun6";
    private readonly string karMuzzleBoneName = "gun7";
    private readonly string lfgMuzzleBoneName = "gun8";

    //枪弹壳弹出位置骨骼
    private readonly string bulletFallBoneName = "gun2";
    /// <summary>
    /// HandleAim moves the bone with this name to the crosshair on every frame while aiming.
    /// </summary>
    private readonly string targetBoneName = "target";
    private readonly string aimBaseBoneName = "body11";
    [SerializeField]
    private GameCameraOld gameCamera;

    [SerializeField]
    private ScreenEffect screenEffect;

    /// <summary>
    /// Filled in OnEnable. GetFirePosAndAngle reads the chosen bone without a null check, so every
    /// name must exist in the combat skeleton.
    /// </summary>
    private Bone pistolMuzzleBone;
    private Bone stgMuzzleBone;
    private Bone mgMuzzleBone;
    private Bone mpMuzzleBone;
    private Bone sgMuzzleBone;
    private Bone karMuzzleBone;
    private Bone lfgMuzzleBone;

    private Bone bulletFallBone;

    private Bone targetBone;
    private Bone aimBaseBone;
    /// <summary>
    /// Area checked for overlapping body parts when the melee hit lands in Combat.
    /// </summary>
    [SerializeField]
    private Collider2D hitArea;

    [SerializeField]
    private Flashlight flashlight;

    [SerializeField]
    private WorldItem worldItemTemplate;

    /// <summary>
    /// Prefab instantiated by Pickup to drop a replaced weapon into the world.
    /// </summary>
    [SerializeField]
    private WorldWeapon worldWeaponTemplate;

    #endregion

    #region 状态参数

    /// <summary>
    /// Bit set of current actions. TurnOn, TurnOff and Has change and test single bits, and the Try
    /// methods check it to refuse overlapping actions. Load(PlayerData) resets it to None.
    /// </summary>
    public ActionFlag actionFlag = ActionFlag.None;     //动作状态位标识

    /// <summary>
    /// 当前武器
    /// </summary>
    public WeaponHandler currentWeapon;

    /// <summary>
    /// 当前所处的电梯区域
    /// </summary>
    private ElevatorArea activeElevatorArea;

    /// <summary>
    /// 切武器后立刻瞄准
    /// </summary>
    [SerializeField]
    private bool isFastAimAfterSwitchWeapon = false;

    [Space(10)]
    [Header("Interactive")]
    [SerializeField]
    [Range(0.1f, 2f)]
    private float interactiveRadius = 1f;

    /// <summary>
    /// The world triggers the player overlaps, kept by AddTrigger and RemoveTrigger.
    /// HandleInteractiveInput uses the one with the highest TriggerType.
    /// </summary>
    private List<WorldTrigger> activeTriggersList = new List<WorldTrigger>();


    /// <summary>
    /// 处决信息
    /// </summary>
    public Sprite fallKillCard;

    /// <summary>
    /// 耳机
    /// </summary>
    public AudioListener listener;

    //受击打断瞄准
    private float hitCoverCancelTime = -1f;
    /// <summary>
    /// Blocks shooting while fire is still held from an earlier press. StopAim sets it when Mouse0
    /// is down, and TryCombat sets it as a melee starts; releasing Mouse0 or finishing a save
    /// clears it.
    /// </summary>
    private bool needToCancelAttackHelding = false;
    /// <summary>
    /// Earliest Time.time for the next shot; each shot moves it shootCD seconds ahead.
    /// </summary>
    private float nextShootTime = -1f;
    /// <summary>
    /// True from a shot until Mouse0 is released or aim stops. Weapons with canRepeat false are
    /// limited to one shot per press.
    /// </summary>
    private bool alreadyShoot = false;

    private Sequence flashlightSequence;
    #endregion

    #region

    private float throwCDLeft = 0;

    #endregion

    /// <summary>
    /// Monsters already struck by the current melee swing. TryCombat clears it, so Combat damages
    /// each monster at most once per swing, even when several of its body parts overlap hitArea or
    /// Combat runs more than once.
    /// </summary>
    private HashSet<MonsterBase> hittedMonsters = new HashSet<MonsterBase>();


    #region 瞄准

    /// <summary>
    /// Animator layer indices: layer 1 holds the weapon pose, layer 2 the aim pose.
    /// </summary>
    private const int weaponLayerIndex = 1, aimLayerIndex = 2;

    /// <summary>
    /// 举枪权重，实际被限制为瞄准状态下应有权重
    /// </summary>
    private float aimWeight = 0;
    /// <summary>
    /// UpdateWeight moves aimWeight toward this value every frame; SetAimWeight sets it.
    /// </summary>
    private float aimWeightTarget = 0;
    /// <summary>
    /// UpdateWeight uses the raise time when the target is above 0.5 and the drop time otherwise;
    /// each is the time for a full change between 0 and 1.
    /// </summary>
    private readonly float weaponRaiseUpTime = 0.1f;
    private readonly float weaponFastAimRaiseUpTime = 0.08f;
    private readonly float weaponDropDownTime = 0.1f;



    #endregion

    /// <summary>
    /// Setting InInteractiveAnimation makes HandleInput ignore all input until QuitInteractiveAnim
    /// clears the flag.
    /// </summary>
    public void EnterInteractiveAnim(bool hideVisual = true)
    {
        actionFlag.TurnOn(ActionFlag.InInteractiveAnimation);
        if (hideVisual)
            HideVisual();
    }

    /// <summary>
    /// Also turns the UI back on, which SetAutoMove and a death turn off.
    /// </summary>
    public void QuitInteractiveAnim()
    {
        actionFlag.TurnOff(ActionFlag.InInteractiveAnimation);
        ShowVisual();
        ui.SetEnable(true);
    }

    public void OnAutoMoveFinished()
    {
        eventTrigger?.OnPlayerArrive(this);
        eventTrigger = null;
    }

    /// <summary>
    /// Clears IsBacking and sets AutoMove before handing the destination to the controller, then
    /// drops aim. While AutoMove is set, TryAim and TryShoot refuse.
    /// </summary>
    public void SetAutoMove(AutoMoveInfo moveInfo, IEventTrigger trigger = null)
    {
        ui.SetEnable(false);
        eventTrigger = trigger;
        actionFlag.TurnOff(ActionFlag.IsBacking);
        actionFlag.TurnOn(ActionFlag.AutoMove);
        playerController.StartAutoMove(moveInfo);
        StopAim();
    }

    /// <summary>
    /// 当前是否处于瞄准状态
    /// </summary>
    /// <returns></returns>
    public bool IsAiming()
    {
        return actionFlag.Has(ActionFlag.Aim);
    }

    /// <summary>
    /// 内部跳转/跳楼
    /// </summary>
    /// <param name="position"></param>
    public void PortalTo(Vector3 position)
    {
        // The camera is moved straight to its idle target so it does not trail from the old
        // position.
        transform.position = position;
        gameCamera.UpdateToTargetPosImmdiately(GameCameraOld.State.Idle);
    }

    /// <summary>
    /// 因为玩家可能通过操作直接退出执行界面
    /// </summary>
    public void ExitExecuteRoom()
    {
        // Puts the home animator back to idle and clears InInteractiveAnimation without going
        // through HomeInteractiveFinish.
        homeAnimator.SetTrigger("Idle");
        actionFlag.TurnOff(ActionFlag.InInteractiveAnimation);
    }

    /// <summary>
    /// 当玩家开始处在执行界面时
    /// </summary>
    /// <param name="focusPos"></param>
    private void OnPlayerEnterExecute(Vector2 focusPos)
    {
        // Subscribed to onPlayerEnterExecute in OnEnable. It hides the body and points both the
        // flashlight and the camera at the focus point.
        HideVisual();
        flashlight.ExecuteLockOn(focusPos);

        gameCamera.LockOnTemporary(focusPos, HEIGHT);
    }

    /// <summary>
    /// 角色死亡动画结束后的回调
    /// </summary>
    public void OnDeadFinish()
    {
        // Swaps IsDying for Dead. Both flags make TakeDamage and HandleInput return early, and
        // Dead also makes IsUndamageable return true.
        actionFlag.TurnOff(ActionFlag.IsDying);
        actionFlag.TurnOn(ActionFlag.Dead);
    }

    /// <summary>
    /// 玩家受伤处理，返回玩家是否已经死亡
    /// </summary>
    /// <param name="type"></param>
    /// <param name="damage"></param>
    /// <returns></returns>
    public void TakeDamage(DamageType type, float damage, out bool dead, MonsterSO monsterSO = null)
    {
        // dead is true only on the hit that brings hp to zero. A hit while dying or dead returns
        // at once with dead false and changes nothing.
        dead = false;
        if (actionFlag.Has(ActionFlag.Dead) || actionFlag.Has(ActionFlag.IsDying))
            return;

        screenEffect.DoPlayerHit();

        //记录之前的值
        float beforePercent = hp / playerSetting.maxHp;

        {
            // Clamped at zero so the exact test against 0 below detects death; for example 15 hp
            // taking 40 damage becomes 0, not -25.
            hp = Mathf.Max(hp - damage, 0);
            if (hp == 0)     //死亡逻辑
            {
                //给死亡上锁
                actionFlag.TurnOn(ActionFlag.IsDying);

                //发布死亡信息
                audioLibrary.Play("killed");
                combatAnimator.SetTrigger(PAKeys.anKilled);
                ui.SetEnable(false);
                dead = true;

                Sprite killCardSprite = null;
                if (type == DamageType.Fall)
                {
                    killCardSprite = fallKillCard;
                }
                else if (type == DamageType.MonsterAttack)
                {
                    // For MonsterAttack damage, monsterSO must be passed, because its killCard is
                    // read without a null check.
                    killCardSprite = monsterSO.killCard;
                }

                var deadInfo = new DeadInfo(type, killCardSprite);
                Events.onPlayerDead?.Invoke(deadInfo);      //派发死亡事件
            }
            else                   //受伤逻辑
            {
                nextDamageableTime = Time.time + 0.233f;
                audioLibrary.Stop(PAKeys.adInjured, true);
                audioLibrary.Play(PAKeys.adInjured);
                combatAnimator.SetTrigger(PAKeys.anInjured);
                // Keeps IsHitCover true for 0.1 seconds after a non-fatal hit.
                hitCoverCancelTime = Time.time + 0.1f;

                //打断动作
                if (actionFlag.Has(ActionFlag.Injection))
                    audioLibrary.Stop(PAKeys.adInjection, true);

                // Only the reload and bolt effects are stopped; the Reload and PullBolt flags stay
                // set until their finish methods run.
                if (actionFlag.Has(ActionFlag.Reload))
                    weaponFx.Stop(PlayerWeaponFX.WeaponAction.Reload);

                if (actionFlag.Has(ActionFlag.PullBolt))
                    weaponFx.Stop(PlayerWeaponFX.WeaponAction.PullBolt);

                Events.onPlayerTakeDamage?.Invoke();
            }
        }

        // This runs for both fatal and non-fatal hits. With maxHp 100, 30 hp (0.30) taking 10
        // leaves 0.20, so the combat skin switches and the heartbeat plays because the ratio
        // crossed 0.25 on this hit.
        float percent = hp / playerSetting.maxHp;
        if (percent <= 0.5f)
        {
            // Nothing in this class sets the combat skin back to Normal, so the switch lasts after
            // healing.
            combatSkinType = SkinType.R18;
            combatSM.skeleton.SetSkin(combatR18SkinName);
        }

        if (percent <= 0.25f && beforePercent > 0.25f)
            audioLibrary.Play("heartbeat");

        ui.UpdatePlayerInfoPanel(hpPercent: percent);     //更新UI
    }

    /// <summary>
    /// 检查是否能被碰撞体击中
    /// </summary>
    /// <param name="coll"></param>
    /// <returns></returns>
    public bool CanBeHitBy(Collider2D coll)
    {
        return coll.IsTouching(hitCollider);
    }

    /// <summary>
    /// 是否不能被伤害
    /// </summary>
    /// <returns></returns>
    public bool IsUndamageable()
    {
        // TakeDamage does not call this; it only returns early on IsDying and Dead.
        if (actionFlag.Has(ActionFlag.Roll))
            return true;

        if (actionFlag.Has(ActionFlag.Dead))
            return true;

        return false;
    }

    #region 角色状态

    /// <summary>
    /// 更新玩家状态
    /// </summary>
    private void UpdatePlayerState()
    {
        //角色活力恢复 ： 没有翻滚 +　没有攻击
        if (!actionFlag.Has(ActionFlag.Roll) && !actionFlag.Has(ActionFlag.Combat))
        {
            // Energy rises from 0 to 1 over energyFullTime seconds, 3 by default, while not
            // rolling and not in melee. At 60 fps each frame adds about 0.0056.
            energy += Time.deltaTime / playerSetting.energyFullTime;
            energy = Mathf.Min(energy, 1);
        }

        //体液恢复，满后转化为一支医用药剂
        bodyFluid += Time.deltaTime / playerSetting.bodyFluidFullTime;
        // The check is strictly above 1, and only the overflow is carried: 1.004 leaves 0.004 for
        // the next cycle.
        if (bodyFluid > 1)
        {
            bodyFluid--;
            // Medicine is capped at 3. With 3 stored, the increment gives 4 and Clamp returns 3,
            // so the body fluid is spent without adding medicine.
            inventory.medicineCount = Mathf.Clamp(++inventory.medicineCount, 0, 3);
            ui.UpdateWeaponPanel();
        }

        // Energy and body fluid are pushed to the UI on every frame.
        ui.UpdatePlayerInfoPanel(energy, bodyFluid);
    }

    /// <summary>
    /// 消耗活力
    /// </summary>
    /// <param name="amount"></param>
    public void CostEnergy(float amount)
    {
        // When the cost drains energy to zero or below, it is set to minus energyStartUpTime. With
        // the defaults of 0.5 and 3 seconds for a full bar, regeneration needs 1.5 seconds just to
        // get back to 0.
        energy -= amount;
        if (energy <= 0)
            energy = -playerSetting.energyStartUpTime;

        ui
            .UpdatePlayerInfoPanel(energyPercent: energy);
    }

    /// <summary>
    /// 恢复生命值
    /// </summary>
    /// <param name="amount"></param>
    private void RecoverHp(float amount)
    {
        // Capped at maxHp, and the percentage sent to the UI is clamped to 0..1.
        hp = Mathf.Min(hp + amount, playerSetting.maxHp);
        ui.UpdatePlayerInfoPanel(hpPercent: Mathf.Clamp01(hp / playerSetting.maxHp));
    }

    /// <summary>
    /// 是否处于受击打断状态
    /// </summary>
    /// <returns></returns>
    public bool IsHitCover()
    {
        return hitCoverCancelTime > Time.time;
    }

    #endregion

    #region 操作状态
    /// <summary>
    /// 角色进入翻滚态
    /// </summary>
    public void RollStart()
    {
        // Drops the aim and weapon layers to zero at once instead of easing them, and cancels the
        // reload and bolt effects. Clearing anNeedPullBolt keeps the bolt animation from starting
        // mid-roll; RollFinish sets it again if the weapon still needs it.
        actionFlag.TurnOn(ActionFlag.Roll);
        SetAimWeight(0, true);

        combatAnimator.SetLayerWeight(weaponLayerIndex, 0);
        //快速打断换弹、射击、击发动作
        audioLibrary.Play("roll");
        weaponFx.Stop(PlayerWeaponFX.WeaponAction.Reload | PlayerWeaponFX.WeaponAction.PullBolt);
        combatAnimator.SetBool(PAKeys.anNeedPullBolt, false);
    }

    /// <summary>
    /// 角色退出翻滚态
    /// </summary>
    public void RollFinish()
    {
        // If Aim is still set, aim returns at full weight at once. Otherwise aimWeight stays at
        // the zero RollStart gave it.
        actionFlag.TurnOff(ActionFlag.Roll);

        if (actionFlag.Has(ActionFlag.Aim))
        {
            SetAimWeight(1, true);
            combatAnimator.SetLayerWeight(aimLayerIndex, 1);
            combatAnimator.SetFloat(PAKeys.anAimWeight, 1);
        }

        isFastAimAfterSwitchWeapon = false;

        combatAnimator.SetLayerWeight(weaponLayerIndex, 1);
        //回应不被打断的拉枪栓动作
        if (currentWeapon != null && currentWeapon.needPullBolt)
            combatAnimator.SetBool(PAKeys.anNeedPullBolt, true);
    }

    /// <summary>
    /// 播放拉枪栓动画
    /// </summary>
    public void PullBolt()
    {
        // Marks the bolt as pulled on the weapon, so CanShoot stops requesting the bolt animation.
        currentWeapon.needPullBolt = false;
        combatAnimator.SetBool(PAKeys.anNeedPullBolt, false);
    }

    public void PullBoltFinish()
    {
        actionFlag.TurnOff(ActionFlag.PullBolt);
    }

    /// <summary>
    /// The PullBolt flag keeps TryShoot refused until PullBoltFinish clears it.
    /// </summary>
    public void PullBoltStart()
    {
        actionFlag.TurnOn(ActionFlag.PullBolt);
        weaponFx.Play(PlayerWeaponFX.WeaponAction.PullBolt);
        combatAnimator.SetBool(PAKeys.anNeedPullBolt, true);
    }

    /// <summary>
    /// HandleInput calls this on every frame Mouse1 is held, so the Aim check in CanAim makes
    /// repeat calls do nothing. A successful call sets only the target weight, and UpdateWeight
    /// raises the pose.
    /// </summary>
    private void TryAim()
    {
        bool CanAim()
        {
            if (actionFlag.Has(ActionFlag.Aim) || actionFlag.Has(ActionFlag.Hide) || actionFlag.Has(ActionFlag.Dead))
                return false;

            //存在独立骨骼动画权重后
            if (actionFlag.Has(ActionFlag.Reload))
                return false;

            if (actionFlag.Has(ActionFlag.AutoMove))
                return false;

            return true;
        }

        if (!CanAim())
            return;

        actionFlag.TurnOn(ActionFlag.Aim);
        crosshair.UpdateSprite();
        SetAimWeight(1, false);
    }

    public void StopAim()
    {
        // Remembers whether fire is still held, so that press cannot fire when aim resumes until
        // Mouse0 is released; in that case the stop-aim trigger is also set.
        needToCancelAttackHelding = Input.GetKey(KeyCode.Mouse0);
        if (needToCancelAttackHelding)
            combatAnimator.SetTrigger(PAKeys.anStopAim);

        actionFlag.TurnOff(ActionFlag.Aim);

        alreadyShoot = false;

        // Lowered at once only during a roll; otherwise UpdateWeight eases it down over
        // weaponDropDownTime.
        SetAimWeight(0, actionFlag.Has(ActionFlag.Roll));

        crosshair.UpdateSprite();

        //立刻更改Layer权重
        if (actionFlag.Has(ActionFlag.Roll))
        {
            combatAnimator.SetLayerWeight(aimLayerIndex, 0);
            combatAnimator.SetFloat(PAKeys.anAimWeight, 0);
        }
    }

    private void TryShoot()
    {
        // The checks run in order and the first failure wins. An empty clip is only looked at once
        // all earlier checks pass, and may start a reload; a weapon that needs its bolt pulled
        // sets the animator bool instead of firing.
        bool CanShoot()
        {
            if (!actionFlag.Has(ActionFlag.Aim)) return false;
            if (actionFlag.Has(ActionFlag.Roll)) return false;
            if (actionFlag.Has(ActionFlag.Reload)) return false;
            //如果正在进行拉栓动作，则不允许开枪
            if (actionFlag.Has(ActionFlag.PullBolt)) return false;
            if (currentWeapon == null) return false;
            if (needToCancelAttackHelding) return false;
            // Fires only once the aim weight has fully reached 1, so no shot leaves while the
            // weapon is still rising.
            if (aimWeight != 1) return false;
            if (Time.time < nextShootTime) return false;
            // Weapons with canRepeat false fire once per press of Mouse0.
            if (alreadyShoot && !currentWeapon.so.canRepeat) return false;
            if (actionFlag.Has(ActionFlag.AutoMove)) return false;

            //子弹为零时，玩家按下开火键，进入换弹
            if (currentWeapon.bulletInfo.clip == 0)
            {
                if (autoReload)
                    TryReload(true);
                return false;
            }

            //需要拉栓了
            if (currentWeapon.needPullBolt)
            {
                print("Can Shoot Need Pull Bolt");
                combatAnimator.SetBool(PAKeys.anNeedPullBolt, true);
                return false;
            }

            return true;
        }

        if (!CanShoot())
            return;

        //设置视线
        Line shootingLine = CalculateShootingLine(-1000);

        //获得当前武器类型
        GunSO so = currentWeapon.so;

        // STG108, MG106, MP104 and Pistol use a single raycast: only the first collider on
        // hitLayer is damaged, and the tracer is cut at that hit.
        if (so.gunType == GunSO.GunType.STG108 ||
            so.gunType == GunSO.GunType.MG106 ||
            so.gunType == GunSO.GunType.MP104 ||
            so.gunType == GunSO.GunType.Pistol)
        {
            //瞄准检测
            RaycastHit2D hit = shootingLine.GetRaycast(hitLayer);

            if (hit)
            {
                if (hit.collider.TryGetComponent<IDamageable>(out IDamageable damageable))
                {
                    damageable.TakeDamage(DamageType.Gun, currentWeapon.so.damage, so.slowDownProbability);
                }

                // Shortens the tracer to end at the hit point; without a hit the line keeps the
                // view-edge end from CalculateShootingLine.
                shootingLine.end = shootingLine.start + shootingLine.dir * hit.distance;

            }

            weaponFx.FireTracerAndMuzzle(currentWeapon.so, shootingLine, true);
        }
        else if (so.gunType == GunSO.GunType.Kar100k || so.gunType == GunSO.GunType.LFG)
        {
            // Kar100k and LFG use every hit along the ray. hittedList keeps one damage call per
            // entity even when the ray crosses several of its colliders, the extra flag is true
            // only for LFG, and the tracer keeps its full length.
            RaycastHit2D[] hits = shootingLine.GetRaycasts(hitLayer);

            List<Entity> hittedList = new List<Entity>();
            foreach (var hit in hits)
            {
                if (hit.collider.TryGetComponent<IDamageable>(out IDamageable damageable))
                {
                    if (!hittedList.Contains(damageable.GetEntity()))
                    {
                        hittedList.Add(damageable.GetEntity());
                        damageable.TakeDamage(DamageType.Gun, currentWeapon.so.damage, so.slowDownProbability,so.gunType == GunSO.GunType.LFG);
                    }
                }
            }

            weaponFx.FireTracerAndMuzzle(currentWeapon.so, shootingLine, true);
        }
        else if (so.gunType == GunSO.GunType.SG99)
        {
            // Spreads scatterCount rays in steps of scatterAngle divided by scatterCount, starting
            // at half of scatterAngle below the muzzle angle. With angle 10, scatterAngle 30 and
            // count 5, the step is 6 and the rays go at -5, 1, 7, 13 and 19 degrees. Each ray
            // deals its own damage, so several pellets on one target add up.
            for (int i = 0; i < so.scatterCount; ++i)
            {
                float totalAngle = so.scatterAngle;
                float perAngle = totalAngle / so.scatterCount;

                float angle = GetFirePosAndAngle().angle;
                angle += -totalAngle * 0.5f;

                Line line = CalculateShootingLine(angle + i * perAngle);
                RaycastHit2D hit = line.GetRaycast(hitLayer);
                if (hit)
                {
                    if (hit.collider.TryGetComponent<IDamageable>(out IDamageable damageable))
                    {
                        damageable.TakeDamage(DamageType.Gun, so.damage, so.slowDownProbability);
                    }

                    line.end = line.start + line.dir * hit.distance;
                }

                weaponFx.FireTracerAndMuzzle(so, line, true);

                // Shows each pellet in the Scene view for ten seconds.
                Debug.DrawLine(line.start, line.end, Color.red, 10);
            }

        }


        crosshair.ApplyRecoil();

        //弹壳飞出(枪械选项为弹匣弹出方式，且武器不是猎枪或者大炮)
        if(!currentWeapon.so.needPullBolt)
        {
            weaponFx.FireBullet(currentWeapon.so);
        }

        // For example, a shootCD of 0.1 at Time.time 5.0 keeps CanShoot refused until 5.1.
        nextShootTime = Time.time + currentWeapon.so.shootCD;

        alreadyShoot = true;

        // Ammo is used after the effects have fired. The Shoot flag set below then freezes
        // UpdateWeight until ShootFinish.
        currentWeapon.ShootBullet();
        ui.UpdateWeaponPanel(currentWeapon);

        combatAnimator.SetTrigger(PAKeys.anShoot);
        weaponFx.Play(PlayerWeaponFX.WeaponAction.Shoot);
        actionFlag.TurnOn(ActionFlag.Shoot);
    }

    public void ShootFinish()
    {
        actionFlag.TurnOff(ActionFlag.Shoot);
    }

    /// <summary>
    /// Needs the player grounded, not rolling, not in melee, not already injecting, and holding at
    /// least one medicine. The medicine is only spent when Injection is called.
    /// </summary>
    private void TryInjection()
    {
        bool CanInjection()
        {
            if (actionFlag.Has(ActionFlag.Roll) || actionFlag.Has(ActionFlag.Combat) || actionFlag.Has(ActionFlag.Injection))
                return false;

            if (!playerController.IsGrounded())
                return false;

            if (inventory.medicineCount == 0)
                return false;

            return true;
        }

        if (!CanInjection())
        {
            print("can not injection");
            return;
        }

        actionFlag.TurnOn(ActionFlag.Injection);

        print("Injection!");
        //播放注射动画
        if (Helper.RandHalf())
            combatAnimator.SetTrigger(PAKeys.anInjecting0);
        else
            combatAnimator.SetTrigger(PAKeys.anInjecting1);
        // Sets the aim layer to zero directly and leaves aimWeight as it is; InjectionFinish puts
        // the layer back to 1 if still aiming.
        combatAnimator.SetLayerWeight(aimLayerIndex, 0);
        weaponFx.Stop(PlayerWeaponFX.WeaponAction.Reload | PlayerWeaponFX.WeaponAction.PullBolt);
        audioLibrary.Play(PAKeys.adInjection);

    }

    public void Injection()
    {
        // Heals a fixed 10 hp and spends one medicine; CostMedicine keeps the count at zero or
        // above.
        screenEffect.DoPlayerHeal();
        RecoverHp(10);
        inventory.CostMedicine();

        ui.UpdateWeaponPanel();
    }

    public void InjectionFinish()
    {
        actionFlag.TurnOff(ActionFlag.Injection);
        audioLibrary.Stop(PAKeys.adInjection, true);

        if (actionFlag.Has(ActionFlag.Aim))
        {
            SetAimWeight(1, true);
        }
    }

    private void TryReload(bool callByShoot = false)
    {
        bool CanReload()
        {
            // A shot-driven call with no ammo at all plays the empty sound once and sets
            // checkReloadForShoot, so holding fire does not replay it every frame. Such calls come
            // from CanShoot, which has already ruled out a null weapon.
            if (callByShoot && currentWeapon.bulletInfo.Total() == 0 && !checkReloadForShoot)
            {
                audioLibrary.Play("noBullet");
                checkReloadForShoot = true;
                return false;
            }

            if (currentWeapon == null)
                return false;

            //翻滚动作可以取消之前的换弹动作，避免某些枪换弹动作过长
            if (actionFlag.Has(ActionFlag.Reload) || actionFlag.Has(ActionFlag.Roll) || actionFlag.Has(ActionFlag.Dead) || actionFlag.Has(ActionFlag.IsDying))
                return false;

            if (!currentWeapon.CanReload())
                return false;

            return true;
        }

        if (!CanReload())
            return;

        actionFlag.TurnOn(ActionFlag.Reload);

        // ClipReturn runs as the reload starts, and WeaponHandler.Reload only runs when the public
        // Reload is called later; the UI is refreshed after each.
        currentWeapon.ClipReturn();
        ui.UpdateWeaponPanel(currentWeapon);
        combatAnimator.SetTrigger(PAKeys.anReloading);
        weaponFx.Stop(PlayerWeaponFX.WeaponAction.PullBolt);
        weaponFx.Play(PlayerWeaponFX.WeaponAction.Reload);


        // Drops the aim at once; ReloadFinish decides how the weight comes back.
        SetAimWeight(0, true);
    }

    public void Reload()
    {
        currentWeapon.Reload();
        ui.UpdateWeaponPanel(currentWeapon);
    }

    public void ReloadFinish()
    {
        // With Mouse1 held, the weight jumps to 1, then StopAim clears Aim and sets the target to
        // 0. Because Reload is cleared right after, TryAim can set Aim again on the next frame
        // while the button stays down.
        if (Input.GetKey(KeyCode.Mouse1))
            SetAimWeight(1, true);

        StopAim();

        actionFlag.TurnOff(ActionFlag.Reload);
    }

    private void TryCombat()
    {
        // IsBusy on the flag type decides which actions block melee. Energy must be above zero, so
        // after CostEnergy drives it negative, melee waits until regeneration lifts it back over
        // zero.
        if (actionFlag.IsBusy())
            return;

        if (energy <= 0)
            return;
        // HandleInput calls TryShoot right after TryCombat on the same frame, so this keeps the
        // press that starts a melee from also firing.
        needToCancelAttackHelding = true;

        SetAimWeight(1, true);
        combatAnimator.SetFloat(PAKeys.anAimWeight, 0);
        combatAnimator.SetTrigger(PAKeys.anCloseCombat);
        audioLibrary.Play("combat");
        actionFlag.TurnOn(ActionFlag.Combat);

        // A swing costs the controller's rollCost in energy.
        CostEnergy(playerController.moveConfig.rollCost);

        //连带监视攻击到的怪物
        hittedMonsters.Clear();
    }

    /// <summary>
    /// Gathers every collider overlapping hitArea with no filter. It damages each monster body part
    /// whose monster is not yet in hittedMonsters, using combatDamage, which is 40 by default.
    /// </summary>
    public void Combat()
    {
        print("Do Close Combat");
        List<Collider2D> checkList = new List<Collider2D>();
        Physics2D.OverlapCollider(hitArea, new ContactFilter2D().NoFilter(), checkList);

        if (checkList.Count > 0)
        {
            foreach (Collider2D collider2D in checkList)
            {
                if (collider2D.TryGetComponent<MonsterBodyPart>(out var part) && !hittedMonsters.Contains(part.monster))
                {
                    part.TakeDamage(DamageType.PlayerCombat, playerSetting.combatDamage, 1);
                    hittedMonsters.Add(part.monster);
                }
            }
        }
    }

    public void CombatFinish()
    {
        actionFlag.TurnOff(ActionFlag.Combat);
        SetAimWeight(0, true);
    }

    

    /// <summary>
    /// 切换武器
    /// </summary>
    /// <param name="weaponHandler">切换到的武器</param>
    /// <param name="equipImmdiately">立刻拿出或收回，可能用于打断动作</param>
    public void SwitchWeapon(WeaponHandler weaponHandler, bool equipImmdiately = false)
    {
        // With equipImmdiately, CanSwitchWeapon and the SwitchWeapon flag are skipped and an
        // immediate trigger is set. The normal path is refused while rolling or while a switch is
        // running, and keeps the flag on until SwitchWeaponFinish.
        bool CanSwitchWeapon()
        {
            if (actionFlag.Has(ActionFlag.Roll))
                return false;
            if (actionFlag.Has(ActionFlag.SwitchWeapon))
                return false;

            return true;
        }

        // A null handler, such as an empty slot reached through SwitchWeapon(int), is ignored.
        if (weaponHandler == null)
            return;

        var so = weaponHandler.so;

        //播放动画
        if (equipImmdiately)
        {
            // The animator weapon index is the ordinal of GunSO.GunType, so reordering that enum
            // changes which animation plays.
            combatAnimator.SetInteger(PAKeys.anWeaponIndex, (int)so.gunType);
            combatAnimator.SetTrigger(PAKeys.anSwitchWeaponImmdiately);
        }
        else
        {
            if (!CanSwitchWeapon()) return;

            audioLibrary.Play("switchWeapon");
            combatAnimator.SetFloat(PAKeys.anAimWeight, 0);
            combatAnimator.SetInteger(PAKeys.anWeaponIndex, (int)so.gunType);
            combatAnimator.SetTrigger(PAKeys.anSwitchWeapon);
            combatAnimator.SetBool(PAKeys.anNeedPullBolt, false);
            SetAimWeight(0, true);
            actionFlag.TurnOn(ActionFlag.SwitchWeapon);
        }

        //关闭拉枪栓动画
        weaponFx.Stop(PlayerWeaponFX.WeaponAction.PullBolt);

        // currentWeapon is replaced only after the event and UI calls, so UpdateWeaponMark still
        // receives the previous weapon as its second argument.
        Events.onPlayerSwitchWeapon?.Invoke(weaponHandler, equipImmdiately);

        //调整武器样式(如果是换上立刻使用的武器)
        ui.UpdateWeaponPanel(weaponHandler);

        //闪烁的武器标识移动
        ui
            .UpdateWeaponMark(weaponHandler, currentWeapon, equipImmdiately);

        //设置当前武器槽为对象武器的类型
        currentWeapon = weaponHandler;
    }

    /// <summary>
    /// 切换武器
    /// </summary>
    /// <param name="index"></param>
    /// <param name="equipImmdiately"></param>
    public void SwitchWeapon(int index, bool equipImmdiately = false)
    {
        // The slot index goes straight into GetWeapon, which does no bounds check.
        SwitchWeapon(inventory.GetWeapon(index), equipImmdiately);
    }

    /// <summary>
    /// If still aiming, the raise starts again at the eased speed and isFastAimAfterSwitchWeapon
    /// marks it; UpdateWeight clears that mark once the target is reached.
    /// </summary>
    public void SwitchWeaponFinish()
    {
        audioLibrary.Stop("switchWeapon", true);
        if (actionFlag.Has(ActionFlag.Aim))
        {
            isFastAimAfterSwitchWeapon = true;
            SetAimWeight(1);
        }

        actionFlag.TurnOff(ActionFlag.SwitchWeapon);

        //切换武器完成需要拉枪栓
        if (currentWeapon.needPullBolt)
            combatAnimator.SetBool(PAKeys.anNeedPullBolt, true);
    }

    public void SwitchMedicine(int index)
    {

    }

    /// <summary>
    /// The Hide flag makes HandleInput and HandleAim return early and makes CanAim refuse;
    /// ShowVisual undoes each of these steps.
    /// </summary>
    public void HideVisual()
    {
        if (playerType == PlayerType.Combat)
        {
            combatVisualRnder.enabled = false;
        }
        else
        {
            homeVisualRnder.enabled = false;
        }

        //关掉碰撞盒，以免怪物追击找不到角色
        hitCollider.enabled = false;
        actionFlag.TurnOn(ActionFlag.Hide);
    }

    public void ShowVisual()
    {
        if (playerType == PlayerType.Combat)
        {
            combatVisualRnder.enabled = true;
        }
        else
        {
            homeVisualRnder.enabled = true;
        }

        //打开碰撞盒
        hitCollider.enabled = true;
        actionFlag.TurnOff(ActionFlag.Hide);
    }

    /// <summary>
    /// 角色当前能否使用机器
    /// </summary>
    /// <returns></returns>
    public bool CanUseMachine()
    {
        //死亡互动设施消失
        if (actionFlag.Has(ActionFlag.IsDying) || actionFlag.Has(ActionFlag.Dead))
            return false;

        //隐藏和翻滚的角色直接传出去有bug
        if (actionFlag.Has(ActionFlag.Hide) || actionFlag.Has(ActionFlag.Roll))
            return false;

        return true;
    }

    /// <summary>
    /// 角色开始传送
    /// </summary>
    public void TransportStart()
    {
        HideVisual();
        StopAim();

        playerController.FlipTo(1);     //向右开进私人空间
    }

    /// <summary>
    /// 从私人空间开出来
    /// </summary>
    public void ReturnMachineChargeStart(Vector3 playerPos)
    {
        // The position is moved after hiding and turning to face left.
        HideVisual();
        StopAim();
        playerController.FlipTo(-1);    //向左开出去
        transform.position = playerPos;
    }

    public void TransportMachineChargeFinish()
    {
        ShowVisual();
    }

    /// <summary>
    /// Locks the camera on the machine at the default focus height. SaveGameFinish unlocks it and
    /// clears needToCancelAttackHelding, so fire held during the save does not stay blocked.
    /// </summary>
    public void SaveGameStart(SaveMachine machine)
    {
        HideVisual();
        StopAim();

        gameCamera.LockOnTemporary(machine.transform.position + Vector3.up * GameCameraOld.defaultFocusHeight, HEIGHT);
        playerController.FlipTo(1);

    }

    public void SaveGameFinish()
    {
        ShowVisual();
        needToCancelAttackHelding = false;
        gameCamera.Unlock();

        // The map save is written after the player is shown again, so Save(ref MapData) records
        // the stats and position at that moment.
        Saves.Instance.SaveMap();
    }

    private void OnSceneLoaded(SceneGroupSO sceneGroup)
    {
        // Home selects the home visual and the two combat scenes select the combat visual; any
        // other scene leaves playerType unchanged, and the main menu case only logs.
        if (sceneGroup.sceneIndex == SceneIndex.MainMenu)
            Debug.LogError("Load Main - player");

        if (sceneGroup.sceneIndex == SceneIndex.Home)     //基地场景
            SwitchPlayerType(PlayerType.Home);
        else if (sceneGroup.sceneIndex == SceneIndex.OriginalLab || sceneGroup.sceneIndex == SceneIndex.EnergyStation)
            SwitchPlayerType(PlayerType.Combat);

        playerController.ClearFallDamage();
    }

    private void OnEnable()
    {
        // Each enable registers this instance in Engine and subscribes to three events, then looks
        // up the bones by name. OnDisable drops the subscriptions and the saver registration.
        Engine.player = this;
        Engine.Listener = listener;

        Events.onGameStateChanged += GameStateChanged;
        Events.onPlayerEnterExecute += OnPlayerEnterExecute;

        Events.onSceneGroupLoadedFinish += OnSceneLoaded;

        pistolMuzzleBone = combatSM.Skeleton.FindBone(pistolMuzzleBoneName);

        stgMuzzleBone = combatSM.Skeleton.FindBone(stgMuzzleBoneName);
        mgMuzzleBone = combatSM.Skeleton.FindBone(mgMuzzleBoneName);
        mpMuzzleBone = combatSM.Skeleton.FindBone(mpMuzzleBoneName);
        sgMuzzleBone = combatSM.Skeleton.FindBone(sgMuzzleBoneName);
        karMuzzleBone = combatSM.Skeleton.FindBone(karMuzzleBoneName);
        lfgMuzzleBone = combatSM.Skeleton.FindBone(lfgMuzzleBoneName);

        bulletFallBone = combatSM.Skeleton.FindBone(bulletFallBoneName);
        targetBone = combatSM.Skeleton.FindBone(targetBoneName);
        aimBaseBone = combatSM.Skeleton.FindBone(aimBaseBoneName);

        Saves.AddSaver(this);
    }

    private void OnDisable()
    {
        Events.onGameStateChanged -= GameStateChanged;
        Events.onPlayerEnterExecute -= OnPlayerEnterExecute;
        Events.onSceneGroupLoadedFinish -= OnSceneLoaded;

        Saves.RemoveSaver(this);
    }

    /// <summary>
    /// Aim is dropped when the game leaves a state that allowed input. The flashlight locks on
    /// focusPos while in the Option state and is released when Option is left.
    /// </summary>
    private void GameStateChanged()
    {
        //回到非操作界面
        if (GameState.previous.Has(GameState.Capabilities.AllowsPlayerInput) && !GameState.current.Has(GameState.Capabilities.AllowsPlayerInput))
        {
            StopAim();
        }
        if (GameState.previous.Is(GameState.Option) && !GameState.current.Is(GameState.Option))
        {
            flashlight.PlayerUnlock();
        }

        if (GameState.current.Is(GameState.Option))
        {
            flashlight.PlayerLockOn(focusPos);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Starts with the aim layer and the aim float at zero.
        SetAimWeight(0, true);
    }

    // Update is called once per frame
    void Update()
    {
        // Regeneration runs first, then weight easing, then input, then aim bone placement. A
        // non-immediate aim target set during input is therefore first applied by UpdateWeight on
        // the next frame.
        UpdatePlayerState();
        UpdateWeight();
        HandleInput();
        HandleAim();
    }

    public void AddTrigger(WorldTrigger trigger)
    {
        activeTriggersList.AddOnce(trigger);
    }

    public void RemoveTrigger(WorldTrigger trigger)
    {
        activeTriggersList.RemoveOnce(trigger);
    }

    public void SetElevatorArea(ElevatorArea area)
    {
        activeElevatorArea = area;
    }

    /// <summary>
    /// The world point defaultFocusHeight above transform.position, used for the flashlight lock in
    /// the Option state.
    /// </summary>
    private Vector2 focusPos => transform.position + Vector3.up * GameCameraOld.defaultFocusHeight;
    public int faceDir => playerController.FaceDir;
    public float Energy => energy;
    public float HP => hp;
    public float MaxHp => playerSetting.maxHp;

    public void Refill()
    {
        inventory.RefillAll();
        ui.UpdateWeaponPanel(currentWeapon);
    }

    private void HandleInteractiveInput()
    {
        // Rolling blocks machines, talkers and portals, and jumping also blocks portals; every
        // other trigger type is allowed.
        bool CanInteractive(TriggerType type)
        {
            //翻滚时不可使用机器、对话和传送
            if(type == TriggerType.Machine || type == TriggerType.Talker || type == TriggerType.Portal)
            {
                if(actionFlag.Has(ActionFlag.Roll))
                {
                    return false;
                }
            }
            //跳跃时不可使用传送
            if (type == TriggerType.Portal)
            {
                if (actionFlag.Has(ActionFlag.Jumping))
                {
                    return false;
                }
            }

            return true;
        }

        //电梯按钮有绝对优先级
        if (activeElevatorArea != null)
        {
            var upInput = Input.GetKeyDown(KeyCode.W);
            var downInput = Input.GetKeyDown(KeyCode.S);
            Elevator elevator = activeElevatorArea.elevator;

            if (downInput)
            {
                elevator.Call(-1, -1);
                return;
            }

            if (upInput)
            {
                elevator.Call(-1, 1);
                return;
            }

            return;
        }

        //对于一般的机器（包括门）
        if (activeTriggersList.Count > 0)
        {
            if (Input.GetKeyDown(KeyCode.E))
            {
                // Picks the trigger with the highest TriggerType ordinal, starting the comparison
                // from Portal; on a tie the later one in the list wins.
                WorldTrigger activeTrigger = null;
                TriggerType triggerType = TriggerType.Portal;
                foreach (var trigger in activeTriggersList)
                {
                    if (trigger.triggerType >= triggerType)
                    {
                        activeTrigger = trigger;
                        triggerType = trigger.triggerType;
                    }
                }

                if(!CanInteractive(triggerType))
                {
                    return;
                }

                activeTrigger.Interactive(this);
            }

            return;
        }

        return;
    }

    /// <summary>
    /// 能否拾取武器
    /// </summary>
    /// <returns></returns>
    public bool CanPickup()
    {
        if (actionFlag.Has(ActionFlag.SwitchWeapon)) return false;

        return true;
    }

    /// <summary>
    /// 拾取武器
    /// </summary>
    /// <param name="handler"></param>
    public void Pickup(WeaponHandler handler)
    {
        void DropWeapon(WeaponHandler handler, Vector3 position)
        {
            var weapon = Object.Instantiate(worldWeaponTemplate, position, Quaternion.identity);
            weapon.OnDrop(handler);
        }

        print("pick up : " + handler.ToString());
        var level = handler.so.weaponLevel;
        audioLibrary.Play("pickup");

        //从对应的武器槽获取武器
        var exweapon = inventory.weaponSlots[(int)level];

        // An old weapon in the same slot is swapped out. For the same type, reserve moves from the
        // old weapon to the new one, up to the new one's free reserve: MaxReserve 90,
        // CurrentReserve 30 and an old reserve of 50 give need 60 and fill 50.
        if (exweapon != null)
        {
            //如果获取了类型相同的武器，则填充武器弹药
            if (exweapon.IsSameType(handler))
            {
                int need = handler.MaxReserve - handler.CurrentReserve;
                if (need > 0)
                {
                    int fill = Mathf.Min(exweapon.CurrentReserve, need);
                    exweapon.bulletInfo.reserve -= fill;
                    handler.bulletInfo.reserve += fill;

                    print("fill : " + fill);
                }
            }


            //被替换的武器如果对应当前击发槽，则直接立马使用新武器替换
            if (currentWeapon == exweapon)
            {
                // If the replaced weapon was in hand, the new one is equipped. It is equipped at
                // once while rolling, because the normal switch path is refused then.
                SwitchWeapon(handler, actionFlag.Has(ActionFlag.Roll));

                //更新UI
                ui.UpdateWeaponPanel(handler);
            }


            // The old handler is spawned as a world weapon 0.9 units above the player.
            DropWeapon(exweapon, transform.position + Vector3.up * 0.9f);
        }


        //配置新的武器
        inventory.GetNewWeapon(handler);

        //持枪拾取
        var info = new ItemInfo(handler.so, 1);
        ui.pickupDisplay.StartDisplay(info);

        Events.onPlayerPickupWeapon.Invoke(handler, false);
    }

    /// <summary>
    /// 拾取一般物品
    /// </summary>
    /// <param name="valuableSO"></param>
    public void Pickup(ValuableSO valuableSO, bool save = true)
    {
        // With save left true, the player save is written after each pickup; passing false skips
        // that write.
        audioLibrary.Play("pickup");
        inventory.Add(valuableSO);
        ui.pickupDisplay.StartDisplay(new ItemInfo(valuableSO, 1));
        GameUI.Instance.inventoryPage.GetNewItem(valuableSO, 1);
        GameUI.Instance.itemDisplayPage.AddDisplay(new UI_DisplayInfo(valuableSO.icon, Engine.Instance.GetLocalizationText(valuableSO)));

        if (save)
            Saves.Instance.SavePlayer();
    }

    /// <summary>
    /// 输入处理
    /// </summary>
    private void HandleInput()
    {
        //只有战斗存活状况下才接受输入
        if (actionFlag.Has(ActionFlag.Hide) || actionFlag.Has(ActionFlag.Dead) || actionFlag.Has(ActionFlag.IsDying) || actionFlag.Has(ActionFlag.InInteractiveAnimation))
            return;
        //非受限操作界面不储备动作
        if (!GameState.Has(GameState.Capabilities.AllowsPlayerInput) || GameState.ChangedThisFrame())
            return;

        //手电筒
        if (Input.GetKeyDown(KeyCode.T))
        {
            //关灯
            if (flashlight.CanTurnOnOrOff() && flashlight.IsTurnOn())
            {
                audioLibrary.Play("flashlight");
                flashlight.TurnOff();
            }
            else if (flashlight.CanTurnOnOrOff())      //开灯
            {
                audioLibrary.Play("flashlight");
                flashlight.TurnOn();
            }

        }

        // Combat keys are read only in the combat type; the flashlight key above and the
        // interaction keys below work for both types.
        if (playerType == PlayerType.Combat)
        {
            if (Input.GetKeyDown(PAKeys.keyReload))
            {
                TryReload();
            }

            if (Input.GetKeyDown(PAKeys.keyInjection))
            {
                TryInjection();
            }

            // Key 0 is ignored while holding a Seconary-level weapon, key 1 while holding a
            // Main-level one, and key 2 while holding a Special-level one; all three need a
            // current weapon.
            if (Input.GetKeyDown(PAKeys.keyWeapon0) && currentWeapon != null && currentWeapon.so.weaponLevel != GunSO.WeaponLevel.Seconary)
            {
                SwitchWeapon(0);
            }

            if (Input.GetKeyDown(PAKeys.keyWeapon1) && currentWeapon != null && currentWeapon.so.weaponLevel != GunSO.WeaponLevel.Main)
            {
                SwitchWeapon(1);
            }

            if (Input.GetKeyDown(PAKeys.keyWeapon2) && currentWeapon != null && currentWeapon.so.weaponLevel != GunSO.WeaponLevel.Special)
            {
                SwitchWeapon(2);
            }

            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                TryCombat();
            }

            // Aim is retried on every frame the button is held, so when a blocking state such as
            // Reload ends, aim can start without a fresh press.
            if (Input.GetKeyDown(KeyCode.Mouse1) || Input.GetKey(KeyCode.Mouse1))
            {
                TryAim();
            }
            //瞄准、射击

            if (Input.GetKeyDown(KeyCode.Mouse0) || Input.GetKey(KeyCode.Mouse0))
            {
                TryShoot();
            }

            if (Input.GetKeyUp(KeyCode.Mouse1))
            {
                if (actionFlag.Has(ActionFlag.Aim))
                    StopAim();
            }

            // Releasing fire resets the three per-press latches that TryShoot and TryReload use.
            if (Input.GetKeyUp(KeyCode.Mouse0))
            {
                checkReloadForShoot = false;
                needToCancelAttackHelding = false;
                alreadyShoot = false;
            }
        }

        HandleInteractiveInput();
    }

    #endregion

    #region 瞄准

    /// <summary>
    /// 更新动画权重
    /// </summary>
    private void UpdateWeight()
    {
        // Raising from 0 at 60 fps moves about 0.0167 / 0.1 ≈ 0.167 per frame and reaches 1 in six
        // frames. The weight stays frozen during a roll or a shot.
        if (aimWeight == aimWeightTarget)
            return;

        if (actionFlag.Has(ActionFlag.Roll) || actionFlag.Has(ActionFlag.Shoot))
            return;

        float weaponTimeChange;

        if (aimWeightTarget > 0.5f)
            weaponTimeChange = Time.deltaTime / weaponRaiseUpTime;
        else
            weaponTimeChange = Time.deltaTime / weaponDropDownTime;

        aimWeight = Mathf.MoveTowards(aimWeight, aimWeightTarget, weaponTimeChange);

        if (aimWeightTarget == aimWeight && isFastAimAfterSwitchWeapon)
            isFastAimAfterSwitchWeapon = false;


        combatAnimator.SetLayerWeight(aimLayerIndex, aimWeight);
        combatAnimator.SetFloat(PAKeys.anAimWeight, aimWeight);
    }

    /// <summary>
    /// With immdiately set, the weight and both animator values are written now; otherwise only the
    /// target changes and UpdateWeight eases toward it.
    /// </summary>
    private void SetAimWeight(float value, bool immdiately = false)
    {
        aimWeightTarget = value;

        if (immdiately)
        {
            aimWeight = value;

            combatAnimator.SetLayerWeight(aimLayerIndex, value);
            combatAnimator.SetFloat(PAKeys.anAimWeight, value);
        }
    }


    /// <summary>
    /// 枪口位置和指向角度
    /// </summary>
    public (Vector2 point, float angle) GetFirePosAndAngle()
    {
        // Unlisted types fall back to the pistol bone, and currentWeapon must be non-null. The
        // angle is the bone's world X rotation in degrees, which CalculateShootingLine converts to
        // radians.
        Bone muzzleBone = null;
        switch (currentWeapon.so.gunType)
        {
            case GunSO.GunType.Pistol:
                muzzleBone = pistolMuzzleBone; break;
            case GunSO.GunType.STG108:
                muzzleBone = stgMuzzleBone; break;
            case GunSO.GunType.MG106:
                muzzleBone = mgMuzzleBone; break;
            case GunSO.GunType.MP104:
                muzzleBone = mpMuzzleBone; break;
            case GunSO.GunType.SG99:
                muzzleBone = sgMuzzleBone; break;
            case GunSO.GunType.Kar100k:
                muzzleBone = karMuzzleBone; break;
            case GunSO.GunType.LFG:
                muzzleBone = lfgMuzzleBone; break;
            default:
                muzzleBone = pistolMuzzleBone; break;
        }

        return (muzzleBone.GetWorldPosition(combatSM.transform), muzzleBone.WorldRotationX);
    }

    public void ThrowFinish()
    {
    }

    /// <summary>
    /// 处理瞄准
    /// </summary>
    private void HandleAim()
    {
        // While aiming, the crosshair point is converted to skeleton space each frame and the
        // target bone is placed there.
        if (actionFlag.Has(ActionFlag.Hide))
            return;

        if (actionFlag.Has(ActionFlag.Aim))
        {
            Vector3 aimPos = crosshair.GetAimPos();
            Vector3 point = combatSM.GetSkeletonSpacePoint(aimPos);
            targetBone.SetLocalPosition(point);
        }

    }

    #endregion

    #region 家园

    public void HomeInteractive(HomeInteractives type, WorldTrigger trigger)
    {
        // Locks input through InInteractiveAnimation. Most types move the player to a fixed x
        // coordinate; Eat only clamps x to at most 9.5.
        actionFlag.TurnOn(ActionFlag.InInteractiveAnimation);
        interactiveTrigger = trigger;

        if (type == HomeInteractives.Toilet)
        {
            homeAnimator.SetTrigger(PAKeys.anToilet);
            transform.position = new Vector3(12.53f, transform.position.y);     //因为厕所门口面对左，自动调整位置
            audioLibrary.Play("toilet");
        }
        else if (type == HomeInteractives.Eat)
        {
            homeAnimator.SetTrigger(PAKeys.anEat);
            audioLibrary.Play("eat");
            if (transform.position.x > 9.5f)
                transform.position = new Vector3(9.5f, transform.position.y);

        }
        else if (type == HomeInteractives.ChangeCloth)
        {
            if (homeSkinType == SkinType.Normal)
            {
                homeAnimator.SetTrigger(PAKeys.anChangeCloth);
                audioLibrary.Play("changeCloth");
            }
            else
            {
                // Changing clothes while wearing the alternate skin ends the action at once as
                // HomeInteractiveFinish does, then swaps back to the normal skin and returns
                // before the camera lock and facing code run.
                HomeInteractiveFinish(type);
                homeSkinType = SkinType.Normal;
                this.homeSM.Skeleton.SetSkin(this.homeNormalSkinName);
                print("Set Normal");
                return;
            }
        }
        else if (type == HomeInteractives.Sleep)
        {
            homeAnimator.SetTrigger(PAKeys.anSleep);
            transform.position = new Vector3(19.3f, transform.position.y);
            // Set by SleepFinish and cleared again here and in HomeInteractiveFinish for Sleep.
            sleepFinished = false;
        }
        else if (type == HomeInteractives.Shower)
        {
            // Shower sets the whole position, y included, and offsets the home animator by 2.5 in
            // local z; HomeInteractiveFinish resets that offset.
            transform.position = new Vector3(15, 0, 0);
            this.homeAnimator.transform.localPosition = new Vector3(0, 0, 2.5f);
            homeAnimator.SetTrigger(PAKeys.anShower);
            audioLibrary.Play("shower");
        }

        // Every type except the skin swap ends by facing right and locking the camera on the
        // player's focus point.
        playerController.FlipTo(1);     //向右开进私人空间
        interactiveTrigger = trigger;

        Vector3 position = transform.position + GameCameraOld.defaultFocusHeight * Vector3.up;
        this.gameCamera.LockOn(position, 2);

        return;
    }

    /// <summary>
    /// The trigger in use. ResetInteractiveTrigger calls its UsingFinishCallback once and then
    /// clears it.
    /// </summary>
    private WorldTrigger interactiveTrigger;

    public void SetInteractiveTrigger(WorldTrigger trigger)
    {
        interactiveTrigger = trigger;
    }

    public void ResetInteractiveTrigger()
    {
        Debug.Log("reset interactive trigger");
        if (interactiveTrigger == null)
            return;

        interactiveTrigger.UsingFinishCallback(Values.interactiveDelayTime);
        interactiveTrigger = null;
    }

    bool sleepFinished;

    /// <summary>
    /// Opens the execute room. The home action stays locked until HomeInteractiveFinish or
    /// ExitExecuteRoom clears the flag.
    /// </summary>
    public void SleepFinish()
    {
        print("sleep finish");
        sleepFinished = true;
        Engine.executeRoom.Open(this, gameCamera);
    }

    /// <summary>
    /// Finishing ChangeCloth in the Normal skin switches to the R18 skin; the switch back happens
    /// at once inside HomeInteractive.
    /// </summary>
    public void HomeInteractiveFinish(HomeInteractives type)
    {
        this.homeAnimator.transform.localPosition = Vector3.zero;
        gameCamera.Unlock();
        ResetInteractiveTrigger();
        actionFlag.TurnOff(ActionFlag.InInteractiveAnimation);

        if (type == HomeInteractives.ChangeCloth)
        {
            if (homeSkinType == SkinType.Normal)
            {
                homeSkinType = SkinType.R18;
                this.homeSM.Skeleton.SetSkin(this.homeR18SkinName);
            }
        }
        else if (type == HomeInteractives.Sleep)
        {
            sleepFinished = false;
        }
    }

    #endregion

    /// <summary>
    /// The default of -1000 means use the muzzle angle, so that exact value cannot be passed as a
    /// real angle. The end point is where the ray meets the edge of the camera view, taken as
    /// orthographicSize * aspect by orthographicSize around the camera position.
    /// </summary>
    private Line CalculateShootingLine(float startWithAngle = -1000)
    {
        Line line = new Line();
        var cam = gameCamera.cam;
        //basic information
        var (firePoint, gunAngle) = GetFirePosAndAngle();

        if (startWithAngle != -1000)
            gunAngle = startWithAngle;

        float gunAngleRad = gunAngle * Mathf.Deg2Rad;
        Vector2 shootDir = new Vector2(Mathf.Cos(gunAngleRad), Mathf.Sin(gunAngleRad));
        float slope = shootDir.y / shootDir.x;

        //determine collide point
        float xInterceptPoint = 0;
        float yInterceptPoint = 0;
        // yLength is the x of the left or right view edge in the shooting direction, and xLength
        // is the y of the top or bottom edge.
        float yLength = (cam.orthographicSize * cam.aspect) * Mathf.Sign(shootDir.x) + cam.transform.position.x;

        float xLength = (cam.orthographicSize) * Mathf.Sign(shootDir.y) + cam.transform.position.y;
        //计算水平与垂直方向交点
        {
            float deltaX = yLength - firePoint.x;
            float deltaY = xLength - firePoint.y;

            // With the fire point at (0,0), edges at x 8 and y 4.5, and a 45 degree angle (slope
            // 1), the predictions are 8 and 4.5. The x offset is 4.5 because 4.5 < 8, and the y
            // offset is 4.5 because 8 is not < 4.5, so the ray ends at (4.5,4.5) on the top edge.
            float predictYLength = deltaX * slope;
            float predictXLength = deltaY / slope;
            if (Mathf.Abs(predictXLength) < Mathf.Abs(deltaX))
            {
                xInterceptPoint = predictXLength;
            }
            else
            {
                xInterceptPoint = deltaX;
            }

            if (Mathf.Abs(predictYLength) < Mathf.Abs(deltaY))
            {
                yInterceptPoint = predictYLength;
            }
            else
            {
                yInterceptPoint = deltaY;
            }
        }

        Vector2 offset = new Vector2(xInterceptPoint, yInterceptPoint);
        Vector2 endPoint = offset + firePoint;

        line.start = firePoint;
        line.end = endPoint;
        line.dir = shootDir;

        return line;
    }

    /// <summary>
    /// Turns on one visual's GameObject and turns off the other, then lets the UI set itself up for
    /// the type.
    /// </summary>
    public void SwitchPlayerType(PlayerType type)
    {
        print($"Player Switch Type : {type}");

        playerType = type;

        if (type == PlayerType.Combat)
        {
            this.combatVisualRnder.gameObject.SetActive(true);
            this.homeVisualRnder.gameObject.SetActive(false);
        }
        else if (type == PlayerType.Home)
        {
            this.homeVisualRnder.gameObject.SetActive(true);
            this.combatVisualRnder.gameObject.SetActive(false);
        }
        ui.SetupByPlayerType(type);
    }


    /// <summary>
    /// Writes the stats, the slot index of the current weapon and the data of each non-null slot;
    /// currentWeapon must be set.
    /// </summary>
    public void Save(Saves saves, ref MapData mapData)
    {
        mapData.hp = hp;
        mapData.bodyFluid = bodyFluid;
        mapData.energy = energy;
        mapData.medicineCount = inventory.medicineCount;

        mapData.playerWeaponSlotIndex = (int)currentWeapon.WeaponLevel;
        mapData.weaponDatas.Clear();

        foreach (var weapon in inventory.weaponSlots)
        {
            if (weapon != null)
            {
                mapData.weaponDatas.Add(weapon.GetWeaponData());
            }
        }

        mapData.playerPos = transform.position;
    }

    /// <summary>
    /// 从地图数据里加载
    /// </summary>
    /// <param name="mapData"></param>
    public void Load(Saves saves, in MapData mapData, in PlayerData playerData)
    {
        // Slots are filled from the saved weapon data before the saved slot is equipped. The UI is
        // refreshed last.
        hp = mapData.hp;
        bodyFluid = mapData.bodyFluid;
        energy = mapData.energy;

        inventory.medicineCount = mapData.medicineCount;

        //武器处理系统
        //需要获取所有武器信息
        foreach (var weaponData in mapData.weaponDatas)
        {
            var weaponHandler = weaponData.GetWeaponHandler();
            inventory.GetNewWeapon(weaponHandler);
        }
        // Equips through the equipImmdiately path, which bypasses CanSwitchWeapon and the
        // SwitchWeapon flag.
        SwitchWeapon(mapData.playerWeaponSlotIndex, true);

        transform.position = mapData.playerPos;

        ui.UpdateWeaponMarkEnable(inventory, false);        //更新武器指示标记
        ui.UpdatePlayerInfoPanel(energy, bodyFluid, Mathf.Clamp01(hp / playerSetting.maxHp));     //更新玩家状态
    }

    public void Save(Saves saves, ref PlayerData data)
    {
        data.exp = exp;

        data.itemDatas.Clear();
        foreach(var item in inventory.itemList)
        {
            // Each item is written with a count of 1.
            var newData = new ItemData(item.uniqueType, 1);
            data.itemDatas.Add(newData);
        }
    }
    public void Load(Saves saves, in PlayerData playerData)
    {
        // Each saved item is looked up by uniqueType and appended with plain Add. actionFlag is
        // then reset to None, clearing any Hide, Dead or busy state.
        exp = playerData.exp;
        foreach (var item in playerData.itemDatas)
        {
            var so = saves.GetItemSO(item.uniqueType) as ValuableSO;
            inventory.itemList.Add(so);
        }

        actionFlag = ActionFlag.None;
        GameUI.Instance.inventoryPage.Load(playerData.itemDatas);
    }
}
