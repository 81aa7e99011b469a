using UnityEngine;

/// <summary>
/// The two scenes of each map, with blank placeholder art: terrain on the "Terrain" layer and
/// the objects the game's jobs use.
/// </summary>
public static class MapScenes
{
    public static void Register()
    {
        foreach (var map in new[] { "OriginalLab", "Home", "EnergyStation", "DefensiveBase" })
        {
            StandIn.RegisterScene(map + "0", Build.Scene(() => Ground(map)));
            StandIn.RegisterScene(map + "1", Build.Scene(() => { }));
        }
        StandIn.RegisterScene("ExecuteRoom", Build.Scene(() => { }));
    }

    /// <summary>
    /// A floor from x -20 to 60 with its top at y 0, where a new game puts the player, and a wall
    /// at each end.
    /// </summary>
    private static void Ground(string map)
    {
        Terrain(map + "Floor", 20, -0.5f, 80, 1);
        Terrain(map + "LeftWall", -20.5f, 5, 1, 10);
        Terrain(map + "RightWall", 60.5f, 5, 1, 10);
    }

    public static GameObject Terrain(string name, float x, float y, float width, float height)
    {
        var go = Build.Obj(name, null, x, y, "Terrain");
        Build.Add<BoxCollider2D>(go, "size", new Vector2(width, height));
        return go;
    }
}
