/*
 * MonsterBaseOld is an abstract entity base that requires a GUID component and declares damage and
 * death hooks. MonsterBodyPart forwards hits to the MonsterBase it was given in Setup, scaled by
 * its own damagePercent.
 */
using Eflatun.SceneReference;
using Spine.Unity;
using UnityEngine;

[RequireComponent(typeof(GUID))]
public abstract class MonsterBaseOld : Entity
{
    protected const float gravity = -18f;

    protected GUID guid;
    protected SkeletonMecanim skeletonMecanim;
    protected CharacterCollision collision;
    protected BoxCollider2D moveCollider;

    public MonsterSO monsterSO;
    public int faceDir;

    protected float hp;
    protected float acc;

    [SerializeField] protected MonsterBodyPart[] bodyParts;

    public abstract void TakingDamageFromPart(MonsterBodyPart.PartType partType, DamageType type, float damage, float slowDownPercent);

    public abstract void SetDead(MonsterBodyPart.PartType partType);

    public float GetHpPercent()
    {
        // Clamped to 0..1: hp 150 against maxHp 100 gives 1, and negative hp gives 0.
        return Mathf.Clamp01(hp / monsterSO.maxHp);
    }
}



public class MonsterBodyPart : MonoBehaviour, IDamageable
{
    public float damagePercent = 1;

    [HideInInspector] public MonsterBase monster;
    public PartType partType;

    public void Setup(MonsterBase monster)
    {
        this.monster = monster;
    }

    public void TakeDamage(DamageType type, float damage, float slowDownPercent = 0, bool explodeFlag = false)
    {
        // Setup must run first, or monster is null here. Example: damage 20 with damagePercent 1.5
        // reaches the monster as 30.
        monster.TakeDamageFromPart(partType, type, damage * damagePercent, slowDownPercent, explodeFlag);
    }

    public void SetEnable(bool enable)
    {
        gameObject.SetActive(enable);
    }

    public Entity GetEntity()
    {
        return monster;
    }    

    public enum PartType
    {
        Body,
        Head,
    }
}
