/*
 * Swaps the game between scene groups additively. LoadScenes raises onSceneGroupLoadedStart and
 * shows the loading page, except for MainMenu and ExecuteRoom. It unloads every loaded scene but
 * Engine, loads the group's missing scenes and polls until each reaches 1. Then it activates the
 * group's chosen scene, hides the page, shows the scene entry unless restarting, and raises
 * onSceneGroupLoadedFinish. AsyncOperationGroup lets both phases poll a batch as one.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    public readonly struct AsyncOperationGroup
    {
        public readonly List<AsyncOperation> operations;
        public AsyncOperationGroup(int count) => operations = new List<AsyncOperation>(count);

        public float Progress()
        {
            // An empty group reports 0; otherwise the mean, so operations at 0.5 and 1.0 report
            // 0.75.
            if (operations.Count == 0) return 0f;
            var total = 0f;
            foreach (var op in operations)
            {
                total += op.progress;
            }
            
            return total / operations.Count;
        }

        public bool IsLoaded()
        {
            foreach (var op in operations)
            {
                // Unity holds an operation at 0.9 while scene activation is not allowed, so this
                // means loaded but not yet activated.
                if(op.progress < 0.9f) return false;
            }
            return true;
        }

        public bool IsDone()
        {
            foreach (var op in operations)
            {
                // Needs exact completion; an empty group counts as done at once, so the loops end
                // immediately when there is nothing to load or unload.
                if (op.progress != 1f) return false;
            }
            return true;
        }

        public void SetActive()
        {
            foreach (var operation in operations)
            {
                operation.allowSceneActivation = true;
            }
        }
    }

    public GameUI ui;
    public Saves save;
    
    public SceneGroupSO[] sceneGroups;
    private SceneGroupSO activeSceneGroup;

    public async Task LoadScenes(
        SceneIndex sceneIndex,
        IProgress<float> progress,
        bool isRestartGame)
    {
        var group = sceneGroups[(int)sceneIndex];
        // A null slot returns before any event fires or page opens.
        if (group == null) return;
        Events.onSceneGroupLoadedStart?.Invoke(group);

        if (sceneIndex != SceneIndex.MainMenu && sceneIndex != SceneIndex.ExecuteRoom)
        {
            await ui.loadingProgressPage.Open().AsyncWaitForCompletion();
        }
        
        activeSceneGroup = group;
        var loadedScenes = new List<string>();
        
        // Loaded scenes are listed only after unloading, so just the survivors, such as Engine,
        // are skipped below.
        await UnloadScenes(progress);

        var sceneCount = SceneManager.sceneCount;
        for (var i = 0; i < sceneCount; i++)
        {
            loadedScenes.Add(SceneManager.GetSceneAt(i).name);
        }
        var totalScenesToLoad = activeSceneGroup.scenes.Count;
        var operationGroup = new AsyncOperationGroup(totalScenesToLoad);

        for (int i = 0; i < totalScenesToLoad; i++)
        {
            var sceneData = activeSceneGroup.scenes[i];
            if (!loadedScenes.Contains(sceneData.SceneName))
            {
                var operation = SceneManager.LoadSceneAsync(sceneData.reference.Path, LoadSceneMode.Additive);
                operationGroup.operations.Add(operation);
            }
        }

        while (!operationGroup.IsDone())
        {
            progress?.Report(operationGroup.Progress());
            await Task.Yield();
        }
    
        if (activeSceneGroup.TryGetActiveSceneName(out var activeSceneName))
        {
            var targetScene = SceneManager.GetSceneByName(activeSceneName);
            if (targetScene.IsValid())
            {
                SceneManager.SetActiveScene(targetScene);
            }
        }
        
        if (sceneIndex != SceneIndex.MainMenu && sceneIndex != SceneIndex.ExecuteRoom)
        {
            await ui.loadingProgressPage.Close().AsyncWaitForCompletion();
        }

        await Task.Yield();
        if (!isRestartGame)
        {
            await GameUI.Instance.DisplaySceneEntry(group);
        }

        // Handlers such as Saves.OnSceneLoaded run only after the scenes are active and the entry
        // display has finished.
        Events.onSceneGroupLoadedFinish?.Invoke(activeSceneGroup);
    }

    public async Task UnloadScenes(IProgress<float> progress)
    {
        var scenes = new List<string>();

        // Collects from the last scene to the first, skipping scenes that are not loaded and the
        // one named Engine.
        for (int i = SceneManager.sceneCount - 1; i >= 0; i--)
        {
            var scene = SceneManager.GetSceneAt(i);
            if (!scene.isLoaded) continue;
            
            var sceneName = scene.name;
            if(sceneName == "Engine") continue;
            scenes.Add(sceneName);
        }
        
        var operationGroup = new AsyncOperationGroup(scenes.Count);
        
        foreach (var scene in scenes)
        {
            var operation = SceneManager.UnloadSceneAsync(scene);
            // A null operation is skipped rather than waited on.
            if (operation == null) continue;
            operation.priority = 0;
            operationGroup.operations.Add(operation);
        }

        while (!operationGroup.IsDone())
        {
            // Yields before reporting, so the first report comes one frame later.
            await Task.Yield();
            progress?.Report(operationGroup.Progress());
        }
    }
}
