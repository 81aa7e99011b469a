using UnityEngine;

/// <summary>
/// A region on the camera area layer that tells GameCameraOld how to frame the player inside it;
/// where areas overlap the higher order wins.
/// </summary>
public class CameraArea : MonoBehaviour
{
    public enum AreaType
    {
        /// <summary>
        /// The camera holds still over the area.
        /// </summary>
        Static,
        /// <summary>
        /// The camera follows the player sideways at a fixed height.
        /// </summary>
        FocusOnPlayer,
        /// <summary>
        /// The camera follows the player freely.
        /// </summary>
        Dynamic
    }

    public AreaType type;
    public int order;

    /// <summary>
    /// Keeps the view inside the collider horizontally.
    /// </summary>
    public bool hasBound;
    public Collider2D coll;
    public float zoomSize = GameCameraOld.defaultZoomSize;

    /// <summary>
    /// Height of the camera above the area's position.
    /// </summary>
    public float height = GameCameraOld.defaultFocusHeight;

    public Vector3 GetStaticTargetPos()
    {
        return transform.position + Vector3.up * height;
    }
}
