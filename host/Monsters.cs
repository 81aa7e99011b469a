using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Monsters, bosses and traps as the map scenes hold them: a movement box, body parts on the
/// "Monster" layer that shots and melee hit, attack colliders, a sound library and an animated
/// visual whose animation events reach the monster. Monsters face left, toward a player coming
/// from the start of the map.
/// </summary>
public static class Monsters
{
    /// <summary>
    /// The monsters and traps of a map's second scene. Each boss has an arena: M10's landing
    /// closes its walls; M5's terminal (or its trigger behind it) wakes it, its camera area shows
    /// while it fights, and the terminal closes the walls when the fight starts.
    /// </summary>
    public static void Place(string map)
    {
        if (map == "OriginalLab")
        {
            Monster<M1>(14);
            Monster<M2>(110);
            Monster<M3, M3AnimEvents>(130);
            Monster<M6>(150);
            Monster<M11, M11AnimationEvents>(170);
            Trap<Trap>(190);
        }
        else if (map == "EnergyStation")
        {
            Monster<M7>(75);
            Monster<M8>(95);
            Monster<M9>(115);
            Trap<Trap1>(130);
            var area = MapScenes.Area("bossArea", 165, 50, CameraArea.AreaType.FocusOnPlayer, 3);
            var m10 = Monster<M10, M10AnimEvents>(175, "flags", MonsterBase.Flags.Sleep, "bounds", Walls(140, 190), "area", area,
                "batteryA", GameAssets.Get<ValuableSO>("BatteryA"));
            Build.Set(area, "hasBound", true);
            Build.Set(m10, "bladerColliders", Enumerable.Range(0, 4).Select(i => Box(m10.transform, "blade" + i, 0.4f * i, 0.8f)).ToArray());
            var trigger = Box(null, "m10BossTrigger", 150, 1, "Default");
            Build.Add<M10BossTrigger>(trigger.gameObject, "m10", m10, "boxCollider", trigger);
        }
        else if (map == "DefensiveBase")
        {
            Monster<M14>(70);
            Monster<M4>(90);
            Trap<Trap2>(105);
            var area = MapScenes.Area("bossArea", 140, 40, CameraArea.AreaType.FocusOnPlayer, 3);
            var walls = Walls(120, 160);
            area.gameObject.SetActive(false);
            var m5 = Monster<M5, M5AnimEvents>(150, "flags", MonsterBase.Flags.Sleep, "bounds", new[] { area.gameObject });
            MapScenes.Trigger<Terminal>("terminal", 124, TriggerType.Terminal, "m5", m5, "leftWall", walls[0], "rightWall", walls[1], "bossArea", area);
            Build.Add<M5BossTrigger>(Box(null, "m5BossTrigger", 156, 1, "Default").gameObject, "m5", m5);
        }
    }

    public static T Monster<T>(float x, params object[] fields) where T : MonsterBase
    {
        return Monster<T, MonsterAnimEvents>(x, fields);
    }

    /// <summary>
    /// A monster of class T standing at x on the floor, with the MonsterSO named after the class,
    /// its attack SOs ("M2Attack0", ...) in handlers of one attack collider each (two for the
    /// classes that switch between colliders), the animator controller "Monster" + class name, or
    /// else "Monster", and the animation-event receiver E. Fields are set on the monster as name,
    /// value pairs.
    /// </summary>
    public static T Monster<T, E>(float x, params object[] fields) where T : MonsterBase where E : MonoBehaviour
    {
        string name = typeof(T).Name;
        var go = Build.Obj(name, null, x, 0);
        Build.Add<BoxCollider2D>(go, "size", new Vector2(0.6f, 1.8f), "offset", new Vector2(0, 0.9f), "isTrigger", true);
        Build.Add<SyncPositionAudioLibrary>(go, "sounds", Build.Sounds(AudioType.OneShot,
            "attack0", "attack1", "attack2", "attack3", "execute", "hitCover", "dead0", "dead1", "explode", "step", "land", "down", "idle", "idle0", "idle1", "run"));
        var visual = Build.Obj("visual", go.transform);
        var controller = GameAssets.All<RuntimeAnimatorController>().FirstOrDefault(c => c.name == "Monster" + name) ?? GameAssets.Get<RuntimeAnimatorController>("Monster");
        var animator = Build.Add<Animator>(visual, "runtimeAnimatorController", controller);
        var renderer = Build.Add<MeshRenderer>(visual);
        if (!typeof(MonsterAnimEvents).IsAssignableFrom(typeof(E))) Build.Add<MonsterAnimEvents>(visual);
        Build.Add<E>(visual);
        var parts = new[]
        {
            Part(go, "body", MonsterBodyPart.PartType.Body, 1, 0.9f, 1.2f),
            Part(go, "head", MonsterBodyPart.PartType.Head, 2, 1.7f, 0.4f)
        };
        int hits = typeof(T).GetMethod("SwitchToAttack") != null ? 2 : 1;
        var attacks = GameAssets.All<MonsterAttackSO>().Where(a => a.name.StartsWith(name + "Attack")).OrderBy(a => a.attackIndex).Select(a => new MonsterAttackHandler
        {
            so = a,
            colliders = Enumerable.Range(0, hits).Select(i => (Collider2D)Box(go.transform, $"attack{a.attackIndex}.{i}", 0, a.attackRange.y)).ToArray()
        }).ToArray();
        if (typeof(UtilMonster).IsAssignableFrom(typeof(T)))
        {
            Build.Add<CharacterCollision>(go, "terrainLayer", Build.Layers("Terrain", "Platform"), "horizontalRayCount", 4, "verticalRayCount", 3,
                "boxCollider", go.GetComponent<BoxCollider2D>());
            Build.Add<MonsterController>(go, "animator", animator);
        }
        var monster = Build.Add<T>(go, "so", GameAssets.Get<MonsterSO>(name), "animator", animator, "visualRnder", renderer, "parts", parts);
        if (monster is UtilMonster) Build.Set(monster, "attackHandlers", attacks, "faceDir", -1);
        if (typeof(T).GetField("attack0", BindingFlags.Instance | BindingFlags.NonPublic) != null) Build.Set(monster, "attack0", attacks[0].so);
        if (monster is M4) Build.Set(monster, "checkCollider", go.GetComponent<BoxCollider2D>());
        return Build.Set(monster, fields);
    }

    /// <summary>
    /// A trap at x whose animation opens and closes its check window in turn.
    /// </summary>
    public static T Trap<T>(float x) where T : Trap
    {
        var go = Build.Obj(typeof(T).Name, null, x, 0);
        var audio = Build.Add<SyncPositionAudioLibrary>(go, "sounds", Build.Sounds(AudioType.OneShot, "execute", "idle", "idle0", "idle1", "run"));
        var visual = Build.Obj("visual", go.transform);
        var animator = Build.Add<Animator>(visual, "runtimeAnimatorController", GameAssets.Get<RuntimeAnimatorController>("Trap"));
        Build.Add<TrapAnimEvents>(visual);
        return Build.Add<T>(go, "animator", animator, "audioLibrary", audio, "hitColliders", new[] { Box(go.transform, "hit", -0.6f, 1.2f) },
            "killCard", Sprite.Create(typeof(T).Name + "KillCard"));
    }

    /// <summary>
    /// Two walls closing the floor from x "from" to x "to", open until a fight closes them.
    /// </summary>
    private static GameObject[] Walls(float from, float to)
    {
        var walls = new[] { MapScenes.Terrain("leftWall", from, 5, 1, 10), MapScenes.Terrain("rightWall", to, 5, 1, 10) };
        foreach (var wall in walls) wall.SetActive(false);
        return walls;
    }

    /// <summary>
    /// A trigger box width wide and 1.6 high from x (local to parent), on the floor.
    /// </summary>
    private static BoxCollider2D Box(Transform parent, string name, float x, float width, string layer = "MonsterAttack")
    {
        var go = Build.Obj(name, parent, x, 0, layer);
        return Build.Add<BoxCollider2D>(go, "size", new Vector2(width, 1.6f), "offset", new Vector2(width / 2, 0.8f), "isTrigger", true);
    }

    private static MonsterBodyPart Part(GameObject monster, string name, MonsterBodyPart.PartType type, float damagePercent, float y, float height)
    {
        var go = Build.Obj(name, monster.transform, 0, y, "Monster");
        Build.Add<BoxCollider2D>(go, "size", new Vector2(0.6f, height), "isTrigger", true);
        return Build.Add<MonsterBodyPart>(go, "partType", type, "damagePercent", damagePercent);
    }
}
