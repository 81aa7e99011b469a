/// <summary>
/// Lets an object react when a player arrives, receiving that Player.
/// </summary>
public interface IEventTrigger
{
    void OnPlayerArrive(Player player);
}
