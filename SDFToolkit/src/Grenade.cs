/*
 * Moves an object along a ballistic arc each frame from the velocity and gravity given to Setup. z
 * is dropped and there are no collision checks.
 */
using UnityEngine;

public class Grenade : MonoBehaviour
{
	private Vector3 velocity;
	private float gravity;
	
	public void Setup(Vector3 velocity, float gravity)
	{
		this.velocity = velocity;
		this.gravity = gravity;
	}

	private void Update()
	{
		velocity.y += gravity * Time.deltaTime;
		Vector2 vel = velocity * Time.deltaTime;
		transform.Translate(vel);
	}
}
