/// <summary>
/// Opens the level-select page when a player who can use machines interacts and the machine isn't
/// already in use.
/// </summary>
public class TransportMachine_Home : Machine
{
    public override void Interactive(Player player)
    {
        if (!player.CanUseMachine()) return;

        if (state == State.Using) return;

        interactiveIcon.Hide();
        player.SetInteractiveTrigger(this);

        GameUI.Instance.levelSelectPage.Open();
    }
}
