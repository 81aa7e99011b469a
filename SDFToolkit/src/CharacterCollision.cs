/*
 * Moves a 2D character by a requested displacement, using raycasts to shorten it so the character
 * stops at walls, ceilings and floors, and bending it along slopes it can climb or walk down. Move
 * refreshes the ray origins and spacing from the base class first, then runs the horizontal check,
 * descending and the vertical check in that order. Each step edits the same moveAmount by ref and
 * records contacts and slope angles in collisionInfo, which callers read after the move.
 */
using System;
using UnityEngine;

public class CharacterCollision : CollisionBase
{
    [SerializeField]
    [Range(1, 89f)]
    private float maxSlopeAngle = 70;
    [SerializeField]
    [Range(1, 89f)]
    private float maxDescendAngle = 70;

    [Serializable]
    public struct CollisionInfo
    {
        public bool left;
        public bool right;
        public bool below;
        public bool above;
        public bool climbing;
        public bool descending;

        public float prevSlopeAngle;
        public float currSlopeAngle;

        public void Reset()
        {
            left = right = below = above = false;
            climbing = descending = false;
            // The current angle moves into prevSlopeAngle before being cleared, so the next
            // horizontal check can tell whether it has reached a new slope.
            prevSlopeAngle = currSlopeAngle;
            currSlopeAngle = 0f;
        }

    }

    public CollisionInfo collisionInfo;
    public bool enableCharacterCollision = true;
    public bool enableTerrainCollision = true;
    [Space(10)]
    [SerializeField]
    private bool showRay;
    public bool enableMove = true;

    /// <summary>
    /// Returns the struct by reference, so callers change its flags in place rather than on a copy.
    /// </summary>
    public ref CollisionInfo RefCollisionInfo => ref collisionInfo;

    public void Move(Vector2 moveAmount, bool standingOnPlatform = false, bool needResetCollisionInfo=true)
    {
        if (!enableMove) return;

        UpdateRayOrigins();
        CalcRaySpacing();

        // Passing false keeps the earlier flags and angles, so this call's contacts add to them.
        if (needResetCollisionInfo)
            collisionInfo.Reset();

        if (moveAmount.x != 0f)
            HorizontalCheck(ref moveAmount);

        // Descending runs before the vertical check, so that check then clamps the slope-adjusted
        // fall at the ground.
        if (moveAmount.y < 0 && moveAmount.x != 0)
        {
            DoDescend(ref moveAmount);
        }
        if (moveAmount.y != 0f)
            VerticalCheck(ref moveAmount);

        transform.Translate(moveAmount);

        // Move onMovingTerrain
        if (standingOnPlatform)
            collisionInfo.below = true;

    }

    private void HorizontalCheck(ref Vector2 moveAmount)
    {
        float dirX = Mathf.Sign(moveAmount.x);
        // Rays reach skinWidth past the move, so a wall already touching the character is still
        // found. Each hit shortens rayLength to its distance, so later rays only count closer
        // obstacles.
        float rayLength = Mathf.Abs(moveAmount.x) + skinWidth;
        for (int i = 0; i < horizontalRayCount; i++)
        {

            Vector2 rayOrigin = (dirX == 1) ? raycastOrigins.buttomRight : raycastOrigins.buttomLeft;

            rayOrigin += Vector2.up * (horizontalRaySpacing * i);
            LayerMask collideMask = terrainLayer;
            if (enableCharacterCollision)
                collideMask |= characterLayer;
            RaycastHit2D hit = Physics2D.Raycast(rayOrigin, dirX * Vector2.right, rayLength, collideMask);

            if (hit) // left right collision
            {

                // Ignore some case
                if (hit.distance == 0 && (1 << hit.collider.gameObject.layer & terrainLayer) != 0)
                    continue;

                // Calc Slope angle
                float slopeAngle = Vector2.Angle(Vector2.up, hit.normal);

                // Only the lowest ray decides climbing. On a new slope, the gap before it is
                // removed before the climb and added back afterwards. Example: moving 0.5 with a
                // hit at 0.2 and skinWidth 0.015 climbs with 0.315, then adds 0.185 of flat
                // movement.
                if (i == 0 && slopeAngle <= maxSlopeAngle)
                {
                    float distanceToSlopeStart = 0;
                    if (slopeAngle != collisionInfo.prevSlopeAngle)
                    {
                        distanceToSlopeStart = hit.distance - skinWidth;
                        moveAmount.x -= distanceToSlopeStart * dirX;
                    }
                    DoClimb(ref moveAmount, slopeAngle);
                    moveAmount.x += distanceToSlopeStart * dirX;
                }

                // A wall, or a slope steeper than maxSlopeAngle, clamps x to just before the hit.
                // While climbing, y is then recomputed from the slope so the character stays on
                // it.
                if (!collisionInfo.climbing || slopeAngle > maxSlopeAngle)
                {
                    moveAmount.x = (hit.distance - skinWidth) * dirX;
                    rayLength = hit.distance;
                    if (collisionInfo.climbing)
                        moveAmount.y = Mathf.Tan(collisionInfo.currSlopeAngle * Mathf.Deg2Rad) * Mathf.Abs(moveAmount.x);

                    collisionInfo.left = dirX == -1;
                    collisionInfo.right = dirX == 1;
                }
            }
        }

    }

    private void VerticalCheck(ref Vector2 moveAmount)
    {
        float dirY = Mathf.Sign(moveAmount.y);
        float rayLength = Mathf.Abs(moveAmount.y) + skinWidth;

        for (int i = 0; i < verticalRayCount; i++)
        {

            Vector2 rayOrigin = (dirY == 1) ? raycastOrigins.topLeft : raycastOrigins.buttomLeft;
            // The offset by moveAmount.x casts from where the character will be after the
            // horizontal step.
            rayOrigin += Vector2.right * (verticalRaySpacing * i + moveAmount.x);

            LayerMask collideMask = terrainLayer;
            RaycastHit2D hit = Physics2D.Raycast(rayOrigin, dirY * Vector2.up, rayLength, collideMask);
            if (showRay)
                Debug.DrawLine(rayOrigin, rayOrigin + Vector2.up * dirY * .5f, Color.red);

            // up down collision
            if (hit)
            {
                moveAmount.y = (hit.distance - skinWidth) * dirY;
                rayLength = hit.distance;
                // When a ceiling cuts the climb short, x shrinks to match the reduced y along the
                // slope: y divided by the tangent of the slope angle.
                if (collisionInfo.climbing)
                    moveAmount.x = moveAmount.y / Mathf.Tan(collisionInfo.currSlopeAngle * Mathf.Deg2Rad) * Mathf.Sign(moveAmount.x);

                // below only ever switches from false to true here, so a grounded flag set by
                // climbing or descending survives later rays.
                if (!collisionInfo.below)
                    collisionInfo.below = dirY == -1;

                collisionInfo.above = dirY == 1;
            }
        }
    }

    private void DoClimb(ref Vector2 moveAmount, float slopeAngle)
    {
        float moveDistance = Mathf.Abs(moveAmount.x);
        float dirX = Mathf.Sign(moveAmount.x);
        float climbYVelocity = Mathf.Sin(slopeAngle * Mathf.Deg2Rad) * moveDistance;

        // If the requested rise exceeds what the slope gives, as in a jump, moveAmount is left as
        // is. Otherwise the move is turned along the slope with the same length: at 45 degrees, a
        // move of 1 becomes about 0.707 across and 0.707 up.
        if (climbYVelocity >= moveAmount.y)
        {
            moveAmount.x = Mathf.Cos(slopeAngle * Mathf.Deg2Rad) * moveDistance * dirX;
            moveAmount.y = climbYVelocity;
            collisionInfo.below = true;
            collisionInfo.climbing = true;
            collisionInfo.currSlopeAngle = slopeAngle;
        }
        else
        {
            print("Jump on slope");
        }
    }

    private void DoDescend(ref Vector2 moveAmount)
    {
        float dirX = Mathf.Sign(moveAmount.x);

        // The ray starts at the trailing bottom corner, the one still over the higher part of a
        // slope that falls away in the move direction.
        Vector2 rayOrigin = (dirX == -1) ? raycastOrigins.buttomRight : raycastOrigins.buttomLeft;
        RaycastHit2D hit = Physics2D.Raycast(rayOrigin, Vector2.down, Mathf.Infinity, terrainLayer);
        if (showRay)
            Debug.DrawLine(rayOrigin, rayOrigin + Vector2.down * .5f, Color.yellow);

        if (hit)
        {
            float slopeAngle = Vector2.Angle(hit.normal, Vector2.up);
            // Accepted only for a non-flat slope under maxDescendAngle whose normal leans toward
            // the move direction, meaning the ground drops ahead.
            if (slopeAngle != 0 && slopeAngle < maxDescendAngle && Mathf.Sign(hit.normal.x) == dirX)
            {
                // The ground must lie within the drop the slope gives over this step, using at
                // least 0.02 of horizontal distance. A character higher above the slope keeps its
                // plain fall.
                if (hit.distance - skinWidth <= Mathf.Tan(slopeAngle * Mathf.Deg2Rad) * Mathf.Max(.02f, Mathf.Abs(moveAmount.x)))
                {
                    float moveDistance = Mathf.Abs(moveAmount.x);
                    float descendYVelocity = Mathf.Sin(slopeAngle * Mathf.Deg2Rad) * moveDistance;
                    moveAmount.x = Mathf.Cos(slopeAngle * Mathf.Deg2Rad) * moveDistance * dirX;
                    moveAmount.y -= descendYVelocity;

                    collisionInfo.currSlopeAngle = slopeAngle;
                    collisionInfo.descending = true;
                    collisionInfo.below = true;
                }
            }
        }
    }

    /// <summary>
    /// Uses the ray origins and spacing from the last Move call, and returns true as soon as one
    /// short downward terrain ray hits the platform's own transform.
    /// </summary>
    public bool IsStandingOn(PlatformController platform)
    {
        for (int i = 0; i < verticalRayCount; i++)
        {
            RaycastHit2D hit = Physics2D.Raycast(raycastOrigins.buttomLeft + Vector2.right * (verticalRaySpacing * i),
                -Vector2.up, 0.5f, terrainLayer); // bug found, Vector2.up don't work, use -Vector2.up instead.
            if (hit && hit.transform == platform.transform)
            {
                return true;
            }
        }
        return false;
    }
}
