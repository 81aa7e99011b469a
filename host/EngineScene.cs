/*
 * Assembles the Engine scene: a root object with the shared game systems and audio, an
 * EventSystem, and the GameUI canvas, with each page built as a direct child of the canvas.
 * SceneGroups and Items turn the loaded asset lists into arrays indexed by enum value, and
 * SceneLoader and Saves read those arrays by position. ClosePages is handed to Build.Then rather
 * than called inline, so the page list is gathered in that later step.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Localization.Components;
using UnityEngine.UI;

/// <summary>
/// The persistent "Engine" scene: the game's systems and the GameUI canvas with every page.
/// </summary>
public static class EngineScene
{
    public static void Make()
    {
        var root = Build.Obj("Engine");
        Build.Share(Build.Add<GameState>(root));
        Build.Share(Build.Add<Engine>(root));
        Build.Share(Build.Add<SceneLoader>(root, "sceneGroups", SceneGroups()));
        Build.Share(Build.Add<Saves>(root, "allItems", Items(), "worldWeaponTemplate", MapScenes.WeaponTemplate()));
        Build.Share(Build.Add<GameAudio>(root));
        Build.Add<AudioLibrary>(root, "sounds", Build.Sounds(AudioType.OneShot,
            "button", "openInventory", "closeInventory", "itemDisplay", "pcStart", "pcEnd", "zoomIn", "zoomOut"));
        Build.Add<EventSystem>(Build.Obj("EventSystem"));

        var canvas = Build.UI("GameUI");
        Build.Add<Canvas>(canvas);
        var ui = Build.Share(Build.Add<GameUI>(canvas));

        // Pages that other pages point at stand beside them, not inside them.
        var slotPage = Page<GameSaveSlotPage>(canvas, "gameSaveSlotPage");
        // The save slot sits inside the slot page, and its TextMeshProUGUI and LocalizeStringEvent
        // share one child object named text.
        var slot = Build.Share(Build.Add<GameSaveSlot>(Build.Obj("gameSaveSlot", slotPage.transform)));
        var slotText = Build.Obj("text", slot.transform);
        Build.Set(slot, "text", Build.Add<TextMeshProUGUI>(slotText), "stringEvent", Build.Add<LocalizeStringEvent>(slotText));
        Build.Add<NewGameSlot>(Build.Obj("newGameSlot", slotPage.transform));
        Page<ClearSaveAskPage>(canvas, "clearSaveAskPage");
        Page<ReturnHomeAskPage>(canvas, "returnHomeAskPage");
        var loading = Page<LoadingProgressPage>(canvas, "loadingProgressPage");
        Build.Add<RawImage>(Build.Obj("progressBar", loading.transform));
        var option = Page<OptionPage>(canvas, "optionPage");
        // The dropdown lists these names in this order, so an option's index is its position in
        // this array.
        var languages = new[] { "English", "简体中文", "日本語", "繁體中文" };
        Build.Set(option, "languageDropDown", Build.Add<TMP_Dropdown>(Build.Obj("languageDropDown", option.transform),
            "options", languages.Select(l => new TMP_Dropdown.OptionData { text = l }).ToList()));
        var executeRoom = Page<ExecuteRoomPage>(canvas, "executeRoomPage");
        Build.Add<UI_ExecuteDisplay>(Build.Obj("executeDisplay", executeRoom.transform));
        var levelSelect = Page<LevelSelectPage>(canvas, "levelSelectPage");
        LevelButton(levelSelect, "originalLabBtn", SceneIndex.OriginalLab);
        LevelButton(levelSelect, "energyStationBtn", SceneIndex.EnergyStation);
        LevelButton(levelSelect, "defensiveBaseBtn", SceneIndex.DefensiveBase);
        Build.Then(() => ClosePages(ui));
    }

    /// <summary>
    /// After the fields are filled: GameUI lists every page, and the pages are saved closed.
    /// </summary>
    private static void ClosePages(GameUI ui)
    {
        // Passing true includes inactive children, so pages that are already switched off are
        // still listed and closed.
        ui.pages = ui.GetComponentsInChildren<UIPage>(true);
        foreach (var page in ui.pages)
        {
            // Alpha goes to zero as well as SetEnable(false), so each page starts both invisible
            // and disabled.
            page.canvasGroup.alpha = 0;
            page.SetEnable(false);
        }
    }

    private static T Page<T>(GameObject canvas, string name) where T : UIPage
    {
        return Build.Share(Build.Add<T>(Build.Obj(name, canvas.transform)));
    }

    private static void LevelButton(LevelSelectPage page, string name, SceneIndex sceneIndex)
    {
        var go = Build.Obj(name, page.transform);
        Build.Add<LevelSelectBtn>(go, "btn", Build.Add<Button>(go), "sceneIndex", sceneIndex);
    }

    /// <summary>
    /// The scene groups in SceneIndex order, as SceneLoader indexes them.
    /// </summary>
    private static SceneGroupSO[] SceneGroups()
    {
        // MonsterTest is left out of the array. Max throws on an empty sequence, so at least one
        // other group must exist.
        var groups = GameAssets.All<SceneGroupSO>().Where(g => g.sceneIndex != SceneIndex.MonsterTest).ToArray();
        // The length is the highest index plus one, and any index with no group stays null: groups
        // at 0, 1 and 3 give length 4 with slot 2 empty. If two groups share an index, the one
        // read later is kept.
        var ordered = new SceneGroupSO[groups.Max(g => (int)g.sceneIndex) + 1];
        foreach (var g in groups) ordered[(int)g.sceneIndex] = g;
        return ordered;
    }

    /// <summary>
    /// The items in ItemUniqueType order, as Saves.GetSO indexes them.
    /// </summary>
    private static ItemSO[] Items()
    {
        // The length is the number of enum members, so the values must run from zero without gaps.
        // An item whose type casts past the end throws IndexOutOfRangeException, a repeated type
        // keeps the last item read, and a type with no item leaves null.
        var items = new ItemSO[Enum.GetValues(typeof(ItemUniqueType)).Length];
        foreach (var item in GameAssets.All<ItemSO>()) items[(int)item.uniqueType] = item;
        return items;
    }
}
