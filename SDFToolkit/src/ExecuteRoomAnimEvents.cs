/*
 * Gives animation events named ExecuteFinish a method to call; the method has an empty body.
 */
using UnityEngine;

public class ExecuteRoomAnimEvents : MonoBehaviour {
    private void ExecuteFinish() {
    }
}
