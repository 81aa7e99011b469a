/*
 * Medicine item asset with its kind, HP restored and maximum count.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "RRR Assets/Medicine")]
public class MedicineSO : ItemSO
{
	public MedicineType medicineType;
	public float addHP;
	public int maxCount;
}
