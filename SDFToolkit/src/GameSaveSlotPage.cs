/*
 * A UI page that wraps one save slot and refreshes the slot's label at Start, on each Open before
 * the base open runs, and whenever onGameDataLoaded fires while the page is enabled.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class GameSaveSlotPage : UIPage
{
    [SerializeField] private GameSaveSlot gameSaveSlot;

    private void OnEnable()
    {
        // Paired with the unsubscribe in OnDisable, so a disabled page receives no load events.
        Events.onGameDataLoaded += OnGameDataLoaded;
    }

    private void OnDisable()
    {
        Events.onGameDataLoaded -= OnGameDataLoaded;
    }

    private void Start() {
        gameSaveSlot.UpdateTextBaseOnGameData();
    }

    private void OnGameDataLoaded(in GameData gameData) {
        gameSaveSlot.SetupData(in gameData);
    }

    public override Tween Open(float time = -1, Action finishCallback = null, bool openBG = true, bool addRecord = true)
    {
        gameSaveSlot.ResetUI();
        return base.Open(time, finishCallback, openBG, addRecord);
    }
}
