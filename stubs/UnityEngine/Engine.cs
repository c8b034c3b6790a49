// The host's side of the engine stand-in (a host program; not rebuilt): what Unity does around the
// scripts and no script calls. The example program and the tests drive every script through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>One Graphics.DrawMesh call of the current frame.</summary>
        public struct DrawCall
        {
            public Mesh mesh;
            public Vector3 position;
            public Quaternion rotation;
            public Material material;
            public int layer;
        }

        public static readonly List<DrawCall> DrawCalls = new List<DrawCall>();
        public static string LastOpenedUrl;
        public static bool QuitRequested;

        internal static int frame;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<KeyValuePair<string, AsyncOperation>> pendingLoads = new List<KeyValuePair<string, AsyncOperation>>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        /// <summary>Gives a scene's content to Application.LoadLevelAdditiveAsync.</summary>
        public static void AddScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>Runs one frame: scene loads, Start, Update, coroutines, end-of-frame destroys, clock.</summary>
        public static void Tick(float deltaTime = 1f / 60)
        {
            frame++;
            Time.deltaTime = deltaTime;
            DrawCalls.Clear();
            KeyValuePair<string, AsyncOperation>[] loads = pendingLoads.ToArray();
            pendingLoads.Clear();
            foreach (KeyValuePair<string, AsyncOperation> load in loads)
            {
                scenes[load.Key]();
                load.Value.isDone = true;
            }
            List<MonoBehaviour> scripts = Scripts();
            foreach (MonoBehaviour script in scripts)
            {
                if (Runs(script) && !script.started)
                {
                    script.started = true;
                    Send(script, "Start");
                }
            }
            // Only Start and Update are sent each frame here, while Unity also sends FixedUpdate
            // and LateUpdate.
            foreach (MonoBehaviour script in scripts)
            {
                if (Runs(script) && script.started)
                    Send(script, "Update");
            }
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.owner.destroyed || !coroutine.owner.gameObject.activeInHierarchy)
                    coroutine.done = true;
                else if (coroutine.Ready)
                    coroutine.Step();
            }
            coroutines.RemoveAll(c => c.done);
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
            Time.time += deltaTime;
        }

        /// <summary>Sends OnApplicationPause to every running script.</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour script in Scripts())
            {
                if (script.awoken && script.gameObject.activeInHierarchy)
                    Send(script, "OnApplicationPause", paused);
            }
        }

        /// <summary>Destroys every object, newest first, and resets the clock, scenes and PlayerPrefs.</summary>
        public static void Reset()
        {
            GameObject[] all = objects.ToArray();
            Array.Reverse(all);
            foreach (GameObject go in all)
            {
                if (go.transform.parent == null)
                    DestroyNow(go);
            }
            objects.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            scenes.Clear();
            pendingLoads.Clear();
            PlayerPrefs.values.Clear();
            DrawCalls.Clear();
            LastOpenedUrl = null;
            QuitRequested = false;
            frame = 0;
            Time.time = 0;
            Time.deltaTime = 0;
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static void QueueDestroy(Object o)
        {
            destroyQueue.Add(o);
        }

        private static bool Runs(Behaviour script)
        {
            return !script.destroyed && script.awoken && script.enabled && script.gameObject.activeInHierarchy;
        }

        private static List<MonoBehaviour> Scripts()
        {
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour)
                        scripts.Add((MonoBehaviour)c);
                }
            }
            return scripts;
        }

        private static void DestroyNow(Object o)
        {
            if (o.destroyed)
                return;
            GameObject go = o as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy)
                    go.Deactivate();
                DestroyTree(go);
                go.transform.SetParentRaw(null);
                return;
            }
            Component c = o as Component;
            if (c == null || c is Transform)
            {
                o.destroyed = true;
                return;
            }
            Behaviour b = c as Behaviour;
            if (b != null && c.gameObject.activeInHierarchy)
                b.Deactivated();
            if (b != null && b.awoken)
                Send(b, "OnDestroy");
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b != null && b.awoken)
                    Send(b, "OnDestroy");
                c.destroyed = true;
            }
            foreach (Transform child in go.transform)
                DestroyTree(child.gameObject);
            go.destroyed = true;
            objects.Remove(go);
        }

        /// <summary>
        /// Calls a message method found by name on the script's type or its bases, public or not. One
        /// that returns IEnumerator runs as a coroutine. An exception is logged, as Unity does.
        /// </summary>
        internal static void Send(Behaviour script, string message, object value = null)
        {
            Type type = script.GetType();
            string key = type.AssemblyQualifiedName + ":" + message;
            MethodInfo method;
            if (!methods.TryGetValue(key, out method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == message && m.GetParameters().Length <= 1 && !m.IsGenericMethod)
                        {
                            method = m;
                            break;
                        }
                    }
                }
                methods[key] = method;
            }
            if (method == null)
                return;
            object result;
            try
            {
                result = method.Invoke(script, method.GetParameters().Length == 1 ? new[] { value } : null);
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException ? e.InnerException : e);
                return;
            }
            if (result is IEnumerator && script is MonoBehaviour)
                ((MonoBehaviour)script).StartCoroutine((IEnumerator)result);
        }
    }
}
