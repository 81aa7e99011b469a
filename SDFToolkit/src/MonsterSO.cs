/*
 * Monster stats asset.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ZendaVia/Monster/Monster")]
public class MonsterSO : ScriptableObject
{
	public float maxHp;
	public float viewDst;
	public float hearDst;
	public float moveSpeed;
	public float minDst;
    public MonsterSetting setting;
    [Range(0.001f, 0.5f)] public float accTime;

	public Sprite killCard;

	public float attackCd;
	public float chasingTime = 10f;

	/// <summary>
	/// Acceleration that reaches moveSpeed in accTime, so speed 3 over 0.1 s gives 30. The range
	/// keeps accTime above zero.
	/// </summary>
	public float GetAcc()
	{
		return moveSpeed / accTime;
	}

	/// <summary>
	/// Tests only the CanExplode bit of the flags.
	/// </summary>
	public bool CanExplode()
	{
		return (setting & MonsterSetting.CanExplode) != 0;
	}
}
