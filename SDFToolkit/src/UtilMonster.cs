/*
 * Shared base for behaviour-tree monsters. Each frame, unless the player is frozen, it runs the
 * tree and ticks a chase timer. When the timer expires, the monster drops the found-player flag
 * and the controller sends it back to the spawn position captured in Awake. Attacks are driven by
 * flags: StartAttack sets IsAttacking and triggers the numbered animation, CheckAttackDamage hits
 * the player at most once per attack through the handler's colliders, and FinishAttack clears the
 * flags and starts the cooldown. Protected helpers wrap strategies into Leaf nodes.
 */
using DG.Tweening;
using System;
using UnityEngine;

[RequireComponent(typeof(MonsterController))]
public abstract class UtilMonster : MonsterBase
{
    [HideInInspector]
    public MonsterController controller;
    [HideInInspector]
    public CharacterCollision collision;

    [SerializeField]
    protected MonsterAttackHandler[] attackHandlers;

    [SerializeField]
    public int faceDir = 1;

    protected int initFaceDir = -1;
    protected Vector2 initPos;
    protected BehaviourTree tree;
    /// <summary>
    /// Time.time from which AttackCdOk is true; 0 allows the first attack immediately.
    /// </summary>
    protected float nextAttackTime = 0;
    // 寻找玩家持续计时
    protected float chasingLeftTime = -1;

    public bool AttackCdOk()
    {
        // Example: an attackCd of 2 with FinishAttack at t = 10 gives 12, so this is true from t =
        // 12.
        return nextAttackTime <= Time.time;
    }

    public void OnFindPlayer()
    {
        flags.TurnOn(Flags.FoundPlayer);
        // Clearing ReturnToInitPos lets a fresh sighting interrupt the walk back to spawn.
        flags.TurnOff(Flags.ReturnToInitPos);

        ResetChasingTimer();
    }
    public void ResetChasingTimer()
    {
        chasingLeftTime = so.chasingTime;
    }

    protected override void UpdateHp(float damage)
    {
        base.UpdateHp(damage);
        // Taking damage restarts the countdown, so a monster being hit keeps chasing.
        ResetChasingTimer();
    }

    protected void HandleChasingTimer()
    {
        // 若没有发现玩家，返回
        if (!flags.Has(Flags.FoundPlayer)) return;
        // 执行，返回
        if (flags.Has(Flags.Execute)) return;
        // "正在执行"，返回
        if (flags.Has(Flags.DoingExecute)) return;
        // 计时永久
        if (chasingLeftTime == -1) return;

        // Example: with chasingTime 5 at 50 fps, the timer drops 0.02 per frame and expires after
        // about 250 frames unless an attack, a hit or a new sighting resets it.
        chasingLeftTime -= Time.deltaTime;

        // 时间到
        if (chasingLeftTime <= 0)
        {
            // 关闭寻找玩家标志
            flags.TurnOff(Flags.FoundPlayer);
            flags.TurnOn(Flags.ReturnToInitPos);
            // 返回初始点
            controller.SetNewTarget(GetMapInitPos(), true);
            // Back to -1, so the timer stays idle until OnFindPlayer or damage restarts it.
            chasingLeftTime = -1;
        }
    }

    public Vector2 GetMapInitPos()
    {
        return initPos;
    }

    protected override void Awake()
    {
        base.Awake();

        // The spawn position is captured once, before any movement; GetMapInitPos returns it.
        initPos = transform.position;
        SetFaceDir(faceDir);
        collision = GetComponent<CharacterCollision>();
        controller = GetComponent<MonsterController>();
    }


    [ContextMenu("Reset This Monster")]
    public virtual void ResetAll()
    {
        // Resets state but not position; initFaceDir is -1 here, so the x scale becomes -1
        // whatever faceDir the inspector set.
        animator.SetTrigger("Idle");
        EnableBodyParts(true);
        flags.Clear();
        hp = so.maxHp;
        collision.boxCollider.enabled = true;
        SetFaceDir(initFaceDir);
    }
    public override void SetDead(MonsterBodyPart.PartType partType, DamageType damageType, bool explodeFlag)
    {
        base.SetDead(partType, damageType, explodeFlag);

        // Stops the controller and disables the body collider so the dead monster no longer
        // collides.
        controller.ResetAll();

        collision.enableCharacterCollision = false;
        collision.boxCollider.enabled = false;

        // Boss fights are reported finished both here and in EnterExecute.
        if ((so.setting & MonsterSetting.IsBoss) != 0)
        {
            Events.onBossFightFinish?.Invoke(this);
        }
    }

    private void OnValidate()
    {
        // Runs when inspector values change, so the flip is visible in the editor.
        SetFaceDir(faceDir);
    }

    
    public virtual void SetFaceDir(int faceDir)
    {
        Vector3 scale = transform.localScale;
        // The x scale becomes faceDir itself, so 1 and -1 flip without resizing; z is forced to 1.
        transform.localScale = new Vector3(faceDir, scale.y, 1);

        this.faceDir = faceDir;
    }


    
    public float DstToPlayer()
    {
        // Horizontal distance only; vertical offset is ignored.
        return Mathf.Abs(Player.transform.position.x - transform.position.x);
    }

    
    public float DirToPlayer()
    {
        // 1 when the player is to the right and -1 to the left; Mathf.Sign returns 1 for 0, so an
        // equal x counts as right.
        return Mathf.Sign(Player.transform.position.x - transform.position.x);
    }

    
    public float DirFromPlayer()
    {
        return -DirToPlayer();
    }

    protected virtual void Update()
    {
        // A frozen player pauses both the tree and the chase timer.
        if (GameState.Has(GameState.Capabilities.FreezePlayer))
        {
            return;
        }
        tree.Process();
        HandleChasingTimer();
    }

    
    public void StartAttack(MonsterAttackSO so, bool resetVelocityWhenAttack)
    {
        flags.TurnOn(Flags.IsAttacking);
        audioLibrary.Play($"attack{so.attackIndex}");
        // Audio and animation keys derive from attackIndex, e.g. index 2 plays attack2 and
        // triggers Attack2.
        animator.SetTrigger($"Attack{so.attackIndex}");

        ResetChasingTimer();

        if (resetVelocityWhenAttack)
        {
            controller.ResetAll();
        }
    }

    public void FinishAttack()
    {
        flags.TurnOff(Flags.IsAttacking);
        flags.TurnOff(Flags.HasAttackedPlayer);
        flags.TurnOff(Flags.DamageChecking);
        // The cooldown is measured from the end of the attack, not its start.
        nextAttackTime = Time.time + so.attackCd;
    }
    
    public void OnInjuredFinish()
    {
        flags.TurnOff(Flags.Injured);
    }


    public virtual void EnterExecute()
    {
        // Snaps onto the player's position and faces the opposite way to the player.
        transform.position = Player.transform.position;
        flags.TurnOn(Flags.DoingExecute);
        animator.SetTrigger(MAKeys.Execute);

        audioLibrary.Play(MAKeys.Audio_Execute);

        controller.ResetAll();

        SetFaceDir(-Player.faceDir);

        // The event carries the monster position raised by GameCameraOld.defaultFocusHeight.
        Events.onPlayerEnterExecute?.Invoke(transform.position + Vector3.up * GameCameraOld.defaultFocusHeight);
        if ((so.setting & MonsterSetting.IsBoss) != 0)
        {
            Events.onBossFightFinish?.Invoke(this);
        }
    }

    public virtual void CheckAttackDamage(MonsterAttackSO so)
    {
        // Hits count only while DamageChecking is on, and FinishAttack turns it off.
        if (!flags.Has(Flags.DamageChecking))
        {
            return;
        }
        // attackHandlers is indexed by attackIndex, so the array order must match the attack
        // indices.
        foreach (var collider in attackHandlers[so.attackIndex].colliders)
        {
            CheckHitPlayer(so, collider);
        }
    }
    protected void CheckHitPlayer(MonsterAttackSO so, Collider2D collider)
    {
        if (Player.CanBeHitBy(collider) == true
            && flags.Has(Flags.HasAttackedPlayer) == false
            && Player.IsUndamageable() == false)
        {
            // HasAttackedPlayer limits each attack to one hit even when several colliders overlap
            // the player; FinishAttack clears it.
            Player.TakeDamage(DamageType.MonsterAttack, so.damage, out bool execute, this.so);
            flags.TurnOn(Flags.HasAttackedPlayer);

            if (execute)
            {
                // Execute also stops the chase timer from counting down.
                flags.TurnOn(Flags.Execute);
            }
        }
    }

    protected Leaf StaticAttackStrategy(MonsterAttackSO attackSO, bool resetVelocityWhenAttack = true)
    {
        // The condition is true only while the monster is neither dead nor injured and the player
        // is not dead.
        return new Leaf(new StaticAttackStrategy(Player, this, attackSO, () =>
        {
            // 返回true为可以攻击
            return !flags.Has(Flags.Dead) && !flags.Has(Flags.Injured) && !Player.actionFlag.Has(ActionFlag.Dead);
        }, resetVelocityWhenAttack));
    }

    protected Leaf PounceAttackStrategy(MonsterPounceAttackSO pounceAttackSO)
    {
        return new Leaf(new PounceAttackStrategy(Player, this, pounceAttackSO, () =>
        {
            // 返回true为可以攻击
            return !flags.Has(Flags.Dead) && !flags.Has(Flags.Injured) && !Player.actionFlag.Has(ActionFlag.Dead);
        }));
    }


    protected Leaf MoveToAndExecuteStrategy()
    {
        return new Leaf(new MoveToAndExecuteStrategy(Player, this));
    }
    protected Leaf CheckDeadStrategy()
    {
        // Passes while the monster is alive.
        return new Leaf(new Condition(() => { return !flags.Has(Flags.Dead); }));
    }

    protected Leaf FoundPlayerStrategy(bool onlyFaceDir = true)
    {
        return new Leaf(new ChasingStrategy(Player, this, so, onlyFaceDir));
    }
    protected Leaf MoveToAttackRangeStrategy(MonsterAttackSO attackSO)
    { 
        return new Leaf(new MoveToAttackRangeStrategy(Player, this, attackSO.attackRange));
    }
}
