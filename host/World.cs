using System.Linq;
using UnityEngine;

/// <summary>
/// What the player meets in the maps besides monsters. The first map holds the save and transport
/// machines, the PC, the recording and an elevator to an upper floor; the energy station the
/// radios, Npc2 and a portal to Npc1's room (x 430 to 480: Npc1 walks the player to x 459.86); the
/// defensive base Npc3 and its transport trigger; the home its actions, its transport machine and
/// the executions the execute room shows.
/// </summary>
public static class World
{
    /// <summary>
    /// The world objects of a map's first scene.
    /// </summary>
    public static void Place(string map)
    {
        if (map == "OriginalLab")
        {
            Machine<SaveMachine>("saveMachine", 46, "SaveMachineAnim", "turnOn", "turnOff", "save0", "save1");
            Machine<TransportMachine_Level>("transportMachine", 60, "TransportMachineAnim", "charge", "transport");
            MapScenes.Trigger<Pc>("pc", 66, TriggerType.Terminal, "dialog", Dialog("PcDialog"));
            MapScenes.Trigger<Recording>("recording", 70, TriggerType.Recording, "dialogSO", Dialog("RecordingDialog"));
            Elevator(80);
        }
        else if (map == "Home")
        {
            Machine<TransportMachine_Home>("transportMachine", -12, null);
            MapScenes.Trigger<MouseTrigger>("mouse", -6, TriggerType.Switch, "sprite", Sprite.Create("MousePicture"));
            MapScenes.Trigger<MirrorTrigger>("mirror", -2, TriggerType.Switch, "sprite", Sprite.Create("MirrorPicture"));
            var actions = new[]
            {
                (Player.HomeInteractives.ChangeCloth, 5f), (Player.HomeInteractives.Eat, 8), (Player.HomeInteractives.Toilet, 12.5f),
                (Player.HomeInteractives.Shower, 15), (Player.HomeInteractives.Sleep, 19.3f)
            };
            foreach (var (type, x) in actions)
            {
                MapScenes.Trigger<HomeTrigger>(type.ToString(), x, TriggerType.Switch, "interactiveType", type);
            }
            float at = 40;
            foreach (var type in new[] { "M1", "M2", "M3", "M4", "M5", "M6", "T1", "T2" }.Select(System.Enum.Parse<CollectionType>))
            {
                var go = Build.Obj("execute" + type, null, at += 3, 0);
                var animator = Animator(go, "ExecuteDisplayAnim");
                Build.Add<ExecuteRoomAnimEvents>(go);
                Build.Add<ExecuteRoomDisplay>(go, "type", type, "animator", animator);
            }
        }
        else if (map == "EnergyStation")
        {
            Npc<NpcRadio>("npcRadio", 4, "NpcRadio", null);
            var radio = Npc<Npc2Radio>("npc2Radio", 24, "Npc2Radio", null);
            Build.Set(radio, "triggerColl", radio.coll);
            var photo = MapScenes.Valuable("B5", 47.5f);
            Npc<Npc2>("npc2", 44, "Npc2", "Npc2Anim", "b3", Valuable("B3"), "allTriggers", new WorldTrigger[] { photo });
            var door = Portal("portal", 56);
            var roomDoor = Portal("roomPortal", 440);
            Build.Set(door, "other", roomDoor);
            Build.Set(roomDoor, "other", door);
            MapScenes.Terrain("RoomFloor", 455, -0.5f, 50, 1);
            MapScenes.Terrain("RoomWall", 429.5f, 5, 1, 10);
            MapScenes.Terrain("RoomWall", 480.5f, 5, 1, 10);
            Npc<Npc1>("npc1", 461, "Npc1", "Npc1Anim", "b1", Valuable("B1"), "b2", Valuable("B2"));
        }
        else if (map == "DefensiveBase")
        {
            var spots = new[] { 10f, 20, 34 }.Select((x, i) => Build.Obj("npc3_" + i, null, x, 0).transform).ToArray();
            var npc3 = Npc<Npc3>("npc3", 10, "Npc3", "Npc3Anim", "b4", Valuable("B4"),
                "npc3_0Position", spots[0], "npc3_1Position", spots[1], "npc3_2Position", spots[2]);
            Build.Add<Npc3AnimEventHandler>(npc3.animator.gameObject);
            var go = Build.Obj("npcTransportTrigger", null, 28, 0, "Interactive");
            Build.Add<BoxCollider2D>(go, "size", new Vector2(1, 2), "offset", new Vector2(0, 1), "isTrigger", true);
            Build.Add<NpcTransportTrigger>(go, "npc", npc3, "index", 2);
        }
    }

    private static DialogSO Dialog(string name) => GameAssets.Get<DialogSO>(name);

    private static ValuableSO Valuable(string name) => GameAssets.Get<ValuableSO>(name);

    private static Animator Animator(GameObject go, string controller)
    {
        var data = controller == null ? null : GameAssets.Get<RuntimeAnimatorController>(controller);
        return Build.Add<Animator>(go, "runtimeAnimatorController", data);
    }

    /// <summary>
    /// A machine the player uses with E, with its animated visual and its sounds.
    /// </summary>
    private static T Machine<T>(string name, float x, string controller, params string[] sounds) where T : Machine
    {
        var machine = MapScenes.Trigger<T>(name, x, TriggerType.Machine);
        return Build.Set(machine, "animator", Animator(Build.Obj("visual", machine.transform), controller),
            "audioLibrary", Build.Add<AudioLibrary>(machine.gameObject, "sounds", Build.Sounds(AudioType.OneShot, sounds)));
    }

    /// <summary>
    /// An NPC standing at x whose trigger box (3 wide, 2 high) starts its talk; its visual child
    /// carries the animator, which hiding the NPC turns off.
    /// </summary>
    private static T Npc<T>(string name, float x, string so, string controller, params object[] fields) where T : Npc
    {
        var go = Build.Obj(name, null, x, 0, "Interactive");
        var coll = Build.Add<BoxCollider2D>(go, "size", new Vector2(3, 2), "offset", new Vector2(0, 1), "isTrigger", true);
        var animator = Animator(Build.Obj("visual", go.transform), controller);
        var npc = Build.Add<T>(go, "so", GameAssets.Get<NpcSO>(so), "coll", coll, "animator", animator);
        return Build.Set(npc, fields);
    }

    private static Portal Portal(string name, float x)
    {
        var sounds = Build.Sounds(AudioType.OneShot, "singleRotOpen", "singleRotClose");
        var portal = MapScenes.Trigger<Portal>(name, x, TriggerType.Portal, "type", global::Portal.Type.SingleRot);
        return Build.Set(portal, "audioLibrary", Build.Add<SyncPositionAudioLibrary>(portal.gameObject, "sounds", sounds));
    }

    /// <summary>
    /// A lift in a shaft at x between the floor (level 0) and an upper floor 6 higher on its right:
    /// the platform carries the elevator area the player rides in with W and S, and a panel on each
    /// floor calls it.
    /// </summary>
    private static void Elevator(float x)
    {
        var root = Build.Obj("elevator", null, x, -0.25f);
        var deck = Build.Obj("platform", root.transform, 0, 0, "Platform");
        var platform = Build.Add<PlatformController>(deck, "boxCollider", Build.Add<BoxCollider2D>(deck, "size", new Vector2(2, 0.5f)),
            "passengerMask", Build.Layers("Default"), "horizontalRayCount", 3, "verticalRayCount", 6);
        var areaGo = Build.Obj("elevatorArea", deck.transform, 0, 0, "Interactive");
        var area = Build.Add<ElevatorArea>(areaGo, "boxCollider",
            Build.Add<BoxCollider2D>(areaGo, "size", new Vector2(1.6f, 2), "offset", new Vector2(0, 1.25f), "isTrigger", true));
        var underGo = Build.Obj("underCheck", deck.transform, 0, -1, "Interactive");
        var under = Build.Add<BoxCollider2D>(underGo, "size", new Vector2(2, 1.5f), "isTrigger", true);
        Build.Add<Elevator>(root, "moveSpeed", 3f, "levelPositions", new[] { Vector2.zero, new Vector2(0, 6) }, "platform", platform,
            "elevatorArea", area, "underCheckCollider", under, "characterLayer", Build.Layers("Player"),
            "camerArea", MapScenes.Area("elevatorCamera", x + 4, 12, CameraArea.AreaType.Dynamic, GameCameraOld.defaultZoomSize),
            "platformAudio", Build.Add<AudioLibrary>(deck, "sounds",
                Build.Sounds(AudioType.OneShot, "start", "running", "arrive", "elevatorSwitch")),
            "elevatorAudio", Build.Add<AudioLibrary>(root, "sounds", Build.Sounds(AudioType.OneShot, "panel")));
        for (int level = 0; level < 2; level++)
        {
            var panel = MapScenes.Trigger<ElevatorPanel>("panel" + level, 0, TriggerType.Elevator, "levelIndex", level);
            panel.transform.SetParent(root.transform);
            panel.transform.position = new Vector3(level == 0 ? x - 3 : x + 4, 6 * level);
        }
        MapScenes.Terrain("UpperFloor", x + 8.8f, 5.5f, 15, 1);
    }
}
