/*
 * Finds the Npc3 among its parents on Awake and forwards its three parameterless methods to the
 * matching Npc3 methods.
 */
using UnityEngine;

public class Npc3AnimEventHandler : MonoBehaviour
{
    private Npc3 npc3;
    private void Awake()
    {
        npc3 = GetComponentInParent<Npc3>();
    }

    private void OnPlayDialogAgain()
    {
        npc3.PlayDialogAgain();
    }
    
    private void OnNpc3LeaveFinish()
    {
        npc3.OnLeaveFinish();
    }

    private void OnNpc3HelpFinish()
    {
        npc3.OnHelpFinish();
    }
}
