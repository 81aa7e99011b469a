using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Monsters as the map scenes hold them: a movement box, body parts on the "Monster" layer that
/// shots and melee hit, attack colliders, a sound library and an animated visual whose animation
/// events reach the monster.
/// </summary>
public static class Monsters
{
    /// <summary>
    /// The monsters of a map's second scene.
    /// </summary>
    public static void Place(string map)
    {
        if (map == "OriginalLab")
        {
            Monster<M1>("M1", 14, "M1", "Monster", "faceDir", -1, "attack0", Attack("M1Attack0"));
        }
    }

    private static MonsterAttackSO Attack(string name) => GameAssets.Get<MonsterAttackSO>(name);

    /// <summary>
    /// A monster standing at x on the floor; fields are set on the monster component as name,
    /// value pairs, and every attack SO among them gets an attack collider in front.
    /// </summary>
    public static T Monster<T>(string name, float x, string so, string controller, params object[] fields) where T : MonsterBase
    {
        var go = Build.Obj(name, null, x, 0);
        Build.Add<BoxCollider2D>(go, "size", new Vector2(0.6f, 1.8f), "offset", new Vector2(0, 0.9f), "isTrigger", true);
        Build.Add<SyncPositionAudioLibrary>(go, "sounds", Build.Sounds(AudioType.OneShot,
            "attack0", "attack1", "attack2", "attack3", "execute", "hitCover", "dead0", "dead1", "explode", "step", "land", "down", "idle", "idle0", "idle1", "run"));
        var visual = Build.Obj("visual", go.transform);
        var animator = Build.Add<Animator>(visual, "runtimeAnimatorController", GameAssets.Get<RuntimeAnimatorController>(controller));
        var renderer = Build.Add<MeshRenderer>(visual);
        Build.Add<MonsterAnimEvents>(visual);
        var parts = new[]
        {
            Part(go, "body", MonsterBodyPart.PartType.Body, 1, 0.9f, 1.2f),
            Part(go, "head", MonsterBodyPart.PartType.Head, 2, 1.7f, 0.4f)
        };
        var attacks = fields.OfType<MonsterAttackSO>().OrderBy(a => a.attackIndex).Select(a => new MonsterAttackHandler
        {
            so = a,
            colliders = new Collider2D[] { Build.Add<BoxCollider2D>(Build.Obj("attack" + a.attackIndex, go.transform, 0.6f, 0, "MonsterAttack"),
                "size", new Vector2(a.attackRange.y, 1.6f), "offset", new Vector2(0, 0.8f), "isTrigger", true) }
        }).ToArray();
        if (typeof(UtilMonster).IsAssignableFrom(typeof(T)))
        {
            Build.Add<CharacterCollision>(go, "terrainLayer", Build.Layers("Terrain", "Platform"), "horizontalRayCount", 4, "verticalRayCount", 3);
            Build.Add<MonsterController>(go, "animator", animator);
        }
        var monster = Build.Add<T>(go, "so", GameAssets.Get<MonsterSO>(so), "animator", animator, "visualRnder", renderer, "parts", parts);
        if (monster is UtilMonster) Build.Set(monster, "attackHandlers", attacks);
        Build.Set(monster, fields);
        return monster;
    }

    private static MonsterBodyPart Part(GameObject monster, string name, MonsterBodyPart.PartType type, float damagePercent, float y, float height)
    {
        var go = Build.Obj(name, monster.transform, 0, y, "Monster");
        Build.Add<BoxCollider2D>(go, "size", new Vector2(0.6f, height), "isTrigger", true);
        return Build.Add<MonsterBodyPart>(go, "partType", type, "damagePercent", damagePercent);
    }
}
