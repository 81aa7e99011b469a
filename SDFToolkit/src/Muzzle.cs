/*
 * Places the muzzle at a position with a z rotation, and on Fire activates its GameObject.
 */
using UnityEngine;

public class Muzzle : MonoBehaviour
{
    public void UpdatePose(Vector3 position, float zAngle)
    {
        transform.position = position;
        transform.localEulerAngles = new Vector3(0, 0, zAngle);
    }

    public void Fire()
    {
        gameObject.SetActive(true);
    }
}
