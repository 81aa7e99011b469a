/*
 * Save point that plays its use animation and passes itself to the player to run the save.
 * SaveFinish sets it back to Running; until then Interactive returns early.
 */
using UnityEngine;

public class SaveMachine : Machine
{
    private void Update()
    {
        UpdateStateBaseOnDst();
    }

    public void SaveFinish()
    {
        state = State.Running;
        Engine.player.SaveGameFinish();
        interactiveIcon.Show();
    }

    public override void Interactive(Player player)
    {
        if (!player.CanUseMachine()) return;
        if (state != State.Running) return;
        
        print("Save Machine - Interactive");
        
        animator.SetTrigger(anpropUse);
        state = State.Using;

        audioLibrary.Play("save0");
        player.SaveGameStart(this);
        interactiveIcon.Hide();
    }

    private void OnDrawGizmos()
    {
    }
}
