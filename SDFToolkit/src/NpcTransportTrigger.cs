/*
 * When the player enters, calls the assigned npc's TransportTo with the configured index.
 */
using UnityEngine;

public class NpcTransportTrigger : MonoBehaviour
{
    public Npc npc;
    public int index;
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(!other.CompareTag("Player"))
        {
            return;
        }

        npc.TransportTo(index);
    }
}
