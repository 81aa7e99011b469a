/*
 * Recoil tuning asset with per-shot recovery time and upward angle.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "RRR Assets/Recoil Config")]
public class RecoilConfigSO : ScriptableObject
{
	//每一次射击后坐力回复了的高度（进度？）
	public float perShotRecoveryTime = .1f;
	public float perShotHeight = 2f; // 枪械单次射击上扬角
}
