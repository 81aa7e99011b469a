/*
 * Base for raycast collision on a box collider. It shrinks the bounds by skinWidth on every side,
 * then finds the four corner origins and the gap between parallel rays. Awake computes the spacing
 * once, while UpdateRayOrigins must run before each cast to follow the moving collider.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class CollisionBase : MonoBehaviour
{
	protected struct RaycastOrigins
	{
		public Vector2 topLeft, topRight;
		public Vector2 buttomLeft, buttomRight;
	}
	public BoxCollider2D boxCollider;
	[SerializeField] protected LayerMask terrainLayer;
	[SerializeField] protected LayerMask characterLayer;
	[SerializeField, Range(2, 14)] protected int horizontalRayCount;
	[SerializeField, Range(2, 14)] protected int verticalRayCount;
	public const float skinWidth = 0.005f;

	protected RaycastOrigins raycastOrigins;
	protected float horizontalRaySpacing;
	protected float verticalRaySpacing;

	protected virtual void Awake()
	{
		boxCollider = GetComponent<BoxCollider2D>();
		CalcRaySpacing();
	}

	protected void CalcRaySpacing()
	{
		Bounds bounds = boxCollider.bounds;
		// Expand with a negative amount shrinks the total size, so each side moves in by
		// skinWidth.
		bounds.Expand(skinWidth * -2);

		// A floor of 2 keeps the divisor below at one or more, even if the inspector range is
		// bypassed.
		horizontalRayCount = Mathf.Max(2, horizontalRayCount);
		verticalRayCount = Mathf.Max(2, verticalRayCount);

		// The first and last rays sit on the edges. A height of 1 shrinks to 0.99, and with 3 rays
		// the spacing is 0.495.
		horizontalRaySpacing = bounds.size.y / (horizontalRayCount - 1);
		verticalRaySpacing = bounds.size.x / (verticalRayCount - 1);
	}

	protected void UpdateRayOrigins()
	{
		Bounds bounds = boxCollider.bounds;
		bounds.Expand(skinWidth * -2);

		raycastOrigins.buttomLeft = new Vector2(bounds.min.x, bounds.min.y);
		raycastOrigins.buttomRight = new Vector2(bounds.max.x, bounds.min.y);
		raycastOrigins.topLeft = new Vector2(bounds.min.x, bounds.max.y);
		raycastOrigins.topRight = new Vector2(bounds.max.x, bounds.max.y);
	}
}
