using UnityEngine;

/// <summary>
/// What the player meets in the maps besides monsters: NPCs, machines, elevators, portals and
/// the home.
/// </summary>
public static class World
{
    /// <summary>
    /// The world objects of a map's first scene.
    /// </summary>
    public static void Place(string map)
    {
    }
}
