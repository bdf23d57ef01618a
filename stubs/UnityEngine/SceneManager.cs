// Stands in for UnityEngine.SceneManagement: the scenes the Player builds. Loading a scene by name keeps the
// loaded scenes' objects (additive) or first destroys those not kept with DontDestroyOnLoad (single), then builds
// what the scene holds when the Player added it to the build (AddToBuild; else the scene loads empty).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public partial struct Scene
    {
        private readonly string sceneName;

        internal Scene(string name)
        {
            sceneName = name;
        }

        public string name
        {
            get { return sceneName; }
        }

        public string path
        {
            get { return sceneName; }
        }

        public int buildIndex
        {
            get { return 0; }
        }

        public bool isLoaded
        {
            get { return sceneName != null; }
        }

        public int rootCount
        {
            get { return GetRootGameObjects().Length; }
        }

        public bool IsValid()
        {
            return sceneName != null;
        }

        public GameObject[] GetRootGameObjects()
        {
            var roots = new List<GameObject>();
            foreach (var gameObject in SceneObjects.All())
            {
                if (gameObject && gameObject.transform.parent == null)
                {
                    roots.Add(gameObject);
                }
            }
            return roots.ToArray();
        }
    }

    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public static partial class SceneManager
    {
        /// <summary>Unity's progress of a scene read but not yet activated.</summary>
        private const float ReadProgress = 0.9f;

        private static readonly Dictionary<string, Action> ScenesInBuild = new Dictionary<string, Action>();

        private static Scene active = new Scene("Main");

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static event UnityAction<Scene> sceneUnloaded;

        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static int sceneCount
        {
            get { return 1; }
        }

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static bool SetActiveScene(Scene scene)
        {
            var previous = active;
            active = scene;
            var handlers = activeSceneChanged;
            if (handlers != null)
            {
                handlers(previous, scene);
            }
            return true;
        }

        /// <summary>Stand-in only (Unity reads its scenes from the build): builds what the scene holds each time it loads.</summary>
        public static void AddToBuild(string sceneName, Action build)
        {
            ScenesInBuild[sceneName] = build;
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                var previous = active;
                FrameLoop.UnloadScene();
                var unloaded = sceneUnloaded;
                if (unloaded != null)
                {
                    unloaded(previous);
                }
                active = new Scene(sceneName);
            }
            Action build;
            if (ScenesInBuild.TryGetValue(sceneName, out build))
            {
                build();
            }
            var handlers = sceneLoaded;
            if (handlers != null)
            {
                handlers(new Scene(sceneName), mode);
            }
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            LoadScene(sceneBuildIndex.ToString(), LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        /// <summary>Reads the scene on the next frame (progress 0.9, as Unity reports it then) and loads it on the one after, then completes the operation.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var operation = new AsyncOperation();
            FrameLoop.Post(() =>
            {
                operation.SetProgress(ReadProgress);
                FrameLoop.Post(() =>
                {
                    LoadScene(sceneName, mode);
                    operation.Complete();
                });
            });
            return operation;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            var operation = new AsyncOperation();
            operation.Complete();
            return operation;
        }
    }
}
