/*
 * Moves a raycasting platform along a straight path and carries the characters it touches.
 * StartMove or Setup sets the endpoints, then UpdatePos is called each frame with a 0..1 fraction.
 * UpdatePos keeps only the vertical part of the step, raycasts for passengers, moves those it
 * pushes or lifts, moves itself, then moves the riders it would leave behind when descending.
 * velocity exposes the last step per second.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class PlatformController : CollisionBase {
    public Elevator elevator;

    /// <summary>
    /// 平台检测碰撞图层
    /// </summary>
    public LayerMask passengerMask;

    [Space(10), SerializeField]
    private bool showRay;

    /// <summary>
    /// Last vertical step divided by deltaTime; Elevator zeroes it on arrival.
    /// </summary>
    public Vector2 velocity;

    private Vector3 startPos;
    private Vector3 endPos;

    /// <summary>
    /// Filled during each MovePassengers call and cleared at its end, so components are looked up
    /// again on every call.
    /// </summary>
    private Dictionary<Transform, CharacterCollision> passengerDictionary =
        new Dictionary<Transform, CharacterCollision> ();

    /// <summary>
    /// Rebuilt by each EvaluatePassengers call; UpdatePos must run before MovePassengers can use
    /// it.
    /// </summary>
    private List<PassengerInfo> passengerInfos;

    /// <summary>
    /// 移动平台开始移动
    /// </summary>
    public void StartMove(Vector2 endPos) {
        // The path starts from where the platform is now, so an interrupted run can head back from
        // its stopping point.
        startPos = transform.position;
        this.endPos = endPos;
    }

    public void Setup(Vector3 start, Vector3 end) {
        this.startPos = start;
        this.endPos = end;
    }

    private void MovePassengers(bool beforeMovePlatform) {
        foreach (var item in passengerInfos) {
            if (!passengerDictionary.ContainsKey(item.transform)) {
                passengerDictionary.Add(item.transform, item.transform.GetComponent<CharacterCollision>());
            }

            // Each phase moves only the passengers whose moveBeforePlatform matches it; a
            // PlayerController passenger is also given this platform as standingPlatform.
            if (item.moveBeforePlatform == beforeMovePlatform) {
                if (item.transform.TryGetComponent<PlayerController>(out var player)) {
                    player.standingPlatform = this;
                }
                passengerDictionary[item.transform].Move(item.moveAmount, item.isStandingOnPlatform);
            }
        }

        passengerDictionary.Clear();
    }

    public void UpdatePos(float t) {
        UpdateRayOrigins();
        // t is a fraction of the whole path, and the step is the difference from the current
        // position, so a jump in t produces one larger step.
        var position = Vector2.Lerp(startPos, endPos, t);

        // Only the vertical component is kept, so the platform itself moves vertically only.
        var moveAmount = (position.y - transform.position.y) * Vector2.up;
        velocity = moveAmount / Time.deltaTime;

        EvaluatePassengers(moveAmount);

        // Passengers that are pushed or lifted move first so they are clear before the platform
        // moves; riders left behind on a descent follow afterwards.
        MovePassengers(true);
        transform.Translate(moveAmount);
        MovePassengers(false);
    }

    private void EvaluatePassengers(Vector2 moveAmount) {
        HashSet<Transform> movedPassengers = new HashSet<Transform>();
        passengerInfos = new List<PassengerInfo>();
        // Mathf.Sign returns 1 for zero, so a zero component counts as positive.
        var directionX = Mathf.Sign(moveAmount.x);
        var directionY = Mathf.Sign(moveAmount.y);

        if (moveAmount.y != 0) {
            // Rays reach one step past the skin, so anything the platform would enter this frame
            // is hit.
            var rayLength = Mathf.Abs(moveAmount.y) + skinWidth;

            for (int i = 0; i < verticalRayCount; i++) {
                // Going down, rays start from the bottom edge; going up, they start from the top
                // edge.
                Vector2 rayOrigin = directionY == -1 ? raycastOrigins.buttomLeft : raycastOrigins.topLeft;
                rayOrigin += Vector2.right * verticalRaySpacing * i;

                var hits = Physics2D.RaycastAll(rayOrigin, Vector2.up * directionY, rayLength, passengerMask);

                if (showRay)
                    Debug.DrawLine(rayOrigin, rayOrigin + Vector2.up * directionY * 0.5f, Color.red);

                if (hits != null) {
                    foreach (var item in hits) {
                        // The set ensures that a passenger hit by several rays is planned only
                        // once.
                        if (!movedPassengers.Contains(item.transform)) {
                            movedPassengers.Add(item.transform);

                            float pushX = directionY == 1 ? moveAmount.x : 0;
                            // The passenger moves only enough to close its gap. Example: a step of
                            // 0.1, skinWidth 0.015 and hit distance 0.065 give pushY 0.1 - 0.05 =
                            // 0.05, so it ends flush with the platform.
                            float pushY = moveAmount.y - (item.distance - skinWidth) * directionY;

                            passengerInfos.Add(new PassengerInfo() {
                                transform = item.transform,
                                moveAmount = new Vector2(pushX, pushY),
                                isStandingOnPlatform = directionY == 1,
                                moveBeforePlatform = true
                            });
                        }
                    }
                }
            }
        }

        if (moveAmount.x != 0) {
            var rayLength = Mathf.Abs(moveAmount.x) + skinWidth;

            for (int i = 0; i < horizontalRayCount; i++) {
                Vector2 rayOrigin = directionX == -1 ? raycastOrigins.buttomLeft : raycastOrigins.buttomRight;
                rayOrigin += Vector2.up * horizontalRaySpacing * i;

                var hits = Physics2D.RaycastAll(rayOrigin, Vector2.right * directionX, rayLength, passengerMask);

                if (showRay)
                    Debug.DrawLine(rayOrigin, rayOrigin + Vector2.right * 0.5f * directionX, Color.red);


                if (hits != null) {
                    foreach (var item in hits) {
                        if (!movedPassengers.Contains(item.transform)) {
                            movedPassengers.Add(item.transform);

                            // Same gap rule sideways; sideways pushes never count as standing on
                            // the platform.
                            float pushX = moveAmount.x - (item.distance - skinWidth) * directionX;
                            float pushY = 0;

                            passengerInfos.Add(new PassengerInfo() {
                                transform = item.transform,
                                moveAmount = new Vector2(pushX, pushY),
                                isStandingOnPlatform = false,
                                moveBeforePlatform = true
                            });
                        }
                    }
                }
            }
        }

        // On a descent, short upward rays from the top edge find riders and give them the full
        // step after the platform has moved, so they follow it down.
        if (directionY == -1) {
            for (int i = 0; i < verticalRayCount; i++) {
                Vector2 rayOrigin = raycastOrigins.topLeft + i * verticalRaySpacing * Vector2.right;
                var hits = Physics2D.RaycastAll(rayOrigin, Vector2.up, 0.024999999f, passengerMask);

                if (showRay)
                    Debug.DrawLine(rayOrigin, rayOrigin + Vector2.up * 0.5f, Color.red);

                if (hits != null) {
                    foreach (var item in hits) {
                        if (!movedPassengers.Contains(item.transform)) {
                            movedPassengers.Add(item.transform);

                            passengerInfos.Add(new PassengerInfo() {
                                transform = item.transform,
                                moveAmount = moveAmount,
                                isStandingOnPlatform = true,
                                moveBeforePlatform = false
                            });
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// One planned passenger move: the amount, whether the passenger stands on the platform (passed
    /// to Move), and which MovePassengers phase applies it.
    /// </summary>
    private struct PassengerInfo {
        public Transform transform;
        public Vector2 moveAmount;
        public bool isStandingOnPlatform;
        public bool moveBeforePlatform;
    }
}
