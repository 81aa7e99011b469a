/// <summary>
/// Exposes an object's Entity and receives typed damage, with optional slowdown and explosion.
/// </summary>
public interface IDamageable
{
    Entity GetEntity();
    void TakeDamage(DamageType type, float damage, float slowDownPercent = 0,bool explodeFlag=false);
}
public enum DamageType
{
    Gun,
    Fall,
    PlayerCombat,
    MonsterAttack,
    Trap
}
