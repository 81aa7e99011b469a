/*
 * Moves the player between two linked doors behind a fade to black. Interactive flags this portal
 * and its partner as Using. HandlePortal then opens this side's door for the chosen Type, waits
 * for the black screen, teleports the player to the partner, poses the partner's door as open and
 * closes it while the screen fades back. GameState stays Transporting for the whole sequence and
 * returns to GamePlay at the end, after which both portals run their finish callbacks.
 */
using System.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

public class Portal : WorldTrigger
{
    /// <summary>
    /// Selects the door animation: SingleRot and DoubleRot swing one or two doors 45 degrees about
    /// Y, SaveRoomPortal slides one door up by verticalMoveAmount, and DoublePush slides two doors
    /// 0.3 units apart along local X.
    /// </summary>
    public enum Type
    {
        SingleRot,
        DoubleRot,
        SaveRoomPortal,
        DoublePush,
    }

    public float moveAmount = 0.3f;
    public float rotAmount = 45f;
    public float verticalMoveAmount = 2f;
    public float horizontalMoveAmount = 2f;
    public Type type;
    /// <summary>
    /// The destination portal; it must be assigned, because HandlePortal reads its transform, doors
    /// and audio library in every case.
    /// </summary>
    public Portal other;
    public Transform door0Trans;
    public Transform door1Trans;
    public SyncPositionAudioLibrary audioLibrary;

    public override async void Interactive(Player player)
    {
        // Rejects re-entry while a transfer runs; the partner is flagged too, so its side cannot
        // start a trip until both finish callbacks run.
        if (flag.Has(Flag.Using)) return;
        flag.TurnOn(Flag.Using);
        interactiveIcon.Hide();
        other.flag.TurnOn(Flag.Using);
        await HandlePortal(player);
        UsingFinishCallback();
        other.UsingFinishCallback();
    }

    public async Task HandlePortal(Player player)
    {
        GameState.Set(GameState.Transporting);
        switch (type)
        {
            case Type.SingleRot:
            {
                audioLibrary.Play("singleRotOpen");
                await door0Trans.DORotate(Vector3.up * 45f, 0.25f).SetEase(Ease.OutCubic).AsyncWaitForCompletion();
                await GameUI.Instance.blackScreenPage.Open().AsyncWaitForCompletion();
                // The teleport happens only after the black screen has fully opened, so the jump
                // is hidden.
                player.PortalTo(other.transform.position.WithZ(0));
                // The partner door is snapped open before the camera moves, so the revealed view
                // shows it open and then swinging shut.
                other.door0Trans.localEulerAngles = new Vector3(0, 45f, 0);
                Engine.gameCamera.ApplyTarget();
                await Task.Delay(500);
                // Not awaited: the door closes while the black screen fades out.
                other.door0Trans.DORotate(Vector3.zero, 0.45f).SetEase(Ease.OutCubic);
                other.audioLibrary.Play("singleRotClose");
                await GameUI.Instance.blackScreenPage.Close().AsyncWaitForCompletion();
                // This side's door is reset instantly while off-screen.
                door0Trans.rotation = Quaternion.identity;
                break;
            }
            case Type.DoubleRot:
            {
                audioLibrary.Play("open");
                // Not awaited, so both doors open together; awaiting door0 covers both because
                // they share the 0.25 s duration.
                door1Trans.DORotate(-Vector3.up * 45f, 0.25f).SetEase(Ease.OutCubic).AsyncWaitForCompletion();
                await door0Trans.DORotate(Vector3.up * 45f, 0.25f).SetEase(Ease.OutCubic).AsyncWaitForCompletion();
                await GameUI.Instance.blackScreenPage.Open().AsyncWaitForCompletion();
                player.PortalTo(other.transform.position.WithZ(0));
                other.door0Trans.localEulerAngles = new Vector3(0, 45f, 0);
                other.door1Trans.localEulerAngles = new Vector3(0, -45f, 0);
                Engine.gameCamera.ApplyTarget();
                await Task.Delay(500);
                other.door0Trans.DORotate(Vector3.zero, 0.45f).SetEase(Ease.OutCubic);
                other.door1Trans.DORotate(Vector3.zero, 0.45f).SetEase(Ease.OutCubic);
                other.audioLibrary.Play("close");
                await GameUI.Instance.blackScreenPage.Close().AsyncWaitForCompletion();
                door1Trans.rotation = door0Trans.rotation = Quaternion.identity;
                break;
            }
            case Type.SaveRoomPortal:
            {
                var time = 0.45f;
                audioLibrary.Play("saveRoomOpen");
                // With the default verticalMoveAmount of 2, the door ends at local (0, 2, 0) after
                // 0.45 s.
                await door0Trans.DOLocalMove(Vector3.up * verticalMoveAmount, time).SetEase(Ease.OutCubic).AsyncWaitForCompletion();
                await GameUI.Instance.blackScreenPage.Open().AsyncWaitForCompletion();
                player.PortalTo(other.transform.position.WithZ(0));
                other.door0Trans.localPosition = Vector3.up * verticalMoveAmount;
                Engine.gameCamera.ApplyTarget();
                await Task.Delay(500);
                other.door0Trans.DOLocalMove(Vector3.zero, time).SetEase(Ease.OutCubic);
                other.audioLibrary.Play("saveRoomClose");
                await GameUI.Instance.blackScreenPage.Close().AsyncWaitForCompletion();
                break;
            }
            case Type.DoublePush:
            {
                audioLibrary.Play("open");
                var time = 0.45f;
                // Doors part symmetrically, door1 to +0.3 and door0 to -0.3 on local X, in
                // parallel like DoubleRot.
                door1Trans.DOLocalMove(Vector3.right * 0.3f, time).SetEase(Ease.OutCubic).AsyncWaitForCompletion();
                await door0Trans.DOLocalMove(Vector3.left * 0.3f, time).SetEase(Ease.OutCubic).AsyncWaitForCompletion();
                await GameUI.Instance.blackScreenPage.Open().AsyncWaitForCompletion();
                player.PortalTo(other.transform.position.WithZ(0));
                other.door0Trans.localPosition = new Vector3(-0.3f, 0, 0);
                other.door1Trans.localPosition = new Vector3(0.3f, 0, 0);
                Engine.gameCamera.ApplyTarget();
                await Task.Delay(500);
                other.door0Trans.DOLocalMove(Vector3.zero, time).SetEase(Ease.OutCubic);
                other.door1Trans.DOLocalMove(Vector3.zero, time).SetEase(Ease.OutCubic);
                other.audioLibrary.Play("close");
                await GameUI.Instance.blackScreenPage.Close().AsyncWaitForCompletion();
                break;
            }
        }

        GameState.Set(GameState.GamePlay);
    }

    private void OnDrawGizmos()
    {
        if (other == null) return;
    }
}
