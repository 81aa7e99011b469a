// Stand-in for Unity's SceneManager, written for this project: a scene's content comes from the
// builder the host registered under its name (StandIn.RegisterScene). Loading is additive and
// takes a few frames; unloading destroys the scene's objects.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static readonly List<SceneData> loaded = new List<SceneData>();
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static readonly List<(AsyncOperation op, string name, bool load)> operations = new List<(AsyncOperation, string, bool)>();
        internal static SceneData activeSceneData;

        public static int sceneCount { get { return loaded.Count; } }

        public static Scene GetSceneAt(int index) { return new Scene(loaded[index]); }

        public static Scene GetActiveScene() { return new Scene(activeSceneData); }

        public static bool SetActiveScene(Scene scene)
        {
            if (scene.data == null || !scene.data.isLoaded) return false;
            activeSceneData = scene.data;
            return true;
        }

        public static Scene GetSceneByName(string name)
        {
            foreach (var s in loaded)
            {
                if (s.name == name) return new Scene(s);
            }
            return default;
        }

        /// <summary>
        /// Accepts a scene name or an asset path such as "Assets/Scenes/GamePlay.unity".
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            string name = Path.GetFileNameWithoutExtension(sceneName);
            if (!builders.ContainsKey(name))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            var op = new AsyncOperation();
            operations.Add((op, name, true));
            return op;
        }

        /// <summary>
        /// Returns null when the scene is not loaded or is the last loaded scene, as Unity does.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            var scene = GetSceneByName(sceneName);
            if (!scene.isLoaded || loaded.Count <= 1) return null;
            var op = new AsyncOperation();
            operations.Add((op, sceneName, false));
            return op;
        }

        /// <summary>
        /// Builds a scene at once; the host uses it for the first scene.
        /// </summary>
        internal static SceneData Load(string name)
        {
            var data = new SceneData(name);
            loaded.Add(data);
            var previous = activeSceneData;
            activeSceneData = data;
            PlayerLoop.deferDepth++;
            try
            {
                builders[name]();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                PlayerLoop.deferDepth--;
                activeSceneData = previous ?? data;
            }
            data.isLoaded = true;
            PlayerLoop.SyncMany(data.roots.ToArray());
            return data;
        }

        internal static void Unload(SceneData data)
        {
            foreach (var root in data.roots.ToArray()) PlayerLoop.DestroyNow(root);
            data.isLoaded = false;
            loaded.Remove(data);
            if (activeSceneData == data) activeSceneData = loaded.Count > 0 ? loaded[0] : null;
        }

        /// <summary>
        /// Runs once a frame: each operation moves on; a load reaches 0.9, then builds its scene
        /// (when activation is allowed) and reaches 1.
        /// </summary>
        internal static void Update()
        {
            foreach (var entry in operations.ToArray())
            {
                var op = entry.op;
                if (!entry.load)
                {
                    var scene = GetSceneByName(entry.name);
                    if (scene.data != null) Unload(scene.data);
                    op.progress = 1;
                }
                else if (op.progress < 0.9f)
                {
                    op.progress = Mathf.Min(0.9f, op.progress + 0.45f);
                }
                else if (op.allowSceneActivation)
                {
                    Load(entry.name);
                    op.progress = 1;
                }
                if (op.isDone) operations.Remove(entry);
            }
        }

        internal static void Reset()
        {
            foreach (var scene in loaded.ToArray()) Unload(scene);
            operations.Clear();
            activeSceneData = null;
        }
    }
}
