/*
 * Asset that groups scenes under a SceneIndex with an entry image. TryGetActiveSceneName gives the
 * first scene marked activeScene, or false with a null name if there is none.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "RRR Assets/Level")]
public class SceneGroupSO : ScriptableObject
{
    public Sprite entryImage;
    public SceneIndex sceneIndex;
    public List<SceneData> scenes;


    public bool TryGetActiveSceneName(out string name)
    {
        name = null;
        foreach (var scene in scenes)
        {
            if (scene.activeScene)
            {
                name = scene.SceneName;
                return true;
            }
        }
        return false;
    }
}
