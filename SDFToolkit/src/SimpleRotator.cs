using UnityEngine;

/// <summary>
/// Component can make gameobject simple rotate
/// </summary>
public class SimpleRotator : MonoBehaviour
{
    [SerializeField]
    private bool isCCW = true;
    [SerializeField, Range(1f, 90f)]
    private float anglePerSecond;

    private void Update()
    {
        // Positive angle turns counter-clockwise about Z, so the flag flips the sign; scaling by
        // deltaTime keeps the speed per second independent of frame rate.
        transform.Rotate(0, 0, anglePerSecond * Time.deltaTime * (isCCW ? 1 : -1));
    }
}
