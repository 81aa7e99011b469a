/*
 * Trigger volume around a lift: when an object tagged Player enters or leaves, it gives that
 * Player this area or clears it, and calls Enter or Exit on the Elevator, which drives the display
 * fades.
 */
using UnityEngine;

public class ElevatorArea : MonoBehaviour {
    public Elevator elevator;
    public BoxCollider2D boxCollider;

    private void OnTriggerEnter2D(Collider2D other) {
        if (!other.CompareTag("Player"))
            return;

        other.GetComponent<Player>().SetElevatorArea(this);
        elevator.Enter();
    }

    private void OnTriggerExit2D(Collider2D other) {
        if (!other.CompareTag("Player"))
            return;

        other.GetComponent<Player>().SetElevatorArea(null);
        elevator.Exit();
    }
}
