/*
 * Pooled physics projectile: Spawn places it, launches it at a random angle and speed with a spin,
 * and returns it to its pool 2.5 seconds later. Touching terrain plays a ground-hit sound. The
 * pool must pass itself in through OnCreate before the first Spawn, since DoRecycle releases into
 * that pool.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Pool;



public class Bullet : MonoBehaviour
{
    private ObjectPool<Bullet> parentPooler;
    public SyncPositionAudioLibrary audioLibrary;
    public LayerMask terrainLayer;

    private bool hasHit;
    private Rigidbody2D rb;
    private Transform visual;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        visual = transform.Find("visual");
    }

    public void Spawn(Vector3 position, Quaternion rotation, int faceDir)
    {
        transform.position = position;

        // The angle is picked between 120 and 150 degrees, then multiplied by faceDir, so -1
        // mirrors it below the x axis. It is then rotated by rotation. For faceDir 1 and an
        // identity rotation it points up and to the left.
        float minAngle = Mathf.PI / 3 * 2;
        float maxAngle = Mathf.PI / 6 * 5;
        float baseAngle = Random.Range(minAngle, maxAngle) * faceDir;
        Vector2 localForce = new(Mathf.Cos(baseAngle), Mathf.Sin(baseAngle));
        localForce = rotation * localForce;
        localForce.Normalize();

        rb.velocity = localForce * Random.Range(2f, 4f);
        rb.AddTorque(Random.Range(1.5f, 3.5f), ForceMode2D.Force);

        StartCoroutine(DoRecycle());
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Shift binds tighter than &, so this tests the collider's layer bit against the mask.
        bool hasHitTerrain = (1 << collision.gameObject.layer & terrainLayer) != 0;
        if (hasHitTerrain)
        {
            hasHit = true;
            audioLibrary.Play("hitGround");
        }
    }

    private IEnumerator DoRecycle()
    {
        yield return new WaitForSeconds(2.5f);

        parentPooler.Release(this);
        hasHit = false;
    }

    public void OnCreate(ObjectPool<Bullet> parentPooler)
    {
        this.parentPooler = parentPooler;
    }

}
