using System.Collections;
using UnityEngine;
using UnityEngine.Pool;

/// <summary>
/// Pooled tracer of one shot. Init spans it over the shot line; it returns itself to its pool
/// when its duration is over, as Bullet does.
/// </summary>
public class BulletTracer : MonoBehaviour
{
    private ObjectPool<BulletTracer> parentPooler;

    public void OnCreate(ObjectPool<BulletTracer> parentPooler)
    {
        this.parentPooler = parentPooler;
    }

    /// <summary>
    /// The tracer sits at the middle of the line, turned along it, its x scale the line's length.
    /// </summary>
    public void Init(Vector2 start, Vector2 end, float duration)
    {
        Vector2 line = end - start;
        transform.position = (start + end) / 2;
        transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(line.y, line.x) * Mathf.Rad2Deg);
        transform.localScale = new Vector3(line.magnitude, transform.localScale.y, 1);

        StartCoroutine(DoRecycle(duration));
    }

    private IEnumerator DoRecycle(float duration)
    {
        yield return new WaitForSeconds(duration);

        parentPooler.Release(this);
    }
}
