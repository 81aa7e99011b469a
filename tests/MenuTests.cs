/*
 * Tests the options, exit and link buttons of the main menu, the pause menu, the inventory and
 * item pages, and the collection file. Pause and inventory tests write a save first and continue
 * it, so they begin in play on the map that save leaves. Event handlers added in a test are
 * removed in a finally block so they do not outlive it.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Localization.Settings;
using Xunit;

public class MenuTests : GameTest
{
    private static float Decibel(string name)
    {
        // Reads a mixer parameter in decibels, by the name GameAudio gives.
        GameUI.Instance.masterMixer.GetFloat(name, out float value);
        return value;
    }

    [Fact]
    public void OptionsAreAppliedSavedOnCloseAndReadAtTheNextStart()
    {
        int languageEvents = 0;
        System.Action<Language> count = _ => languageEvents++;
        Events.onLanguageChanged += count;
        try
        {
            ToMainMenu();
            Click("mainMenu/btnsCanvasgroup/optionBtn");
            // Values go through the host's set command. As the asserts show, dropdown index 4 is
            // 720p and index 2 is Japanese.
            Do("wait 0.3", "set masterSlider 0.1", "set sfxSlider 0.5", "set fullScreenToggle true",
               "set disableExecuteAnimationToggle true", "set resolutionDropdown 4", "set languageDropDown 2");

            // Slider 0.1 gives about -20 dB, since 20·log10(0.1) = -20.
            Assert.Equal(-20, Decibel(GameAudio.MasterVolumeName), 3);
            Assert.True(Screen.fullScreen);
            Assert.Equal(1280, Screen.width);
            Assert.Equal("ja", LocalizationSettings.SelectedLocale.Identifier.Code);
            Assert.True(languageEvents > 0);
            // Options apply at once, but Japanese is not yet saved while the page is open.
            Assert.False(File.Exists(GameConfig.SavePath) && File.ReadAllText(GameConfig.SavePath).Contains("Japanese"));

            Do("key Escape", "wait 0.3");
            var lines = File.ReadAllLines(GameConfig.SavePath);
            Assert.Equal("0.1", lines[2]);
            Assert.Equal("True", lines[10]);
            Assert.Equal("_720p", lines[12]);
            Assert.Equal("True", lines[14]);
            Assert.Equal("Japanese", lines[18]);
        }
        finally
        {
            Events.onLanguageChanged -= count;
        }

        // The in-memory volume is set to 1, so only the file can bring back -20, and the restarted
        // host must apply it.
        GameConfig.masterVolume = 1;
        GameConfig.Load();
        GameHost.Start(DataPath);
        StandIn.Frame(GameHost.FrameTime);
        Assert.Equal(-20, Decibel(GameAudio.MasterVolumeName), 3);
        Assert.True(GameConfig.disableExecuteAnimation);
        // Puts the language and locale back to English, so Japanese does not stay selected after
        // this test.
        GameConfig.language = Language.English;
        LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.Locales[0];
    }

    [Fact]
    public void ExitPageQuitsOrCloses()
    {
        ToMainMenu();
        Do("key Escape", "wait 0.3");
        Assert.True(IsOpen(Page<ExitGamePage>()));
        Click("exitGamePage/noBtn");
        Do("wait 0.3");
        Assert.False(IsOpen(Page<ExitGamePage>()));

        Click("exitBtn");
        Do("wait 0.3");
        Click("exitGamePage/yesBtn");
        // Yes asks the application to quit, which is recorded as quitRequested.
        Assert.True(StandIn.quitRequested);
    }

    [Fact]
    public void LinkButtonsOpenTheirAddresses()
    {
        ToMainMenu();
        foreach (var button in new[] { "cienBtn", "twitterBtn", "patreonBtn" }) Click(button);

        // Each of the three buttons logs one OpenURL with an https address.
        Assert.Equal(3, StandIn.logs.Count(l => l.StartsWith("OpenURL: https://")));
    }
}

public class PauseMenuTests : GameTest
{
    private void Continue(bool arrivedHome)
    {
        // The save's hasArrivedHome flag decides whether the pause menu shows the return-home
        // button.
        WriteSave(data => data.hasArrivedHome = arrivedHome);
        ToMainMenu();
        EnterGame(newGame: false);
    }

    [Fact]
    public void EscapeOpensThePauseMenuAndClosingRestoresPlay()
    {
        Continue(arrivedHome: false);
        Do("key Escape", "wait 0.3");
        Assert.True(IsOpen(Page<MenuPage>()));
        Assert.True(GameState.Is(GameState.Option));
        Assert.False(StandIn.Find("returnToHomeBtn").activeSelf);

        Do("key Escape", "wait 0.3");
        Assert.False(IsOpen(Page<MenuPage>()));
        Assert.True(GameState.Is(GameState.GamePlay));
    }

    [Fact]
    public void QuitToMenuLoadsTheMainMenu()
    {
        Continue(arrivedHome: false);
        Do("key Escape", "wait 0.3", "click quitToMenuBtn", "wait 0.3", "click quitToMenuPage/yesBtn");
        RunUntil(() => GameState.Is(GameState.MainMenu));

        Assert.True(IsLoaded("MainMenu"));
        Assert.False(IsLoaded("GamePlay"));
    }

    [Fact]
    public void ReturnHomeLoadsHomeOnceHomeWasReached()
    {
        Continue(arrivedHome: true);
        Do("key Escape", "wait 0.3");
        Assert.True(StandIn.Find("returnToHomeBtn").activeSelf);

        Do("click returnToHomeBtn", "wait 0.3", "click returnHomeAskPage/yesBtn");
        RunUntil(() => IsLoaded("Home0") && GameState.Is(GameState.GamePlay), 15);

        Assert.False(IsLoaded("OriginalLab0"));
        // After the return, the save records Home as the map left, and at Home the button is
        // hidden again.
        Assert.Equal(MapIndex.Home, ReadSave().leaveMapIndex);
        Do("key Escape", "wait 0.3");
        Assert.False(StandIn.Find("returnToHomeBtn").activeSelf);
    }

    [Fact]
    public void SwitchingSceneRestoresTheSaveIntoTheMapAndRecordsIt()
    {
        // The save leaves the player in OriginalLab, so SwitchScene must unload it, load Home and
        // place a new player at the saved x -4.
        WriteSave(data => data.mapDatas[(int)MapIndex.Home].playerPos = new Vector3(-4, 0, 0));
        ToMainMenu();
        EnterGame(newGame: false);
        var firstPlayer = Engine.player;

        Engine.Instance.SwitchScene(SceneIndex.Home);
        RunUntil(() => IsLoaded("Home0") && GameState.Is(GameState.GamePlay), 15);

        Assert.False(IsLoaded("OriginalLab0") || IsLoaded("OriginalLab1"));
        Assert.True(IsLoaded("GamePlay") && IsLoaded("Home1"));
        Assert.NotSame(firstPlayer, Engine.player);
        Assert.Equal(-4, Engine.player.transform.position.x, 2);
        var save = ReadSave();
        Assert.Equal(MapIndex.Home, save.leaveMapIndex);
        Assert.True(save.hasArrivedHome);
    }
}

public class InventoryTests : GameTest
{
    public InventoryTests()
    {
        WriteSave(data => data.playerData.itemDatas.AddRange(new[] { ItemUniqueType.B1, ItemUniqueType.B2, ItemUniqueType.B3 }.Select(t => new ItemData(t, 1))));
        ToMainMenu();
        EnterGame(newGame: false);
    }

    [Fact]
    public void TabShowsTheSavedItemsAndClickingOneShowsItsText()
    {
        Do("key Tab", "wait 0.3");
        var inventory = Page<InventoryPage>();
        Assert.True(IsOpen(inventory));
        Assert.Equal(3, inventory.GetComponentsInChildren<UI_ItemIcon>().Length);

        Do("click iconBtn 2", "wait 0.3");
        Assert.Equal(InventoryPage.PageState.ItemDisplay, inventory.state);
        Assert.Equal("Lab report", inventory.inventoryItemDisplay.GetComponentInChildren<TMPro.TMP_Text>().text);

        Do("key Escape", "wait 0.3", "key Tab", "wait 0.3");
        Assert.False(IsOpen(inventory));
        Assert.True(GameState.Is(GameState.GamePlay));
    }

    [Fact]
    public void PickedUpItemsAreShownInTurn()
    {
        // B2 and B3 are already in the save, so this checks the display queue rather than new
        // entries.
        Engine.player.Pickup(GameAssets.Get<ValuableSO>("B2"));
        Engine.player.Pickup(GameAssets.Get<ValuableSO>("B3"));
        Do("wait 0.3");
        var display = Page<ItemDisplayPage>();
        var text = display.GetComponentsInChildren<TMPro.TMP_Text>().First(t => t.name == "text");
        Assert.True(IsOpen(display));
        Assert.Equal("Lab report", text.text);

        // E pressed 0.3 s after the page opens does not advance it. After a further second, E
        // moves to the second item, and the last E closes the page.
        Do("key E", "wait 0.3");
        Assert.Equal("Lab report", text.text);
        Do("wait 1", "key E", "wait 0.5");
        Assert.Equal("Voice recording", text.text);
        Do("wait 1.2", "key E", "wait 0.5");
        Assert.False(IsOpen(display));
        // Still three entries: picking up B2 and B3 again adds none to the saved list.
        Assert.Equal(3, ReadSave().playerData.itemDatas.Count);
    }
}

public class CollectionTests : TestBase
{
    [Fact]
    public void CollectedTypesAreWrittenAndReadBack()
    {
        GameCollection.Collections.Clear();
        GameCollection.Collect(CollectionType.T1);
        GameCollection.Collect(CollectionType.M3);
        // Collecting T1 a second time writes nothing new, and the file keeps the order of first
        // collection.
        GameCollection.Collect(CollectionType.T1);

        Assert.Equal(new[] { "GAME_COLLECTION", "T1", "M3" }, File.ReadAllLines(GameCollection.SavePath));

        GameCollection.Collections.Clear();
        // Load is private and static, so it is called through reflection after the list is
        // cleared.
        typeof(GameCollection).GetMethod("Load", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, null);
        Assert.Equal(new[] { CollectionType.T1, CollectionType.M3 }, GameCollection.Collections);
    }
}
