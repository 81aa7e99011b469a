/*
 * Wakes the assigned M5 the first time a Player-tagged collider enters this trigger; the used flag
 * stops later entries.
 */
using UnityEngine;

public class M5BossTrigger : MonoBehaviour
{

    [SerializeField] private M5 m5;

    private bool used;

    private void OnTriggerEnter2D(Collider2D other)
    {

        if (!other.CompareTag("Player"))
        {
            return;
        }

        if (used)
        {
            return;
        }

        used = true;
        m5.WakeUp();
    }

}
