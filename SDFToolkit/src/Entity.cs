using UnityEngine;

/// <summary>
/// Base of the monsters and traps: the animator and sound library they drive, and the live player
/// they act on.
/// </summary>
public class Entity : MonoBehaviour
{
    /// <summary>
    /// The player of the loaded level, the same object as Engine.player.
    /// </summary>
    public static Player Player => Engine.player;

    [SerializeField] protected Animator animator;
    public AudioLibrary audioLibrary;
}
