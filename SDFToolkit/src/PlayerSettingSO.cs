/*
 * Designer tuning for player movement, jumping and rolling. CalcMoveConfig turns it into a
 * PlayerController.MoveConfig, deriving the physics values from heights, times and speeds.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "RRR Assets/Player Setting")]
public partial class PlayerSettingSO : ScriptableObject
{
	[Header("移动")]
	public float combatRunSpeed = 3f;
	public float combatWalkSpeed = 2f;
	public float homeRunSpeed = 1.5f;
	public float homeWalkSpeed = 1f;
	public float accelerationTimeGrounded = .02f;
	public float decelerationTimeGrounded = .01f;
	public float accelerationTimeAir = .02f;
	public float decelerationTimeAir = .01f;

	[Header("跳跃")]
	public float maxJumpHeight = .5f;
	public float jumpTime = .1f;
	public int jumpBufferFrameCount = 10;
	public int jumpCoyoteTimeFrameCount = 3;

	[Header("翻滚")]
	public float rollDistance = 2f;
	public float rollDuration = .3f;
	public float maxRollTimeWhenFullEnergy = 3f;
	public int rollBufferFrameCount = 10;

	[Header("数值")]
	public int maxCloseCombatTime;

	[Space(10f)]
	public Vector2 minMaxFallHeight;

	/// <summary>
	/// Gravity comes from height = ½·g·t², so maxJumpHeight 0.5 and jumpTime 0.1 give −100, and the
	/// jump velocity |g|·t gives 10. rollCost is 1/maxRollTimeWhenFullEnergy, which is 1/3 by
	/// default.
	/// </summary>
	public PlayerController.MoveConfig CalcMoveConfig()
	{
		PlayerController.MoveConfig rst = default;

		// 计算重力
		rst.gravity = -maxJumpHeight * 2 / (jumpTime * jumpTime);
		// 计算初速
		rst.jumpVelocity = Mathf.Abs(rst.gravity) * jumpTime;

		// 移动速度
		rst.combatRunSpeed = combatRunSpeed;
		rst.combatWalkSpeed = combatWalkSpeed;
		rst.homeRunSpeed = homeRunSpeed;
		rst.homeWalkSpeed = homeWalkSpeed;

		// 加速度
		rst.groundAcc = combatRunSpeed / accelerationTimeGrounded;
		// Every rate uses combatRunSpeed, home speeds included. Ground acceleration is 3/0.02 =
		// 150 and deceleration is 3/0.01 = 300, so stopping is faster than starting.
		rst.groundDec = combatRunSpeed / decelerationTimeGrounded;
		// 空速等于陆速的话可能会导致跳出的时候不自然
		rst.airAcc = combatRunSpeed / accelerationTimeAir;
		rst.airDec = combatRunSpeed / decelerationTimeAir;

		// 提前输入缓冲的帧数
		rst.jumpBufferFrameCount = jumpBufferFrameCount;
		//走下平台后不跳跃的帧数
		rst.jumpCoyoteTimeFrameCount = jumpCoyoteTimeFrameCount;
		//提前翻滚输入的帧数
		rst.rollBufferFrameCount = rollBufferFrameCount;
		
		// 翻滚消耗
		rst.rollCost = 1f / maxRollTimeWhenFullEnergy;
		
		// 翻滚时间
		rst.rollDuration = rollDuration;
		
		// 翻滚距离
		rst.rollDistance = rollDistance;

		rst.minMaxFallHeight = minMaxFallHeight;

		return rst;
	}
}
