// Stands in for UnityEngine.SceneManagement: one running scene (the one the Player builds). Loading a scene
// by name keeps that scene's objects (additive) or first destroys those not kept with DontDestroyOnLoad (single).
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

        /// <summary>Loads on the next frame, as Unity does, then completes the operation.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var operation = new AsyncOperation();
            FrameLoop.Post(() =>
            {
                LoadScene(sceneName, mode);
                operation.Complete();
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
