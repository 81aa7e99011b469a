/*
 * Serializable inspector data for a set of scenes loaded together, with flags per scene.
 */
using System.Collections.Generic;
using Eflatun.SceneReference;

[System.Serializable]
public class SceneGroup
{
    public List<SceneData> scenes;
}

[System.Serializable]
public class SceneData
{
    public SceneReference reference;
    public bool activeScene;
    public bool needToReload;
    public string SceneName => reference.Name;
}
