/*
 * Keeps the single save file under the persistent data path and the GameData it mirrors. The file
 * is read once at Start. Each game-map scene load copies player data, per-map data and dropped
 * weapons out into the scene through every registered IMapDataSaver, and the save methods copy
 * them back before rewriting the file. Map data is picked by the current scene's MapIndex, and
 * item assets by using ItemUniqueType as an index into allItems.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class Saves : MonoBehaviour
{
    /// <summary>
    /// Static registry filled through AddSaver and RemoveSaver; SaveMap and LoadPlayerMapData visit
    /// every entry.
    /// </summary>
    public static List<IMapDataSaver> dataSavers = new List<IMapDataSaver>();

    public static Saves Instance { get; private set; }

    [SerializeField] private Engine engine;
    [SerializeField] private GameUI ui;
    [SerializeField] private GameAudio audio;
    [SerializeField] private SceneLoader sceneLoader;
    
    public GameData activeGameData;
    
    public ItemSO[] allItems;
    [SerializeField] private WorldItem worldItemTemplate;
    [SerializeField] private WorldWeapon worldWeaponTemplate;

    /// <summary>
    /// Bit flags; All is 1 | 2 | 4 = 7.
    /// </summary>
    public enum PlayerSaveFlag
    {
        None = 0,
        Status = 1,
        Position = 2,
        Inventory = 4,
        All = Status | Position | Inventory,
    }
    
    public const string GameDataName = "data";
    public const string TemplateGameSaveName = "dev_save";
    public const string GameSettingName = "GameConfig";
    public const string GameDataExtension = ".sav";
    public const string GameSettingExtension = ".cfg";

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        LoadGameData();
    }

    private void OnEnable()
    {
        Events.onSceneGroupLoadedStart += OnSceneLoadedStart;
        Events.onSceneGroupLoadedFinish += OnSceneLoaded;
    }

    private void OnDisable()
    {
        Events.onSceneGroupLoadedStart -= OnSceneLoadedStart;
        Events.onSceneGroupLoadedFinish -= OnSceneLoaded;
    }

    private void OnSceneLoadedStart(SceneGroupSO group)
    {
        // Cleared as soon as a scene group starts loading, before its scenes exist.
        Npc.ProcessIndexDictionary.Clear();
    }

    private void OnSceneLoaded(SceneGroupSO sceneGroup)
    {
        var sceneIndex = sceneGroup.sceneIndex;
        if (!sceneIndex.IsGameMap()) return;
        
        var mapIndex = sceneGroup.sceneIndex.GetMapIndex();
        LoadPlayerMapData(mapIndex);
        
        // Updated on every game-map load, so the saved data names the last map entered.
        activeGameData.leaveMapIndex = mapIndex;

        // Set only the first time Home loads; nothing here resets it.
        if (!activeGameData.hasArrivedHome)
        {
            if (sceneIndex == SceneIndex.Home)
            {
                activeGameData.hasArrivedHome = true;
            }
        }

        // Written even on a plain load so the flags above persist.
        WriteActiveGameSaveToDisk();
    }
    
    public void ResetCurrentMapData()
    {
        if (!engine.currentSceneIndex.IsGameMap()) return;
        
        GetCurrentMapData().ClearMapData();
        WriteActiveGameSaveToDisk();
    }

    public T GetSO<T>(ItemUniqueType uniqueType) where T : ItemSO
    {
        // allItems must be ordered by ItemUniqueType value; the as-cast gives null when the asset
        // in that slot is not a T.
        return allItems[(int)uniqueType] as T;
    }

    public ItemSO GetItemSO(ItemUniqueType uniqueType)
    {
        return allItems[(int)uniqueType];
    }
    
    public static void AddSaver(IMapDataSaver saver)
    {
        dataSavers.AddOnce(saver);
    }

    public static void RemoveSaver(IMapDataSaver saver)
    {
        dataSavers.RemoveOnce(saver);
    }

    private void LoadGameData()
    {
        var folderPath = GetGameDataFolderPath();
        
        print(folderPath);
        var savePath = Path.Combine(folderPath, GameDataName + GameDataExtension);
        // With no file, activeGameData keeps its serialized value and onGameDataLoaded is not
        // raised.
        if (!File.Exists(savePath))
        {
            print("not exist");
            return;
        }
        
        var lines = File.ReadAllLines(savePath);
        activeGameData = GameData.Deserialize(savePath, lines.ToList());
        Events.onGameDataLoaded?.Invoke(activeGameData);
    }

    /// <summary>
    /// Indexes mapDatas by the integer value of the current scene's MapIndex.
    /// </summary>
    public MapData GetCurrentMapData() => activeGameData.mapDatas[(int)engine.currentSceneIndex.GetMapIndex()];
    
    public void Save(IMapDataSaver obj, bool writeToDisk = true)
    {
        var mapData = GetCurrentMapData();
        obj.Save(this, ref mapData);

        // Passing false lets a caller batch several saver writes before one disk write.
        if (writeToDisk) WriteActiveGameSaveToDisk();
    }
    
    public void SaveMap()
    {
        var player = Engine.player;
        var mapData = GetCurrentMapData();

        foreach (var obj in dataSavers)
        {
            obj.Save(this, ref mapData);
        }
        
        // The player is saved after all map savers, followed by a single disk write.
        player.Save(this, ref activeGameData.playerData);
        WriteActiveGameSaveToDisk();
    }

    public void SaveTriggerBonfire()
    {
        GetCurrentMapData().mapFlag |= MapFlag.BonfireTrigger;
        WriteActiveGameSaveToDisk();
    }
    
    public void SavePlayer()
    {
        if (Engine.player == null) return;
            
        Engine.player.Save(this, ref activeGameData.playerData);
        WriteActiveGameSaveToDisk();
    }
    
    public void LoadPlayerMapData(MapIndex mapIndex)
    {
        if (activeGameData == null)
        {
            Debug.LogError("active game save is null");
            return;
        }

        if (mapIndex == MapIndex.None) return;
        print("load map data of : " + mapIndex);

        var player = Engine.player;
        var camera = Engine.gameCamera;
        
        player.Load(this, activeGameData.playerData);
        var mapData = activeGameData.mapDatas[(int)mapIndex];
        
        // Runs after the player has loaded, from the last registered saver to the first; walking
        // backward keeps indices valid if a Load call removes its own saver.
        for (int i = dataSavers.Count - 1; i >= 0; i--)
        {
            dataSavers[i].Load(this, mapData, activeGameData.playerData);
        }

        // Each saved drop becomes a new world weapon at its stored position, rebuilt with its gun
        // asset, bullet info and bolt state.
        foreach (var id in mapData.drops.Keys)
        {
            var dropData = mapData.drops[id];
            var weaponData = dropData.weaponData;
            var weapon = Instantiate(worldWeaponTemplate, dropData.position, Quaternion.identity);
            var weaponHandler = new WeaponHandler(GetSO<GunSO>(weaponData.uniqueType), weaponData.bulletInfo, weaponData.needPullBolt);
            weapon.OnDrop(weaponHandler, id);
        }

        // Set after the savers load, so during Load they still see whether the map was played
        // before this visit.
        mapData.mapFlag |= MapFlag.HasPlayed;
        camera.ApplyTarget();
    }
    
    public void WriteActiveGameSaveToDisk()
    {
        // A no-op when nothing is loaded, for example right after DeleteCurrentData.
        if (activeGameData == null) return;
        
        var gameDataLines = activeGameData.Serialize();
        var path = Path.Combine(GetGameDataFolderPath(), GameDataName + GameDataExtension);
        File.WriteAllLines(path,gameDataLines);

        Debug.Log($"Save Game Data At : {path}");
    }

    public GameData GenNewGameSaveAndDeleteOldIfExist()
    {
        DeleteCurrentData();
        activeGameData = GameData.NewStartGameData();
        WriteActiveGameSaveToDisk();
        return activeGameData;
    }

    private string GetGameDataFolderPath()
    {
        // Creates the saves folder if missing on every call, so any caller can write straight
        // away.
        DirectoryInfo directoryInfo = new DirectoryInfo(Path.Combine(Application.persistentDataPath, "saves"));
        if (!directoryInfo.Exists)
        {
            directoryInfo.Create();
        }
        return directoryInfo.FullName;
    }
    
    public void SetActiveGameData(GameData gameSave)
    {
        activeGameData = gameSave;
    }

    public void GetNewDevSave()
    {
        print("get new dev save");
        activeGameData = GameData.NewStartGameData(true);
        LoadPlayerMapData(engine.currentSceneIndex.GetMapIndex());
        WriteActiveGameSaveToDisk();

        // Raising this event also reaches this class's OnSceneLoaded, which on a game map loads
        // the map data and writes the file again.
        Events.onSceneGroupLoadedFinish?.Invoke(sceneLoader.sceneGroups[(int)engine.currentSceneIndex]);
        Events.onSwitchSceneFinish?.Invoke();
    }
    
    public void DeleteCurrentData()
    {
        var path = Path.Combine(GetGameDataFolderPath(), GameDataName + GameDataExtension);
        if(File.Exists(path)) File.Delete(path);
        activeGameData = null;
    }
}
