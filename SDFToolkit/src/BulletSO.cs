/*
 * Item asset describing a bullet type and its clip and gun capacity limits.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "RRR Assets/Bullet")]
public class BulletSO : ItemSO
{
	public BulletType bulletType;
	public int maxCountInClip;
	public int maxCountInGun;
}
