/*
 * Moves the 2D player each frame: Update buffers input, turns it into a horizontal acceleration,
 * faces the cursor, lets jump, roll and scripted auto-move overwrite velocity, then
 * HandlePerFrameMove integrates and moves through CharacterCollision. velocity, acc, input and the
 * buffer counters are shared by these steps, so the call order in Update decides which step wins.
 * Landing after a drop costs health scaled by its height.
 */
using UnityEngine;
using System;
using Spine.Unity;

public class PlayerController : MonoBehaviour {
	public PlayerSettingSO setting;
	private LayerMask? terrainMask;
	[SerializeField] private PlayerUI ui;
	[SerializeField] private Player player;
    [SerializeField] private AudioLibrary audio;
	[SerializeField] private CharacterCollision collision;
	[SerializeField] private BoxCollider2D boxCollider;
	[SerializeField] private Animator combatAnimator;
	[SerializeField] private Animator homeAnimator;
	[SerializeField] private SkeletonMecanim combatSM;
	[SerializeField] private SkeletonMecanim homeSM;
	/// <summary>
	/// Expected to be +1 or -1; it is written straight into the skeleton's ScaleX to mirror the
	/// sprite.
	/// </summary>
	public int faceDir;
	private Player.AutoMoveInfo autoMoveInfo;
	public Vector2 velocity;
	/// <summary>
	/// Set each frame by HandleMoveInput: x is the acceleration that reproduces one MoveTowards
	/// step, y is gravity.
	/// </summary>
	public Vector2 acc;
	public PlatformController standingPlatform;
	private Vector2 input;
	private Vector2 prevInput;
	public MoveConfig moveConfig;
	/// <summary>
	/// A positive value means a buffered press or remaining coyote time; these may go below zero,
	/// and only &gt; 0 is tested.
	/// </summary>
	private int jumpBufferFrameLeft;
	private int jumpCoyoteTimeFrameLeft;
	private int rollBufferFrameLeft;
	private float rollPercent;
	private float rollDir;
	private Vector2 prevPos;
	/// <summary>
	/// Y of the last grounded position, captured on the frame contact below is lost.
	/// </summary>
	private float awayBelow;
	/// <summary>
	/// Terrain colliders under the feet at takeoff and landing; landing back on the same one deals
	/// no fall damage.
	/// </summary>
	private Collider2D currUnderTerrain = default;
	private Collider2D prevUnderTerrain = default;
	public void CalcMoveConfig(){
		moveConfig = setting.CalcMoveConfig();
	}
	private void Start(){
		CalcMoveConfig();
	}
	private void OnEnable(){
		Events.onGameStateChanged += OnGameStateChanged;
	}
	private void OnDisable() {
		Events.onGameStateChanged -= OnGameStateChanged;
	}
	private void OnGameStateChanged(){
		if(!GameState.previous.Has(GameState.Capabilities.AllowsPlayerInput)){
			if(GameState.current.Has(GameState.Capabilities.AllowsPlayerInput)){
				input = Vector2.zero;
			}
		}
	}
	public void RecieveInput(){ // 여기서는 인풋을 받기만 함, 1프레임 마다 인풋 변동상황에 Event 보냄, 그 밖에 처리는 update에서 함
		if(
			player.actionFlag.Has(ActionFlag.Hide) || 
			player.actionFlag.Has(ActionFlag.Dead) || 
			player.actionFlag.Has(ActionFlag.IsDying) || 
			player.actionFlag.Has(ActionFlag.InInteractiveAnimation) || 
			player.actionFlag.Has(ActionFlag.AutoMove) || 
			!GameState.Has(GameState.Capabilities.AllowsPlayerInput)
		) return;
		input = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
		if(Input.GetButtonDown("Jump")){
			// A jump press stays usable for jumpBufferFrameCount frames: set here, read by
			// HandleJump this same frame, counted down in HandlePerFrameMove.
			jumpBufferFrameLeft = moveConfig.jumpBufferFrameCount;
		}
		if(Input.GetKeyDown(KeyCode.LeftShift)){
			rollBufferFrameLeft = moveConfig.rollBufferFrameCount;
		}
	}
	bool wasGrounded = true;
	public bool IsGrounded(){
		return collision.collisionInfo.below;
	}
	public void ClearFallDamage(){
		// Marks the player grounded and forgets the takeoff collider, so a fall under way is
		// measured again from the next takeoff instead of the old one.
		wasGrounded = collision.collisionInfo.below = true;
		prevUnderTerrain = null;
	}
	private void HandleFallDamage(){			
		// Nothing is recorded on a frame where the game state changed; the caller still updates
		// wasGrounded.
		if(GameState.ChangedThisFrame()){
			return;
		}
		if(wasGrounded && collision.collisionInfo.below){
			return;
		}
		if(wasGrounded && !collision.collisionInfo.below){
			awayBelow = prevPos.y;
			prevUnderTerrain = Physics2D.OverlapCircle(prevPos, 0.1f, TerrainMask);
		}
		currUnderTerrain = Physics2D.OverlapCircle(transform.position, 0.1f, TerrainMask);
		if(!wasGrounded && collision.collisionInfo.below){
			if(currUnderTerrain == prevUnderTerrain && prevUnderTerrain != null){
				prevUnderTerrain = null;
				print("Same");
				return;
			}

			// With minMaxFallHeight (3, 10), a 6.5 drop gives InverseLerp 0.5, half of MaxHp; a
			// drop of 3 or less, or landing higher, clamps to 0 and deals nothing.
			float gap = awayBelow - transform.position.y;
			print($"Gap : {gap}");
			float damage = Mathf.InverseLerp(moveConfig.minMaxFallHeight.x, moveConfig.minMaxFallHeight.y, gap) * player.MaxHp;
			print($"Gap damage : {damage}");
			if(damage > 0){
				player.TakeDamage(DamageType.Fall, damage, out bool _, null);
			}
			prevUnderTerrain = null;
		}
	}
	/// <summary>
	/// HandleJump zeroes the acc.y set by HandleMoveInput, HandleRoll and HandleAutoMove then
	/// overwrite velocity.x, and HandlePerFrameMove integrates what is left and decrements the
	/// buffers.
	/// </summary>
	private void Update(){
		if(GameState.Has(GameState.Capabilities.FreezePlayer)){
			return;
		}
		RecieveInput();
		HandleMoveInput(input);
		CheckFlip();
		HandleJump();
		HandleRoll();
		HandleAutoMove();
		HandlePerFrameMove();
		UpdateAnimation();
	}
	private void UpdateAnimation(){
		if(player.playerType == Player.PlayerType.Combat){
			combatAnimator.SetFloat(PAKeys.ANIM_SPEED, Mathf.Abs(velocity.x));
			combatAnimator.SetFloat(PAKeys.anVelocityY, velocity.y);
			combatAnimator.SetBool(PAKeys.ANIM_IS_GROUNDED, collision.collisionInfo.below);
			combatAnimator.SetBool(PAKeys.ANIM_IS_BACKING, player.actionFlag.Has(ActionFlag.IsBacking));
		}
		else if(player.playerType == Player.PlayerType.Home){
			homeAnimator.SetFloat(PAKeys.ANIM_SPEED, Mathf.Abs(velocity.x));
			homeAnimator.SetBool(PAKeys.ANIM_IS_BACKING, player.actionFlag.Has(ActionFlag.IsBacking));
		}
	}
	private void ApplyGravity(){
		velocity.y += Time.deltaTime * moveConfig.gravity;
	}
	private void HandlePerFrameMove(){
		if(player.IsHitCover()){
			velocity.x = 0;
		}
		velocity += acc * Time.deltaTime;
		// 4 : actually do the movement and handle collsiions later
		Vector2 moveAmount = velocity * Time.deltaTime + 0.5f * acc * Time.deltaTime * Time.deltaTime;
		prevPos = transform.position;
		collision.Move(moveAmount, false, true);
		if(Mathf.Abs(velocity.x) > .5f || Mathf.Abs(velocity.y) > .5f){
			Events.onPlayerMoving?.Invoke();
		}
		// 5 : apply ceil/grounded collision things regarding y velocity
		if(collision.collisionInfo.below || collision.collisionInfo.above){
			// Ground or ceiling contact stops vertical speed; gravity in acc.y builds it again
			// next frame.
			velocity.y = 0;
		}
		if(collision.collisionInfo.below){
			player.actionFlag.TurnOff(ActionFlag.Jumping);
			// Grounded frames refill coyote time, so a jump stays possible for
			// jumpCoyoteTimeFrameCount frames after leaving an edge.
			jumpCoyoteTimeFrameLeft = moveConfig.jumpCoyoteTimeFrameCount;
		}
		else{
			jumpCoyoteTimeFrameLeft--;
		}
		jumpBufferFrameLeft--;
		// rollBufferFrameLeft also counts down in HandleRoll, so while positive it falls by two
		// per frame: set to 6, it is checked at 6, 4 and 2.
		rollBufferFrameLeft--;
		if(prevInput != input){
			Events.onPlayerMoveInput?.Invoke(input);
		}
		prevInput = input;
		// Cleared so a frame where RecieveInput returns early moves with zero input.
		input = Vector2.zero;
		HandleFallDamage();
		wasGrounded = collision.collisionInfo.below;
	}
	public void FlipTo(int dir){
		if(faceDir == dir){
			return;
		}
		faceDir = dir;
		if(player.playerType == Player.PlayerType.Combat){
			combatSM.Skeleton.ScaleX = faceDir;
		}
		else{
			homeSM.Skeleton.ScaleX = faceDir;
		}
	}
	public void CheckFlip(){
		if(!GameState.Has(GameState.Capabilities.AllowsPlayerInput) || GameState.ChangedThisFrame()){
			return;
		}
		if(player.actionFlag.Has(ActionFlag.Dead) || player.actionFlag.Has(ActionFlag.IsDying) || player.actionFlag.Has(ActionFlag.Hide) || player.actionFlag.Has(ActionFlag.InInteractiveAnimation) || player.actionFlag.Has(ActionFlag.AutoMove)) return;
		if(player.actionFlag.Has(ActionFlag.Roll)){
			return;
		}
		// Faces the cursor's side; Mathf.Sign gives 1 for 0, so a cursor straight above faces
		// right. Negating assumes faceDir is already ±1.
		if(Mathf.Sign((Helper.WorldMousePos() - transform.position).x) != faceDir){
			faceDir = -faceDir;
			if(player.playerType == Player.PlayerType.Combat){
				combatSM.Skeleton.ScaleX = faceDir;
			}
			else{
				homeSM.Skeleton.ScaleX = faceDir;
			}
		}
	}
	/// <summary>
	/// Faces the target and clears acc and the jump, roll and coyote counters; HandleMoveInput
	/// skips auto-move frames, so acc stays zero and HandleAutoMove adds gravity itself. The
	/// AutoMove flag is not set here.
	/// </summary>
	public void StartAutoMove(Player.AutoMoveInfo autoMoveInfo){
		this.autoMoveInfo = autoMoveInfo;
		Vector2 toPos = autoMoveInfo.position;
		FlipTo((int)Mathf.Sign(toPos.x - transform.position.x));
		acc = Vector2.zero;
		jumpCoyoteTimeFrameLeft = 0;
		jumpBufferFrameLeft = 0;
		rollBufferFrameLeft = 0;
	}
	/// <summary>
	/// Stopping margin over accelerationTimeGrounded: u t + ½ a t². The braking distance u t - ½ a t²
	/// is 0 at the defaults (u 3, t 0.02, a 300), so the margin, 0.12 there, is what lets the check
	/// fire before a frame's step carries the player past the target; it stops up to that far short.
	/// </summary>
	float DecDst(){
		float u = Mathf.Abs(velocity.x);
		float t = setting.accelerationTimeGrounded;
		float a = Mathf.Abs(moveConfig.groundDec);
		return u * t + 0.5f * a * t * t;
	}

	private void HandleAutoMove(){
		// Accelerates toward run speed until within DecDst of the target, then brakes with
		// groundDec; MoveTowards lands on exactly 0, which ends the move, enters
		// InInteractiveAnimation and applies faceDirAfterArrive.
		if(player.actionFlag.Has(ActionFlag.AutoMove) && !player.actionFlag.Has(ActionFlag.Roll)){
			if(!player.actionFlag.Has(ActionFlag.AutoMoveArrive)){
				float dir = Mathf.Sign(autoMoveInfo.position.x - transform.position.x);
				float speed = (player.playerType == Player.PlayerType.Combat) ? moveConfig.combatRunSpeed : moveConfig.homeRunSpeed;
				float targetVelocityX = dir * speed;
				float dst = Mathf.Abs(autoMoveInfo.position.x - transform.position.x);
				velocity.x = Mathf.MoveTowards(velocity.x, targetVelocityX, moveConfig.groundAcc * Time.deltaTime);
				float decDst = DecDst();
				if(dst <= decDst){
					player.actionFlag.TurnOn(ActionFlag.AutoMoveArrive);
				}
			}
			velocity.y += Time.deltaTime * moveConfig.gravity;
			if(player.actionFlag.Has(ActionFlag.AutoMoveArrive)){
				velocity.x = Mathf.MoveTowards(velocity.x, 0f, moveConfig.groundDec * Time.deltaTime);
				if(Mathf.Abs(velocity.x) == 0f){
					player.actionFlag.TurnOff(ActionFlag.AutoMove);
					player.actionFlag.TurnOff(ActionFlag.AutoMoveArrive);
					player.actionFlag.TurnOn(ActionFlag.InInteractiveAnimation);
					FlipTo(autoMoveInfo.faceDirAfterArrive);
					player.OnAutoMoveFinished();
				}
			}
		}
	}
	private void HandleMoveInput(Vector2 input){
		if(player.actionFlag.Has(ActionFlag.Roll)){
			return;
		}
		if(player.actionFlag.Has(ActionFlag.AutoMove)){
			return;
		}
		// Mathf.Sign(0) is 1, so standing still while facing left with any input pressed also
		// counts as backing.
		if(Mathf.Sign(velocity.x) != faceDir && input.x != 0){
			player.actionFlag.TurnOn(ActionFlag.IsBacking);
		}
		else{
			player.actionFlag.TurnOff(ActionFlag.IsBacking);
		}
		
		// Walk speed while backing (or aiming in combat), run speed otherwise; forced to 0 when
		// the game state refuses input.
		float GetDesiredVelocityX(){
			float desiredVelocityX = 0f;
			if(player.playerType == Player.PlayerType.Combat){
				if(player.actionFlag.Has(ActionFlag.IsBacking) || player.actionFlag.Has(ActionFlag.Aim)){
					desiredVelocityX = moveConfig.combatWalkSpeed * input.x;
				}
				else{
					desiredVelocityX = moveConfig.combatRunSpeed * input.x;
				}
			}
			else if(player.playerType == Player.PlayerType.Home){
				if(player.actionFlag.Has(ActionFlag.IsBacking)){
					desiredVelocityX = moveConfig.homeWalkSpeed * input.x;
				}
				else{
					desiredVelocityX = moveConfig.homeRunSpeed * input.x;
				}
			}

			if(!GameState.Has(GameState.Capabilities.AllowsPlayerInput)){
				desiredVelocityX = 0f;
			}
			return desiredVelocityX;
		}
		float desiredVelocityX = GetDesiredVelocityX();
		float acceleration = 0f;
		if(collision.collisionInfo.below){
			// These config values are rates in units per second squared.
			acceleration = (desiredVelocityX == 0) ? moveConfig.groundDec : moveConfig.groundAcc;
		}
		else{
			acceleration = (desiredVelocityX == 0) ? moveConfig.airDec : moveConfig.airAcc;
		}
		float v = Mathf.MoveTowards(velocity.x, desiredVelocityX, acceleration * Time.deltaTime);
		// Turns the MoveTowards step back into an acceleration: from 0 toward 5 with groundAcc 50
		// and dt 0.02 the step is 1, so acc.x is 50.
		acc = new Vector2((v - velocity.x)/Time.deltaTime, moveConfig.gravity);
	}
	private void HandleJump(){
		if(player.actionFlag.Has(ActionFlag.AutoMove) || player.actionFlag.Has(ActionFlag.InInteractiveAnimation)){
			return;
		}
		bool CanJump(){
			if(velocity.y > 0){
				return false;
			}
			if(player.actionFlag.Has(ActionFlag.Roll) || player.actionFlag.Has(ActionFlag.Jumping)){
				return false;
			}
			if(player.playerType != Player.PlayerType.Combat){
				return false;
			}
			if(collision.collisionInfo.below || jumpCoyoteTimeFrameLeft > 0){
				return true;
			}
			return false;
		}
		if(jumpBufferFrameLeft > 0 && CanJump()){
			velocity.y = moveConfig.jumpVelocity;
			// acc.y is zeroed so this frame's integration does not take gravity off the takeoff
			// speed.
			acc.y = 0;
			player.actionFlag.TurnOn(ActionFlag.Jumping);
			audio.Play("jumpUp");
			if(standingPlatform != null){
				// A platform moving down cuts the jump to 20% of jumpVelocity; one moving up or
				// still adds its vertical speed. A platform no longer underfoot is forgotten.
				if(collision.IsStandingOn(standingPlatform)){
					if(standingPlatform.velocity.y < 0){
						velocity.y = moveConfig.jumpVelocity * 0.2f;
					}
					else{
						velocity.y += standingPlatform.velocity.y;
					}
				}
				else{
					standingPlatform = null;
				}
			}
			jumpBufferFrameLeft = 0;	
		}
	}
	private void HandleRoll(){
		// Character collision is off at the start of the roll. Rolling against the facing flips
		// only the sprite, not faceDir; the sprite is restored when the roll ends.
		void StartRoll(){
			collision.enableCharacterCollision = false;
			player.RollStart();
			combatAnimator.SetTrigger(PAKeys.ANIM_ROLLING);
			rollBufferFrameLeft = 0;
			if(input.x != 0 && input.x != faceDir){
				rollDir = input.x;
				combatSM.Skeleton.ScaleX = input.x;
			}
			else{
				rollDir = faceDir;
			}
			HalfCollider();
			player.CostEnergy(moveConfig.rollCost);
		}
		bool CanRoll(){
			if(player.Energy <= 0){
				return false;
			}
			if(player.playerType != Player.PlayerType.Combat){
				return false;
			}
			if(player.actionFlag.Has(ActionFlag.Roll) || player.actionFlag.Has(ActionFlag.Combat)){
				return false;
			}
			if(!collision.collisionInfo.below){
				return false;
			}
			if(player.actionFlag.Has(ActionFlag.IsDying) || player.actionFlag.Has(ActionFlag.Dead)){
				return false;
			}
			if(player.IsHitCover()){
				return false;
			}
			return true;
		}
		// Height 0.9 with offset 0.45 keeps the bottom edge at offset minus half the size, 0, as
		// do the 1.8 and 0.9 of ResetColliderFromRoll.
		void HalfCollider(){
			Vector2 size = boxCollider.size;
			Vector2 offset = boxCollider.offset;
			size.y = 0.9f;
			boxCollider.size = size;
			offset.y = 0.45f;
			boxCollider.offset = offset;
		}
		if(rollBufferFrameLeft > 0 && CanRoll()){
			StartRoll();
		}
		if(player.actionFlag.Has(ActionFlag.Roll)){
			// Velocity is the step between eased positions over one frame, so the steps add up to
			// rollDistance across rollDuration; collision returns after 12% of the roll.
			float pos = Easing.CubicEasingOut(rollPercent) * moveConfig.rollDistance;
			rollPercent += Time.deltaTime / moveConfig.rollDuration;
			rollPercent = Mathf.Clamp01(rollPercent);
			float nPos = Easing.CubicEasingOut(rollPercent) * moveConfig.rollDistance;
			float v = (nPos - pos)/Time.deltaTime;
			v *= rollDir;
			velocity.x = v;
			if(!collision.enableCharacterCollision && rollPercent > 0.12f){
				collision.enableCharacterCollision = true;
			}		
			// Clamp01 makes 1 reachable exactly. A buffered press chains another roll, checking
			// only energy; otherwise the roll ends and the full collider is restored.
			if(rollPercent == 1){
				rollPercent = 0;
				if(rollDir != faceDir){
					combatSM.Skeleton.ScaleX = faceDir;
				}
				if(rollBufferFrameLeft > 0 && player.Energy > 0){
					StartRoll();
				}
				else{
					player.RollFinish();
					ResetColliderFromRoll();
				}
			}
		}		
		if(rollBufferFrameLeft > 0){
			rollBufferFrameLeft --;
		}
	}
	private void ResetColliderFromRoll(){
		Vector2 size = boxCollider.size;
		Vector2 offset = boxCollider.offset;
		size.y = 1.8f;
		boxCollider.size = size;
		offset.y = 0.9f;
		boxCollider.offset = offset;
	}
	LayerMask TerrainMask{
		get{
			if(!this.terrainMask.HasValue){
				this.terrainMask = LayerMask.GetMask("Terrain");
			}
			return this.terrainMask.Value;
		}
	}
	/// <summary>
	/// Built from setting in Start; call CalcMoveConfig again after the setting changes.
	/// minMaxFallHeight.x is the drop where damage starts, y the drop that costs full MaxHp.
	/// </summary>
	[Serializable]
	public struct MoveConfig{
		public float gravity;
		public float jumpVelocity;
		public float combatRunSpeed;
		public float combatWalkSpeed;
		public float homeRunSpeed;
		public float homeWalkSpeed;
		public float groundAcc;
		public float groundDec;
		public float airAcc;
		public float airDec;
		public int jumpBufferFrameCount;
		public int jumpBufferFrameLeft;
		public int jumpCoyoteTimeFrameCount;
		public int rollBufferFrameCount;
		public float rollCost;
		public float rollDuration;
		public float rollDistance;
		public Vector2 minMaxFallHeight;
	}
	public int FaceDir => faceDir;
}
