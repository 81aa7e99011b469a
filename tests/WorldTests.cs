/*
 * Runs world interactions in the game's maps and checks the rules behind dialogs and map saves.
 * WorldTests starts each case through Play, which writes a save leaving the player at a chosen map
 * and position and then continues it. Talk reads any dialog to its end, and Saved reads one map's
 * record back from the save. Most tests step inputs, wait with RunUntil on a flag or state, and
 * check inventory, NPC progress, machine states and what the save holds. WorldRuleTests builds
 * DialogNode trees and MapData records directly and loads no scene.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The world jobs in the maps the host builds: NPCs and radios, PC, recording, elevator, portal,
/// machines, the home, the execute room and what a map saves.
/// </summary>
public class WorldTests : GameTest
{
    private static DialogPage Dialog => GameUI.Instance.dialogPage;
    /// <summary>
    /// A dialog counts as running while the page's private dialogger field is set.
    /// </summary>
    private static bool Talking => Build.Get(Dialog, "dialogger") != null;

    private static T Find<T>(string name = null) where T : Component
    {
        // With no name, the first object carrying T wins; First throws when nothing matches, so a
        // wrong name fails the test at once.
        return StandIn.AllObjects().Where(go => name == null || go.name == name).Select(go => go.GetComponent<T>()).First(c => c != null);
    }

    /// <summary>
    /// Continues a save left in the map with the player at x (and y).
    /// </summary>
    private void Play(MapIndex map, float x, float y = 0)
    {
        // Sets the map the save was left in and the player's position in that map's record.
        WriteSave(data =>
        {
            data.leaveMapIndex = map;
            data.mapDatas[(int)map].playerPos = new Vector3(x, y, 0);
        });
        ToMainMenu();
        EnterGame(newGame: false);
        Do("wait 0.2");
    }

    /// <summary>
    /// Reads the dialog that opens to its end, each typed sentence passed on with E, a click or
    /// Escape in turn.
    /// </summary>
    private void Talk()
    {
        // Fails if no dialog opens within 10 seconds.
        Assert.True(RunUntil(() => Talking, 10));
        var keys = new[] { "E", "Mouse0", "Escape" };
        // The keys cycle by i % 3 (E, Mouse0, Escape, then E again), so each way of moving on gets
        // used.
        for (int i = 0; Talking; i++)
        {
            // Waits until the current sentence is fully typed, or the dialog has closed by itself,
            // before pressing anything.
            RunUntil(() => (bool)Build.Get(Dialog, "finished") || !Talking, 20);
            if (Talking) Do("key " + keys[i % 3], "wait 0.05");
        }
    }

    /// <summary>
    /// Indexes mapDatas by the enum's value.
    /// </summary>
    private MapData Saved(MapIndex map) => ReadSave().mapDatas[(int)map];

    [Fact]
    public void Npc1WalksThePlayerUpTalksAndGivesNotesAndReportForItsBrain()
    {
        Play(MapIndex.EnergyStation, 455);
        // Walking to 459.3 starts the NPC's scene, which moves the player on to about 459.86
        // inside the interactive animation.
        WalkTo(459.3f);
        Assert.True(RunUntil(() => P.actionFlag.Has(ActionFlag.InInteractiveAnimation), 3));
        Assert.Equal(459.86, X, 0.2);
        Talk();
        // The player is hidden right after the talk and shown again within 5 seconds.
        Assert.True(P.actionFlag.Has(ActionFlag.Hide));
        Assert.True(RunUntil(() => !P.actionFlag.Has(ActionFlag.Hide), 5));

        // The items arrive in order, B1 then B2; the NPC's saved progress becomes 1, and the saved
        // item list holds both.
        Assert.Equal(new[] { "B1", "B2" }, P.inventory.itemList.Select(v => v.name));
        Assert.Equal(1, Saved(MapIndex.EnergyStation).npcs[NpcType.Npc1]);
        Assert.Equal(2, ReadSave().playerData.itemDatas.Count);
    }

    [Fact]
    public void Npc2TalksGivesTheTapeOpensThePhotoAndGivesTheHudBack()
    {
        Play(MapIndex.EnergyStation, 40);
        var photo = Find<ValuableWorldItem>("B5");
        // The photo starts disabled and is enabled by this NPC's talk.
        Assert.True(photo.flag.Has(WorldTrigger.Flag.Disable));
        WalkTo(42.3f);
        Talk();
        Do("wait 2");

        Assert.False(P.actionFlag.Has(ActionFlag.InInteractiveAnimation));
        // After the talk the HUD canvas group is back at full alpha.
        Assert.Equal(1, ((CanvasGroup)Build.Get(Find<PlayerUI>(), "uiCanvasGroup")).alpha);
        Assert.Contains(P.inventory.itemList, v => v.name == "B3");
        Assert.False(photo.flag.Has(WorldTrigger.Flag.Disable));
        Assert.Equal(1, Saved(MapIndex.EnergyStation).npcs[NpcType.Npc2]);
    }

    [Fact]
    public void Npc3PausesTheTalkForItsScenesLeavesAndGivesTheSample()
    {
        Play(MapIndex.DefensiveBase, 0);
        WalkTo(8.5f);
        Talk();
        Do("wait 0.5");

        // Four "Trigger at" log lines mean four triggers fired during this talk.
        Assert.Equal(4, StandIn.logs.Count(l => l.StartsWith("Trigger at")));
        Assert.Contains(P.inventory.itemList, v => v.name == "B4");
        Assert.False(P.actionFlag.Has(ActionFlag.InInteractiveAnimation) || P.actionFlag.Has(ActionFlag.Hide));
        // Npc3 has moved to x 20 by the end.
        Assert.Equal(20, Find<Npc3>().transform.position.x);
        Assert.Equal(1, Saved(MapIndex.DefensiveBase).npcs[NpcType.Npc3]);
    }

    [Fact]
    public void RadioCallsPlayWhileThePlayerMovesOnceEach()
    {
        Play(MapIndex.EnergyStation, 0);
        WalkTo(3);
        // The call opens while the state stays GamePlay.
        Assert.True(RunUntil(() => Talking, 3));
        Assert.True(GameState.Is(GameState.GamePlay));
        Assert.True(RunUntil(() => !Talking, 15));
        WalkTo(23);
        Assert.True(RunUntil(() => Talking, 3));
        Assert.True(RunUntil(() => !Talking, 15));
        // Walking back over the first call's spot starts nothing: both radio colliders are off,
        // and each radio's saved progress is 1.
        WalkTo(2);

        Assert.False(Talking);
        Assert.False(Find<NpcRadio>().coll.enabled);
        Assert.False(Find<Npc2Radio>().coll.enabled);
        var npcs = Saved(MapIndex.EnergyStation).npcs;
        Assert.Equal(1, npcs[NpcType.Npc3Radio]);
        Assert.Equal(1, npcs[NpcType.Npc2Radio]);
    }

    [Fact]
    public void ARadioCallClosedWithQuitTypesNoMore()
    {
        Play(MapIndex.EnergyStation, 0);
        WalkTo(3);
        Assert.True(RunUntil(() => Talking, 3));
        // The string Click returns is compared, so a missed button fails here.
        Assert.Equal("clicked quitBtn", Click("quitBtn"));
        Assert.True(RunUntil(() => !Talking, 1));

        var text = (TMPro.TextMeshProUGUI)Build.Get(Dialog, "dialogText");
        // Polls by wall-clock time for 2.5 seconds; any character typed after the close fails the
        // Equal.
        for (var end = DateTime.Now.AddSeconds(2.5); DateTime.Now < end; )
        {
            Do("wait 0.05");
            Assert.Equal("", text.text);
        }
    }

    [Fact]
    public void PcShowsItsLogWithAPortraitAndFreesTheTerminal()
    {
        Play(MapIndex.OriginalLab, 66);
        var pc = Find<Pc>();
        Do("key E");
        RunUntil(() => (bool)Build.Get(Dialog, "finished"), 5);
        // Only once typing has finished does the text hold the full log line, with the pcIcon
        // portrait.
        Assert.Equal("LOG 12: Power restored.", ((TMPro.TMP_Text)Build.Get(Dialog, "dialogText")).text);
        Assert.Equal("pcIcon", ((Image)Build.Get(Dialog, "characterIconImage")).sprite.name);
        Talk();

        Assert.True(GameState.Is(GameState.GamePlay));
        // The terminal stays in use for a while after the dialog and is free after 1.7 more
        // seconds.
        Assert.True(pc.flag.Has(WorldTrigger.Flag.Using));
        Do("wait 1.7");
        Assert.False(pc.flag.Has(WorldTrigger.Flag.Using));
    }

    [Fact]
    public void RecordingPlaysWithoutPortraitAndCanBePlayedAgain()
    {
        Play(MapIndex.OriginalLab, 70);
        var recording = Find<Recording>();
        Do("key E");
        Assert.True(RunUntil(() => Talking, 3));
        // A recording shows no portrait: its icon image is disabled.
        Assert.False(((Image)Build.Get(Dialog, "characterIconImage")).enabled);
        Talk();
        Do("wait 1.2");

        Assert.False(recording.flag.Has(WorldTrigger.Flag.Using));
        // Once Using is cleared, E plays the recording again.
        Do("key E");
        Assert.True(RunUntil(() => Talking, 3));
    }

    [Fact]
    public void ElevatorComesToItsPanelAndRidesWithWAndS()
    {
        // Starts on the upper floor at y 6; E at the panel calls the elevator to level 1.
        Play(MapIndex.OriginalLab, 84, 6);
        var elevator = Find<Elevator>();
        var panels = elevator.GetComponentsInChildren<ElevatorPanel>();
        Do("key E");
        Assert.True(RunUntil(() => elevator.currentLevel == 1, 10));
        Do("wait 1.2");
        Assert.Equal(Elevator.State.Idle, Build.Get(elevator, "state"));
        // At rest on level 1, the panel at index 1 is disabled.
        Assert.True(panels[1].flag.Has(WorldTrigger.Flag.Disable));
        Assert.False(panels[0].flag.Has(WorldTrigger.Flag.Disable | WorldTrigger.Flag.Using));

        WalkTo(80.4f);
        // From inside at 80.4, S takes the elevator and the player down to y 0; W later brings
        // both back to y 6.
        Do("key S");
        Assert.True(RunUntil(() => elevator.currentLevel == 0, 10));
        Assert.Equal(0, P.transform.position.y, 0.05);
        Do("key Space", "wait 1.2", "key W");
        Assert.True(RunUntil(() => elevator.currentLevel == 1, 10));
        Assert.Equal(6, P.transform.position.y, 0.05);

        // Off the upper floor's end the player falls 6 onto the floor, which hurts.
        float hp = P.HP;
        WalkTo(97, 0.3f);
        Assert.True(RunUntil(() => P.HP < hp, 3));
    }

    [Fact]
    public void PortalTakesThePlayerThroughTheBlackScreenAndBack()
    {
        Play(MapIndex.EnergyStation, 56);
        var black = Page<BlackScreenPage>();
        Do("key E");
        // The black screen opens and the state is Transporting until the player arrives at 440.
        Assert.True(RunUntil(() => IsOpen(black), 2));
        Assert.True(GameState.Is(GameState.Transporting));
        Assert.True(RunUntil(() => GameState.Is(GameState.GamePlay), 5));
        Assert.Equal(440, X);
        Assert.False(IsOpen(black));

        // After 1.6 seconds, E at the arrival point returns the player to 56.
        Do("wait 1.6", "key E");
        Assert.True(RunUntil(() => Math.Abs(X - 56) < 0.01 && GameState.Is(GameState.GamePlay), 5));
    }

    [Fact]
    public void SaveMachineWakesNearThePlayerAndSavesTheMap()
    {
        Play(MapIndex.OriginalLab, 36);
        var machine = Find<SaveMachine>();
        // The machine sleeps until the player comes near 45.5.
        Assert.Equal(Machine.State.Sleep, machine.state);
        WalkTo(45.5f);
        Assert.True(RunUntil(() => machine.state == Machine.State.Running, 3));
        // E hides the player; once the machine is Running again, the player shows and the saved x
        // matches the current X.
        Do("key E");
        Assert.True(P.actionFlag.Has(ActionFlag.Hide));
        Assert.True(RunUntil(() => machine.state == Machine.State.Running, 5));

        Assert.False(P.actionFlag.Has(ActionFlag.Hide));
        Assert.Equal(X, Saved(MapIndex.OriginalLab).playerPos.x, 0.01);
    }

    [Fact]
    public void LevelTransportMachineChargesSavesTheBonfireThenTakesThePlayerHome()
    {
        Play(MapIndex.OriginalLab, 60);
        var machine = Find<TransportMachine_Level>();
        Do("key E");
        Assert.True(P.actionFlag.Has(ActionFlag.Hide));
        // The bonfire flag is saved the moment E is pressed, before the machine has finished.
        Assert.True(Saved(MapIndex.OriginalLab).mapFlag.Has(MapFlag.BonfireTrigger));
        Assert.True(RunUntil(() => machine.state == Machine.State.Running, 5));
        Assert.False(P.actionFlag.Has(ActionFlag.Hide));

        // A second E on the running machine starts loading Home0, where the player becomes the
        // Home type.
        Do("key E");
        Assert.True(GameState.Is(GameState.LoadingScene));
        Assert.True(RunUntil(() => IsLoaded("Home0") && GameState.Is(GameState.GamePlay), 20));
        Assert.Equal(Player.PlayerType.Home, P.playerType);
    }

    [Fact]
    public void HomeTransportMachineOpensTheLevelSelectWhichLoadsTheChosenMap()
    {
        Play(MapIndex.Home, -12);
        Do("key E", "wait 0.5");
        Assert.True(IsOpen(Page<LevelSelectPage>()));
        // The chosen map replaces Home0 instead of loading beside it.
        Click("defensiveBaseBtn");
        Assert.True(RunUntil(() => IsLoaded("DefensiveBase0") && GameState.Is(GameState.GamePlay), 20));
        Assert.False(IsLoaded("Home0"));
    }

    [Fact]
    public void HomeActionsRunAndEndAndTheMirrorAndMouseShowTheirPictures()
    {
        Play(MapIndex.Home, 5);
        // The first E switches the home skin to R18 within 2.2 seconds; a second E switches back
        // to Normal and leaves the animation; a third starts a new one.
        Do("key E", "wait 2.2");
        Assert.Equal(Player.SkinType.R18, P.homeSkinType);
        Do("wait 1.6", "key E");
        Assert.Equal(Player.SkinType.Normal, P.homeSkinType);
        Assert.False(P.actionFlag.Has(ActionFlag.InInteractiveAnimation));
        Do("wait 1.6", "key E");
        Assert.True(P.actionFlag.Has(ActionFlag.InInteractiveAnimation));
        Do("wait 2.2");

        // At each spot E snaps the player to the listed x (12.53 for the second), and the
        // animation ends within 3.2 seconds.
        foreach (var (x, at) in new[] { (8f, 8f), (12.5f, 12.53f), (15, 15) })
        {
            WalkTo(x);
            Do("key E");
            Assert.True(P.actionFlag.Has(ActionFlag.InInteractiveAnimation));
            Assert.Equal(at, X, 0.05);
            Do("wait 3.2");
            Assert.False(P.actionFlag.Has(ActionFlag.InInteractiveAnimation));
        }

        var display = Page<ItemDisplayPage>();
        // The mirror and the mouse each open the item display with their own picture, and E closes
        // it after 1.2 seconds.
        foreach (var (x, picture) in new[] { (-2f, "MirrorPicture"), (-6f, "MousePicture") })
        {
            WalkTo(x);
            Do("key E", "wait 0.3");
            Assert.True(IsOpen(display));
            Assert.Equal(picture, ((Image)Build.Get(display, "iconImage")).sprite.name);
            Do("wait 1.2", "key E", "wait 0.3");
            Assert.False(IsOpen(display));
        }
    }

    [Fact]
    public void SleepingOpensTheExecuteRoomWhichShowsEachTypeAndHandsThePlayerBack()
    {
        Play(MapIndex.Home, 19.3f);
        Do("key E");
        Assert.True(RunUntil(() => GameState.Is(GameState.ExecuteRoom), 3));
        var room = Page<ExecuteRoomPage>();
        Do("wait 0.3");
        Assert.True(IsOpen(room));
        // Before any button is pressed, no execute display is active.
        Assert.DoesNotContain(ExecuteRoomDisplay.displays, d => d.gameObject.activeSelf);

        foreach (var type in new[] { "M1", "M2", "M3", "M4", "M5", "M6", "T1", "T2" })
        {
            // Each button shows exactly its own display and locks the camera on.
            Assert.Equal("clicked " + type.ToLower() + "Btn", Click(type.ToLower() + "Btn"));
            var shown = Assert.Single(ExecuteRoomDisplay.displays, d => d.gameObject.activeSelf);
            Assert.Equal(type, shown.type.ToString());
            Assert.Equal(GameCameraOld.State.LockingOn, Engine.gameCamera.state);
        }
        // The quit button under executeDisplay hands control back: GamePlay, page closed,
        // animation off, camera Idle.
        Click("executeDisplay/quitBtn");
        Do("wait 0.5");

        Assert.True(GameState.Is(GameState.GamePlay));
        Assert.False(IsOpen(room));
        Assert.False(P.actionFlag.Has(ActionFlag.InInteractiveAnimation));
        Assert.Equal(GameCameraOld.State.Idle, Engine.gameCamera.state);
    }

    [Fact]
    public void NpcTransportTriggerMovesNpc3OnAndShowsIt()
    {
        Play(MapIndex.DefensiveBase, 26);
        var npc3 = Find<Npc3>();
        WalkTo(27.6f);

        // Crossing 27.6 moves Npc3 to x 34, turns on its collider and animator object, and starts
        // its progress at 0.
        Assert.Equal(34, npc3.transform.position.x);
        Assert.True(npc3.coll.enabled && npc3.animator.gameObject.activeSelf);
        Assert.Equal(0, npc3.ProcessIndex);
    }

    [Fact]
    public void WhatAMapSavesIsRestoredWhenItLoadsAgain()
    {
        // Map 0 gets the bonfire flag and a drop at x 30; map 2 gets a player position of 47.5 and
        // progress 1 for Npc2 and both radios.
        WriteSave(data =>
        {
            data.mapDatas[0].mapFlag = MapFlag.BonfireTrigger;
            data.mapDatas[0].drops[Guid.NewGuid().ToString()] = new DropWeaponData { weaponData = Values.sg, position = new Vector2(30, 0) };
            var station = data.mapDatas[2];
            station.playerPos = new Vector3(47.5f, 0, 0);
            station.npcs[NpcType.Npc2] = 1;
            station.npcs[NpcType.Npc2Radio] = 1;
            station.npcs[NpcType.Npc3Radio] = 1;
        });
        ToMainMenu();
        EnterGame(newGame: false);
        // With the bonfire flag, the transport machine starts Running, and the drop is spawned
        // once at x 30.
        Assert.Equal(Machine.State.Running, Find<TransportMachine_Level>().state);
        Assert.Single(StandIn.AllObjects(), go => go.GetComponent<WorldWeapon>() != null && go.transform.position.x == 30);

        Engine.Instance.SwitchScene(SceneIndex.EnergyStation);
        RunUntil(() => GameState.Is(GameState.GamePlay) && IsLoaded("EnergyStation0"), 15);
        // The saved radio progress keeps their colliders off, and Npc2 comes back at progress 1.
        Assert.False(Find<NpcRadio>().coll.enabled || Find<Npc2Radio>().coll.enabled);
        Assert.Equal(1, Find<Npc2>().ProcessIndex);
        // With Npc2 past its talk, the B5 photo near 47.5 can be picked up.
        Do("wait 0.2", "key E", "wait 0.3");
        Assert.Contains(P.inventory.itemList, v => v.name == "B5");
        Saves.Instance.SaveMap();
        var saved = Saved(MapIndex.EnergyStation);
        // The map then saves three NPC records and one picked world item.
        Assert.Equal(3, saved.npcs.Count);
        Assert.True(Assert.Single(saved.worldItems).Value);

        Engine.Instance.SwitchScene(SceneIndex.EnergyStation);
        RunUntil(() => GameState.Is(GameState.GamePlay), 15);
        Do("wait 0.2");
        // On the next load the picked photo stays hidden.
        Assert.False(Find<ValuableWorldItem>("B5").gameObject.activeSelf);
        Assert.Equal(1, Find<Npc2>().ProcessIndex);
        Assert.False(Find<NpcRadio>().coll.enabled);
    }
}

/// <summary>
/// The dialog tree, the dialog data and the map data's save lines.
/// </summary>
public class WorldRuleTests : TestBase
{
    [Fact]
    public void DialogTreeRunsTheTriggerAtItsStageAndSentenceOnly()
    {
        // Stage 0 holds a trigger at sentence 3 with the default result, which gives Pause, and
        // one at 5 that gives Close. Only an exact stage and sentence runs a trigger; a mismatch,
        // an extra index or too few indices give Continue. Each trigger therefore runs once: 1 +
        // 10 = 11.
        int runs = 0;
        var tree = new DialogNode();
        var stage = new DialogNode();
        stage.AddChild(3, new DialogTrigger(() => runs++));
        stage.AddChild(5, new DialogTrigger(() => runs += 10, DialogResult.Close));
        tree.AddChild(0, stage);

        Assert.Equal(DialogResult.Pause, tree.Process(0, 3));
        Assert.Equal(DialogResult.Close, tree.Process(0, 5));
        Assert.Equal(DialogResult.Continue, tree.Process(0, 4));
        Assert.Equal(DialogResult.Continue, tree.Process(1, 3));
        Assert.Equal(DialogResult.Continue, tree.Process(0, 3, 1));
        Assert.Equal(DialogResult.Continue, tree.Process(0));
        Assert.Equal(DialogResult.Continue, tree.Process());
        Assert.Equal(11, runs);
    }

    [Fact]
    public void EveryDialogSentenceHasTextInEachLanguage()
    {
        // Loads all assets first; every sentence of every DialogSO must have text in each of the
        // four languages.
        GameAssets.Load();
        var dialogs = GameAssets.All<DialogSO>().ToList();
        Assert.NotEmpty(dialogs);
        foreach (var language in new[] { Language.English, Language.SimplifiedChinese, Language.Japanese, Language.TraditionalChinese })
        {
            Assert.All(dialogs.SelectMany(d => Enumerable.Range(0, d.sentences.Length).Select(i => d.GetDialogInfo(i, language))),
                info => Assert.False(string.IsNullOrEmpty(info.text)));
        }
        // An index one past the end gives null text instead of throwing.
        Assert.Null(dialogs[0].GetDialogInfo(dialogs[0].sentences.Length).text);
        // Npc3's three dialogs hold 16, 5 and 9 sentences.
        Assert.Equal(new[] { 16, 5, 9 }, GameAssets.Get<NpcSO>("Npc3").dialogs.Select(d => d.sentences.Length));
    }

    [Fact]
    public void MapDataWritesOneLinePerRecordAndClearingKeepsTheFlagsButHasPlayed()
    {
        var map = MapData.InitData(MapIndex.EnergyStation);
        map.mapFlag = MapFlag.HasPlayed | MapFlag.BonfireTrigger;
        map.worldItems["photo"] = true;
        map.elevators["lift"] = 1;
        map.npcs[NpcType.Npc3] = 2;
        map.drops["drop"] = new DropWeaponData { weaponData = Values.sg, position = new Vector2(1.5f, 2) };

        // Serialize writes one CONFIG line, one WEAPON line per weapon and one line per item,
        // elevator, NPC and drop, between start and end markers.
        var lines = map.Serialize();
        Assert.Equal(new[]
        {
            "MAP_DATA_START",
            "CONFIG,mapIndex,EnergyStation,mapFlag,5,playerStatus,10,0,1,playerPos,0,0,0,playerWeapon,0,3",
            "WEAPON,0,12,180,False", "ITEM,photo,True", "ELEAVTOR,lift,1", "NPC,Npc3,2",
            "DROP_WEAPON,drop,1.5,2,Weapon_SG99,6,36,False", "MAP_DATA_END"
        }, lines);
        // A blank line and an unknown record after the end marker do not break reading.
        var read = MapData.Deserialize(lines.Concat(new[] { "", "SOMETHING,else" }).ToList());
        Assert.Equal(2, read.npcs[NpcType.Npc3]);

        // ClearMapData drops HasPlayed but keeps BonfireTrigger, empties every record map and
        // leaves a single pistol in the weapons.
        read.ClearMapData();
        Assert.Equal(MapFlag.BonfireTrigger, read.mapFlag);
        Assert.Equal(0, read.npcs.Count + read.worldItems.Count + read.elevators.Count + read.drops.Count);
        Assert.Equal(ItemUniqueType.Weapon_Pistol, Assert.Single(read.weaponDatas).uniqueType);
    }
}
