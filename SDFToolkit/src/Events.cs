/*
 * Holds global static delegates that game systems subscribe to and raise, grouped into scene,
 * settings, monster animation, game state, player, boss and dialog events.
 */
using System;
using UnityEngine;

public static class Events
{
    /// <summary>
    /// GameData arrives as a read-only reference parameter, so listeners cannot reassign the
    /// argument.
    /// </summary>
    public delegate void GameDataEvent(in GameData data);

    /// <summary>
    /// These are public fields, so any code can assign, clear or invoke them, and invoking one with
    /// no subscribers needs a null check first.
    /// </summary>
    public static GameDataEvent onGameDataLoaded;
    
    //场景事件
    public static Action<SceneGroupSO> onSceneGroupLoadedStart;
    public static Action<SceneGroupSO> onSceneGroupLoadedFinish;
    public static Action onSwitchSceneFinish;
    
    //全局设置事件
    public static Action<Language> onLanguageChanged;
    public static Action<float> onSetGlobalVolume;
    
    //怪物动画事件
    public static Action onMonsterExecuteAnimFinished;

    //游戏状态事件
    public static Action onGameStateChanged;
    
    //玩家事件
    public static Action onPlayerMoving;
    public static Action<WeaponHandler, bool> onPlayerSwitchWeapon;
    public static Action<MedicineSO, int, bool> onPlayerSwitchMedicine;
    public static Action<WeaponHandler, bool> onPlayerPickupWeapon;
    public static Action onPlayerTakeDamage;
    public static Action<Player.DeadInfo> onPlayerDead;
    public static Action<Vector2> onPlayerEnterExecute;
    public static Action<Vector2> onPlayerMoveInput;
    
    //怪物事件
    public static Action<MonsterBase> onBossFightStart;
    public static Action<MonsterBase> onBossFightFinish;
    public static Action<float> onBossTakeDamage;

    //对话事件
    public static Action<IDialogger> onDialogStart;
    public static Action<bool> onHideMainMenu;
    public static Action<bool> onShowMainMenu;
}
