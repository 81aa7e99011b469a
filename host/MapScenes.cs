using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// The two scenes of each map, with blank placeholder art: the first holds the terrain and the
/// things the player uses (World), the second the monsters (Monsters).
/// </summary>
public static class MapScenes
{
    public static void Register()
    {
        foreach (var map in new[] { "OriginalLab", "Home", "EnergyStation", "DefensiveBase" })
        {
            StandIn.RegisterScene(map + "0", Build.Scene(() => Level(map)));
            StandIn.RegisterScene(map + "1", Build.Scene(() => Monsters.Place(map)));
        }
        StandIn.RegisterScene("ExecuteRoom", Build.Scene(() => { }));
    }

    /// <summary>
    /// Every map has a floor from x -20 to 200 with its top at y 0, where a new game puts the
    /// player, and a wall at each end.
    /// </summary>
    private static void Level(string map)
    {
        Terrain(map + "Wall", -20.5f, 5, 1, 10);
        Terrain(map + "Wall", 200.5f, 5, 1, 10);
        World.Place(map);
        if (map != "OriginalLab")
        {
            Terrain(map + "Floor", 90, -0.5f, 220, 1);
            return;
        }
        // A pit 6 deep at the left end, from x -20 to -16: falling in hurts.
        Terrain("PitFloor", -18, -6.5f, 4, 1);
        Terrain("Floor", 92, -0.5f, 216, 1);
        Area("StaticArea", -14, 12, CameraArea.AreaType.Static, 3);
        Valuable("B5", -4);
        Weapon("Pistol", 3);
        Weapon("Kar100k", 5);
        Trigger<SupplyBox>("supplyBox", 8, TriggerType.SupplyBox, "supplyBoxSound", GameAssets.Get<SoundSO>("SupplyBoxSound"));
    }

    public static GameObject Terrain(string name, float x, float y, float width, float height)
    {
        var go = Build.Obj(name, null, x, y, "Terrain");
        Build.Add<BoxCollider2D>(go, "size", new Vector2(width, height));
        return go;
    }

    /// <summary>
    /// A camera area on its layer, width wide and 10 high, standing on the floor at x.
    /// </summary>
    public static CameraArea Area(string name, float x, float width, CameraArea.AreaType type, float zoomSize)
    {
        var go = Build.Obj(name, null, x, 0, "CameraArea");
        var coll = Build.Add<BoxCollider2D>(go, "size", new Vector2(width, 10), "offset", new Vector2(0, 5), "isTrigger", true);
        return Build.Add<CameraArea>(go, "type", type, "coll", coll, "zoomSize", zoomSize);
    }

    /// <summary>
    /// A trigger the player stands in and uses with E, 1.5 wide and 2 high, on the floor at x.
    /// </summary>
    public static T Trigger<T>(string name, float x, TriggerType type, params object[] fields) where T : WorldTrigger
    {
        var go = Build.Obj(name, null, x, 0, "Interactive");
        Build.Add<BoxCollider2D>(go, "size", new Vector2(1.5f, 2), "offset", new Vector2(0, 1), "isTrigger", true);
        var trigger = Build.Add<T>(go, "triggerType", type);
        return Build.Set(trigger, fields);
    }

    /// <summary>
    /// A GUID with the same id on every load, as a saved scene keeps it.
    /// </summary>
    public static GUID Id(GameObject go)
    {
        string key = go.name + go.transform.position;
        var id = new Guid(MD5.HashData(Encoding.UTF8.GetBytes(key))).ToString();
        return Build.Add<GUID>(go, "id", id);
    }

    public static ValuableWorldItem Valuable(string item, float x)
    {
        var valuable = Trigger<ValuableWorldItem>(item, x, TriggerType.Item, "valuableSO", GameAssets.Get<ValuableSO>(item));
        return Build.Set(valuable, "guid", Id(valuable.gameObject));
    }

    /// <summary>
    /// A gun lying in the level; without a gun it is the template that dropped guns are made from.
    /// </summary>
    public static WorldWeapon Weapon(string gun, float x = 0)
    {
        var weapon = Trigger<WorldWeapon>(gun, x, TriggerType.Item, "gun", gun == null ? null : GameAssets.Get<GunSO>(gun));
        var sprite = Build.Add<SpriteRenderer>(Build.Obj("sprite", weapon.transform, 0, 0.2f));
        Build.Set(weapon, "spriteRnder", sprite, "boxCollider", weapon.GetComponent<BoxCollider2D>());
        if (gun != null) Id(weapon.gameObject);
        return weapon;
    }

    public static WorldWeapon WeaponTemplate()
    {
        return StandIn.MakeAsset(() => Weapon(null));
    }
}
