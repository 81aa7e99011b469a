/*
 * Receives animation events on the combat rig: each private method is called by name from
 * animation clips and forwards to the Player, the weapon effects or the audio library set in the
 * inspector.
 */
using UnityEngine;

public class CombatAnimationEvents : MonoBehaviour {
    [SerializeField]
    private PlayerWeaponFX weaponFx;

    [SerializeField]
    private Player player;

    [SerializeField]
    private AudioLibrary audio;

    private void Injection() {
        player.Injection();
    }

    private void CloseCombat() {
        player.Combat();
    }

    // 第一个换弹事件
    private void Reload0() {
        player.Reload();
    }

    private void Footsteps() {
        audio.Play("combatStep");
    }

    private void Loaded() {
        // Only weapons flagged needPullBolt fire the bullet effect and start the bolt pull on this
        // event; for other weapons it does nothing.
        if(player.currentWeapon.needPullBolt) {
            weaponFx.FireBullet(player.currentWeapon.so);
            player.PullBolt();
        }
    }

    private void DyingFinish() {
        player.OnDeadFinish();
    }
}
