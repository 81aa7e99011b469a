/*
 * Monster attack data with index, damage and range. attackType is Static unless a subclass
 * overrides it.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ZendaVia/Monster/Attack")]
public class MonsterAttackSO : ScriptableObject
{
	public int attackIndex;
	public float damage;
	public Vector2 attackRange;

    public virtual AttackType attackType => AttackType.Static;
}
