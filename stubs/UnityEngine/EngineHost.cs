// Stand-in for the engine's player loop (not a Unity name; for the player only): scenes, prefabs, frames, pointer and keys.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal class PendingInvoke
        {
            public MonoBehaviour owner;
            public string methodName;
            public double due;
        }

        // Every live GameObject (scene objects and assets) in creation order.
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static bool inEndOfFrame;

        private static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        // Work handed to the main thread from any thread, run after the frame's Update.
        private static readonly ConcurrentQueue<Action> mainThreadWork = new ConcurrentQueue<Action>();
        private static string pendingScene;
        private static AsyncOperation pendingLoad;

        public static string ActiveScene { get; private set; } = "";

        public static IEnumerable<GameObject> Roots
        {
            get
            {
                foreach (GameObject go in objects.ToArray())
                {
                    if (!go.destroyed && !go.isAsset && go.transform.parent == null)
                    {
                        yield return go;
                    }
                }
            }
        }

        public static void RegisterScene(string name, Action builder)
        {
            scenes[name] = builder;
        }

        public static void LoadFirstScene(string name)
        {
            Action builder;
            if (!scenes.TryGetValue(name, out builder))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: no builder is registered for it.");
                return;
            }
            ActiveScene = name;
            Run(builder);
        }

        public static void RegisterAsset(string path, Object asset)
        {
            Resources.assets[path] = asset;
        }

        // A prefab asset: no messages for it or what is added to it, kept across scene loads, not part of the scene.
        public static GameObject CreatePrefab(string name)
        {
            var go = new GameObject(name);
            go.isAsset = true;
            return go;
        }

        public static void SetPointer(Vector2 screenPosition, bool pressed)
        {
            Input.SetPointer(screenPosition, pressed);
        }

        public static void ReleaseKey(KeyCode key)
        {
            Input.ReleaseKey(key);
        }

        public static void SetOrientation(ScreenOrientation orientation)
        {
            Screen.Turn(orientation);
        }

        // The engine saves the prefs when the program quits.
        public static void Quit()
        {
            PlayerPrefs.Save();
        }

        public static void Run(float seconds)
        {
            double end = Time.now + seconds;
            while (Time.now < end - 1e-6)
            {
                Step();
            }
        }

        // One frame: time, input, Start, Update, coroutines, Invoke, LateUpdate, end of frame, Destroy, scene load.
        public static void Step()
        {
            Time.frameCount++;
            Input.NextFrame();
            MonoBehaviour[] all = behaviours.ToArray();
            foreach (MonoBehaviour b in all)
            {
                if (!b.started && !b.gameObject.isAsset && b.isActiveAndEnabled)
                {
                    b.started = true;
                    b.SendMessageNow("Start");
                }
            }
            Send(all, "Update");
            Action work;
            while (mainThreadWork.TryDequeue(out work))
            {
                Run(work);
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && !c.atEndOfFrame && c.Ready)
                {
                    c.Advance();
                }
            }
            foreach (PendingInvoke i in invokes.ToArray())
            {
                if (i.due <= Time.now + 1e-6 && invokes.Remove(i) && !i.owner.destroyed)
                {
                    Call(i.owner, i.methodName);
                }
            }
            Send(behaviours.ToArray(), "LateUpdate");
            inEndOfFrame = true;
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && c.atEndOfFrame && c.Ready)
                {
                    c.Advance();
                }
            }
            inEndOfFrame = false;
            // Destruction here runs after LateUpdate and after the end-of-frame coroutines. Unity
            // destroys objects after the current Update loop but before rendering, and so before
            // coroutines waiting for the end of the frame resume.
            foreach (KeyValuePair<Object, double> d in pendingDestroys.ToArray())
            {
                if (d.Value <= Time.now + 1e-6)
                {
                    pendingDestroys.Remove(d);
                    DestroyNow(d.Key);
                }
            }
            if (pendingScene != null)
            {
                LoadNow();
            }
            coroutines.RemoveAll(c => c.done);
            behaviours.RemoveAll(b => b.destroyed);
            objects.RemoveAll(g => g.destroyed);
        }

        private static void Send(MonoBehaviour[] targets, string message)
        {
            foreach (MonoBehaviour b in targets)
            {
                if (b.started && b.isActiveAndEnabled)
                {
                    b.SendMessageNow(message);
                }
            }
        }

        private static void Call(MonoBehaviour owner, string methodName)
        {
            if (MonoBehaviour.FindMethod(owner.GetType(), methodName) == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            owner.SendMessageNow(methodName);
        }

        private static void Run(Action builder)
        {
            try
            {
                builder();
            }
            catch (Exception e)
            {
                Debug.LogError("exception: " + e);
            }
        }

        internal static void RunOnMainThread(Action work)
        {
            mainThreadWork.Enqueue(work);
        }

        /// <summary>
        /// A requested load finishes in this stub at the end of the Step in which it was asked for,
        /// and its progress goes straight to 1. Unity's asynchronous scene loads report progress
        /// over several frames.
        /// </summary>
        internal static AsyncOperation RequestLoad(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: no builder is registered for it.");
                return null;
            }
            pendingScene = name;
            pendingLoad = new AsyncOperation();
            return pendingLoad;
        }

        // Destroys every scene root not kept by DontDestroyOnLoad, then builds the new scene.
        private static void LoadNow()
        {
            string name = pendingScene;
            AsyncOperation operation = pendingLoad;
            pendingScene = null;
            pendingLoad = null;
            foreach (GameObject root in Roots)
            {
                if (!root.keptOnLoad)
                {
                    DestroyNow(root);
                }
            }
            ActiveScene = name;
            Run(scenes[name]);
            operation.progress = 1f;
            operation.isDone = true;
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroys.Add(new KeyValuePair<Object, double>(obj, Time.now + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            var go = obj as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy)
                {
                    GameObject.ChangeTree(go, false);
                }
                DestroyTree(go);
                go.transform.Detach();
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            var component = obj as Component;
            if (component != null)
            {
                var mb = component as MonoBehaviour;
                if (mb != null && !mb.gameObject.isAsset)
                {
                    if (mb.awoken && mb.enabledField && mb.gameObject.activeInHierarchy)
                    {
                        mb.SendMessageNow("OnDisable");
                    }
                    if (mb.awoken)
                    {
                        mb.SendMessageNow("OnDestroy");
                    }
                    Forget(mb);
                }
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
        }

        private static void DestroyTree(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
            foreach (Component c in go.components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb != null && mb.awoken && !go.isAsset && !mb.destroyed)
                {
                    mb.SendMessageNow("OnDestroy");
                }
                if (mb != null)
                {
                    Forget(mb);
                }
                c.destroyed = true;
            }
            go.destroyed = true;
        }

        private static void Forget(MonoBehaviour mb)
        {
            mb.StopAllCoroutines();
            mb.CancelInvoke();
        }
    }
}
