/*
 * Throwable item asset with damage and radius.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "RRR Assets/Throwing")]
public class ThrowingSO : ItemSO
{
    [Space(10f)]
	public float damage;
	public float radius;
}
