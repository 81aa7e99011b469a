/*
 * Smoothly follows the player with an orthographic camera. Each LateUpdate it finds the
 * highest-order CameraArea under the player, then picks a target position and zoom from that area,
 * from aiming, and from holding Q. Update reads the Q key first, so the zoom flag is current when
 * LateUpdate computes and eases toward the target. LockOn and LockOnTemporary fix the target from
 * outside, and targets are recomputed only in the Idle state, until Unlock restores it.
 * ApplyTarget and UpdateToTargetPosImmdiately jump straight to the target without easing.
 */
using UnityEngine;

using static UnityEngine.Mathf;

public class GameCameraOld : MonoBehaviour
{
	/// <summary>
	/// Bit values let CameraStateExtension combine states, but this class only ever assigns single
	/// values.
	/// </summary>
	[System.Flags]
	public enum State
	{
		None = 0,
		Idle = 1 << 0,
		LockingOn = 1 << 1,
		LockingTemporary = 1 << 2
	}
	public struct ZoomOnInfo
	{
		public Vector3 position;
		public float size;
	}

	private Vector2 playerInput;
	private State prevState;
	public State state;
	public Camera cam;
	[SerializeField] private Player player;
	[SerializeField] private AudioListener listener;
	[SerializeField] private LayerMask cameraAreaLayer;
	[SerializeField] private float smoothTime = 0.1f;
	[SerializeField] private float playerFaceDirOffset = 0.3f;
	[SerializeField, Range(0f, 1f)] private float aimPercent = 0.5f;
	[SerializeField] private Vector2 aimOffsetXY = new Vector2(0.5f, 3f);
	/// <summary>
	/// Zoom used when not aiming and no camera area applies.
	/// </summary>
	[SerializeField] private float defaultSize = defaultZoomSize;
	[SerializeField] private float aimSize = 3.6f;
	private CameraArea cameraArea;
	public const float defaultZoomSize = 2.4f;
	public const float defaultFocusHeight = 1.5f;

	private Vector3 targetPos;
	private float targetZoomSize;

	private Vector3 velocity;
	private float zoomVelocity;
	private bool isZooming;

	private void OnEnable()
	{
		// Registers this camera with Engine. The input subscription is removed again in OnDisable.
		Engine.gameCamera = this;
		Events.onPlayerMoveInput += OnPlayerMoveInput;
	}

	private void OnDisable()
	{
		Events.onPlayerMoveInput -= OnPlayerMoveInput;
	}

	private void OnPlayerMoveInput(Vector2 newInput) => playerInput = newInput;

	private void Start()
	{
		ApplyTarget();
	}

	private void HandleInput()
	{
		void ZoomIn()
		{
			isZooming = true;
			GameAudio.Instance.Play("zoomIn");
		}

		void ZoomOut()
		{
			isZooming = false;
			GameAudio.Instance.Play("zoomOut");
		}
		// Holding Q zooms. Key down sets isZooming and key up clears it, each with its own sound.
		if (Input.GetKeyDown(KeyCode.Q))
		{
			ZoomIn();
		}

		if (Input.GetKeyUp(KeyCode.Q))
		{
			ZoomOut();
		}
	}

	private void Update()
	{
		HandleInput();
	}

	private void LateUpdate()
	{
		FindCameraArea();
		CalcTargetAndSize();
		UpdatePosAndSize();
	}

	/// <summary>
	/// Position eases with SmoothDamp, while size moves linearly at 1/smoothTime per second. With
	/// smoothTime 0.1 that is 10 units per second, so going from 2.4 to 3.6 takes about 0.12 s.
	/// </summary>
	private void UpdatePosAndSize()
	{
		//目標位置
		transform.position = Vector3.SmoothDamp(
			transform.position,
			targetPos,
			ref velocity,
			smoothTime);
		//目標size
		cam.orthographicSize = MoveTowards(
			cam.orthographicSize,
			targetZoomSize,
			Time.deltaTime / smoothTime);
	}

	public void LockOnTemporary(Vector3 pos, float zoomSize = 2f)
	{
		state = State.LockingTemporary;
		targetPos = pos;
		targetZoomSize = zoomSize;
	}

	/// <summary>
	/// A zoomSize of -1 keeps the current target zoom. The immediate path goes through ApplyTarget,
	/// whose recalculation does nothing outside Idle, so the locked position stands.
	/// </summary>
	public void LockOn(Vector3 pos, float zoomSize = -1f, bool immdiately = false)
	{
		state = State.LockingOn;
		targetPos = pos;
		if (zoomSize != -1f)
		{
			targetZoomSize = zoomSize;
		}

		if (immdiately)
		{
			ApplyTarget();
		}
	}

	public void ApplyTarget()
	{
		print($"game camera apply target");
		FindCameraArea();
		CalcTargetAndSize();
		transform.position = targetPos;
		cam.orthographicSize = targetZoomSize;
	}

	/// <summary>
	/// Probes a 0.1-radius circle half a unit above the player's pivot on the camera-area layer. It
	/// keeps the hit with the highest order, and on a tie the first one found wins.
	/// </summary>
	private void FindCameraArea()
	{
		// With no player assigned, no area is used.
		if (player == default)
		{
			cameraArea = null;
			return;
		}
		var colls = Physics2D.OverlapCircleAll(
			player.transform.position + Vector3.up * 0.5f,
			0.1f,
			cameraAreaLayer);
		CameraArea rst = null;
		if (colls.Length != 0)
		{
			foreach (var coll in colls)
			{
				var c = coll.GetComponent<CameraArea>();
				if (rst == null)
				{
					rst = c;
					continue;
				}
				if (c.order > rst.order)
				{
					rst = c;
					continue;
				}
			}
		}
		cameraArea = rst;
	}

	private void CalcTargetAndSize()
	{
		// Keeps the view's horizontal half-width inside the area collider, using the current size
		// rather than the target size. Aspect 16/9 at size 2.4 gives rangeX ≈ 4.27, so x stays
		// between min.x+4.27 and max.x−4.27. Only x is clamped.
		void ClampBound()
		{
			if (cameraArea.hasBound)
			{
				var coll = cameraArea.coll;
				var rangeX = cam.aspect * cam.orthographicSize;
				var xMin = coll.bounds.min.x + rangeX;
				var xMax = coll.bounds.max.x - rangeX;

				targetPos.x = Mathf.Clamp(targetPos.x, xMin, xMax);
			}
		}

		void CalcTargetAndSizeInLand()
		{
			bool isAiming = player.IsAiming();
			var forwardPos = CalcPlayerForwardPos();
			var mousePos = GetClampMousePos();

			// With no area, the target is the forward point, moved aimPercent of the way toward
			// the clamped mouse while aiming.
			if (cameraArea == default)
			{
				targetPos = player.IsAiming() ?
					Vector2.Lerp(forwardPos, mousePos, aimPercent) :
					forwardPos;
				targetZoomSize = isAiming ? aimSize : defaultSize;
			}
			else
			{
				switch (cameraArea.type)
				{
					// Static areas fix the position, so aiming changes only the zoom.
					case CameraArea.AreaType.Static:
						targetPos = cameraArea.GetStaticTargetPos();
						targetZoomSize = cameraArea.zoomSize;

						if (isAiming)
						{
							targetZoomSize = aimSize;
						}
						break;
					case CameraArea.AreaType.FocusOnPlayer:
						// Follows the player's forward x at a fixed height above the area's
						// transform.
						targetPos = new Vector2(CalcPlayerForwardPos().x, cameraArea.height + cameraArea.transform.position.y);
						targetZoomSize = cameraArea.zoomSize;

						if (isAiming)
						{
							targetPos = Vector2.Lerp(forwardPos, mousePos, aimPercent);
							targetZoomSize = aimSize;
						}

						ClampBound();
						break;
					case CameraArea.AreaType.Dynamic:
						targetPos = forwardPos;
						targetZoomSize = cameraArea.zoomSize;

						if (isAiming)
						{
							targetPos = Vector2.Lerp(forwardPos, mousePos, aimPercent);
							targetZoomSize = aimSize;
						}

						ClampBound();
						break;
				}
			}

			// Holding Q overrides every other zoom with 1.8.
			if (isZooming)
			{
				targetZoomSize = 1.8f;
			}
		}

		if (state == State.Idle)
		{
			CalcTargetAndSizeInLand();
		}
	}

	/// <summary>
	/// Limits the mouse point to a box around the player's focus. With the defaults that is ±0.5 in
	/// x around the player and ±3 in y around a point 1.5 above them.
	/// </summary>
	private Vector3 GetClampMousePos()
	{
		var mousePos = cam.ScreenToWorldPoint(Input.mousePosition);
		var playerPos = (Vector2)player.transform.position;

		mousePos.x = Clamp(
			mousePos.x,
			playerPos.x - aimOffsetXY.x,
			playerPos.x + aimOffsetXY.x);
		mousePos.y = Clamp(
			mousePos.y,
			(playerPos.y + defaultFocusHeight) - aimOffsetXY.y,
			(playerPos.y + defaultFocusHeight) + aimOffsetXY.y);

		return mousePos;
	}

	/// <summary>
	/// Sets the state, then jumps to the target. Unlike ApplyTarget, it does not refresh the camera
	/// area first.
	/// </summary>
	public void UpdateToTargetPosImmdiately(State state = State.Idle)
	{
		this.state = state;
		CalcTargetAndSize();
		transform.position = targetPos;

		cam.orthographicSize = targetZoomSize;
	}

	public void Unlock() => state = State.Idle;

	private Vector2 CalcPlayerForwardPos()
	{
		var playerPos = (Vector2)player.transform.position;
		// A player at (0,0) with faceDir 1 gives (0.3, 1.5) under the default offset.
		return (playerPos + Vector2.up * defaultFocusHeight) + new Vector2(player.faceDir * playerFaceDirOffset, 0f);
	}
}
public static class CameraStateExtension
{
	public static void SetOnly(this ref GameCameraOld.State cur, GameCameraOld.State tar) => cur = tar;

	/// <summary>
	/// True when any bit of tar is set in cur.
	/// </summary>
	public static bool Has(this GameCameraOld.State cur, GameCameraOld.State tar) => (cur & tar) > 0;

	public static void TurnOn(this ref GameCameraOld.State cur, GameCameraOld.State tar) => cur |= tar;

	public static void TurnOff(this ref GameCameraOld.State cur, GameCameraOld.State tar) => cur &= ~tar;

	public static void Toggle(this ref GameCameraOld.State cur, GameCameraOld.State tar) => cur ^= tar;

	public static void Clear(this ref GameCameraOld.State cur) => cur = (GameCameraOld.State.None);

	public static bool Is(this GameCameraOld.State cur, GameCameraOld.State tar) => cur == tar;

	/// <summary>
	/// Any state other than None counts as busy, Idle included.
	/// </summary>
	public static bool IsBusy(this GameCameraOld.State cur) => cur > GameCameraOld.State.None;
}
