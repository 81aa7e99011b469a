/*
 * Calls Land on the assigned M10 the first time a Player-tagged collider enters this trigger,
 * using a WorldTrigger.Flag to remember the use.
 */
using UnityEngine;

public class M10BossTrigger : MonoBehaviour
{

    [SerializeField] private M10 m10;
    [SerializeField] private BoxCollider2D boxCollider;

    /// <summary>
    /// Starts as the enum's default value, so the Used check passes on the first entry.
    /// </summary>
    WorldTrigger.Flag flag;

    private void OnTriggerEnter2D(Collider2D other)
    {

        if (!other.CompareTag("Player"))
        {
            return;
        }

        if (flag.Has(WorldTrigger.Flag.Used))
        {
            return;
        }

        flag.TurnOn(WorldTrigger.Flag.Used);

        m10.Land();

    }

}
