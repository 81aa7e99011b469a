/*
 * Pulls the object down with scaled gravity through CharacterCollision.Move each frame. Vertical
 * speed resets when it hits ground or ceiling, so it doesn't build up while resting.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterCollision))]
public class CustomGravity : MonoBehaviour
{
	public enum Scale
	{
		_05x,
		_1x,
		_2x,
		_3x,
	}

	private CharacterCollision collision;
	private Vector2 velocity;
	private float gravity = Values.Gravity;
	[SerializeField] private Scale scale;
	
	private void OnEnable()
	{
		collision = GetComponent<CharacterCollision>();

		// Resetting from the base value on each enable stops the scale from compounding when the
		// component is re-enabled.
		gravity = Values.Gravity;
		switch (scale)
		{
			case Scale._05x: gravity *= 0.5f; break;
			case Scale._1x: gravity *= 1f; break;
			case Scale._2x: gravity *= 2f; break;
			case Scale._3x: gravity *= 3f; break;
		}
	}

	// Update is called once per frame
	void Update()
	{
		velocity.y += gravity * Time.deltaTime;
		collision.Move(velocity * Time.deltaTime, false, true);

		if (collision.collisionInfo.below || collision.collisionInfo.above)
		{
			velocity.y = 0f;
		}
	}
}
