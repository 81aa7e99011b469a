// The stand-in's own entry point, written for this project (Unity has no such class): the host
// and the tests use it to register scenes, make assets, run frames and feed input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class StandIn
    {
        private static readonly MainThreadContext context = new MainThreadContext();

        /// <summary>
        /// While true, new GameObjects (and clones) are assets: in no scene, sent no messages.
        /// </summary>
        internal static bool makingAssets;

        /// <summary>
        /// Set by Application.Quit.
        /// </summary>
        public static bool quitRequested;

        /// <summary>
        /// Exceptions logged from scripts, coroutines and async continuations.
        /// </summary>
        public static int errorCount;

        /// <summary>
        /// Every line logged, newest last; the host prints them as they come through Output.
        /// </summary>
        public static readonly List<string> logs = new List<string>();
        public static TextWriter Output = Console.Out;

        internal static void Log(string prefix, object message)
        {
            string line = prefix + message;
            lock (logs) logs.Add(line);
            Output?.WriteLine(line);
        }

        public static string persistentDataPath
        {
            get { return Application.persistentDataPath; }
            set { Application.persistentDataPath = value; }
        }

        /// <summary>
        /// Layer names by index, as the project's tag and layer settings list them.
        /// </summary>
        public static void SetLayerNames(params string[] names)
        {
            for (int i = 0; i < LayerMask.names.Length; i++) LayerMask.names[i] = i < names.Length ? names[i] : null;
        }

        public static void RegisterScene(string name, Action build) { SceneManager.builders[name] = build; }

        /// <summary>
        /// Loads a registered scene at once, as Unity loads the first scene of the build.
        /// </summary>
        public static Scene LoadScene(string name)
        {
            InstallContext();
            return new Scene(SceneManager.Load(name));
        }

        /// <summary>
        /// Runs make with new objects made as assets (prefabs): they live in no scene until
        /// instantiated.
        /// </summary>
        public static T MakeAsset<T>(Func<T> make)
        {
            bool was = makingAssets;
            makingAssets = true;
            try { return make(); }
            finally { makingAssets = was; }
        }

        private static void InstallContext()
        {
            context.mainThreadId = Thread.CurrentThread.ManagedThreadId;
            if (SynchronizationContext.Current != context) SynchronizationContext.SetSynchronizationContext(context);
        }

        /// <summary>
        /// One frame, in Unity's order: scene operations, input, Start, physics, Update,
        /// coroutines, async continuations, tweens, animators, LateUpdate, end of frame, destroy.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            InstallContext();
            Time.Advance(deltaTime);
            SceneManager.Update();
            Input.BeginFrame();
            PlayerLoop.RunStarts();
            Physics2D.Step(deltaTime);
            PlayerLoop.CallAll("Update");
            Coroutines.Resume(false);
            context.Pump();
            DG.Tweening.TweenRunner.Update(deltaTime);
            Animator.UpdateAll(deltaTime);
            PlayerLoop.CallAll("LateUpdate");
            Coroutines.Resume(true);
            PlayerLoop.FlushDestroy();
        }

        /// <summary>
        /// Runs frames of the given length for the given time of the game's clock.
        /// </summary>
        public static void Run(float seconds, float deltaTime = 1f / 60)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / deltaTime));
            for (int i = 0; i < frames; i++) Frame(deltaTime);
        }

        /// <summary>
        /// Runs frames until the condition holds or the time is up; async code waiting on real
        /// time (Task.Delay) is given that time. Returns whether the condition held.
        /// </summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds, float deltaTime = 1f / 60)
        {
            var deadline = DateTime.UtcNow.AddSeconds(maxSeconds);
            float gameTime = 0;
            while (!condition())
            {
                if (gameTime > maxSeconds && DateTime.UtcNow > deadline) return false;
                Frame(deltaTime);
                gameTime += deltaTime;
                if (gameTime > maxSeconds && !context.HasWork) Thread.Sleep(1);
            }
            return true;
        }

        public static void PressKey(KeyCode key) { Input.Tap(key); }
        public static void HoldKey(KeyCode key) { Input.Press(key); }
        public static void ReleaseKey(KeyCode key) { Input.Release(key); }
        public static void SetMousePosition(Vector3 screenPosition) { Input.mousePosition = screenPosition; }

        /// <summary>
        /// Every live GameObject of every loaded scene, depth first.
        /// </summary>
        public static IEnumerable<GameObject> AllObjects()
        {
            foreach (var scene in SceneManager.loaded.ToArray())
            {
                foreach (var root in scene.roots.ToArray())
                {
                    foreach (var go in Walk(root)) yield return go;
                }
            }
        }

        private static IEnumerable<GameObject> Walk(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToArray())
            {
                foreach (var g in Walk(child.gameObject)) yield return g;
            }
        }

        /// <summary>
        /// The first live object with that name, active ones before inactive ones.
        /// </summary>
        public static GameObject Find(string name)
        {
            GameObject inactive = null;
            foreach (var go in AllObjects())
            {
                if (go.name != name || go.isDestroyed) continue;
                if (go.activeInHierarchy) return go;
                inactive ??= go;
            }
            return inactive;
        }

        public static T FindComponent<T>() where T : class
        {
            foreach (var go in AllObjects())
            {
                var c = go.GetComponent<T>();
                if (c != null) return c;
            }
            return null;
        }

        /// <summary>
        /// Unloads every scene and clears the stand-in's state, so a test starts afresh.
        /// </summary>
        public static void Reset()
        {
            InstallContext();
            SceneManager.Reset();
            PlayerLoop.FlushDestroy();
            PlayerLoop.Reset();
            Coroutines.Reset();
            context.Clear();
            Input.Reset();
            Screen.Reset();
            DG.Tweening.TweenRunner.Reset();
            Physics2D.Reset();
            Animator.Reset();
            quitRequested = false;
            errorCount = 0;
            lock (logs) logs.Clear();
        }
    }
}
