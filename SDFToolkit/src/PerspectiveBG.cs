/*
 * Parallax for a background: on each player-moving event, maps the player's x across one range to
 * this object's x across another range, both offset by the x position captured on enable.
 */
using UnityEngine;

public class PerspectiveBG : MonoBehaviour {
    [SerializeField]
    private Vector2 playerFromTo;

    [SerializeField]
    private Vector2 bgFromTo;

    private Vector3 initPos;

    private void OnEnable() {
        // Captured on every enable, so re-enabling after a move re-bases both ranges on the moved
        // position.
        initPos = transform.position;

        Events.onPlayerMoving += UpdateBgPos;
    }

    private void OnDisable() {
        Events.onPlayerMoving -= UpdateBgPos;
    }

    private void UpdateBgPos() {
        Debug.Log("Update position");
        float playerX = Engine.player.transform.position.x;
        // Example: initPos.x 0, playerFromTo (0, 10), bgFromTo (0, 2): player x 5 gives t 0.5 and
        // background x 1. InverseLerp clamps, so beyond either end the background stays put.
        float t = Mathf.InverseLerp(playerFromTo.x + initPos.x, playerFromTo.y + initPos.x, playerX);
        float bgX = Mathf.Lerp(bgFromTo.x + initPos.x, bgFromTo.y + initPos.x, t);

        transform.position = new Vector3(bgX, transform.position.y, transform.position.z);
    }
}
