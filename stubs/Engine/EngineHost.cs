// Stand-in for the game engine (UnityEngine): the frame loop, coroutines and scene loading.
// EngineHost is a stand-in-only entry for the host's part (player/ and tests).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool stopped;
        internal int startFrame;
        internal float resumeTime;
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class EngineHost
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();
        static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        static float _fixedTime;

        /// <summary>
        /// Advances one frame: Starts, FixedUpdates, Updates, coroutines, then a pending scene load.
        /// </summary>
        public static void Frame(float tDeltaTime)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = tDeltaTime;
            Time.deltaTime = tDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += tDeltaTime;

            foreach (MonoBehaviour tBehaviour in live.ToArray())
            {
                if (tBehaviour.enabledCalled && !tBehaviour.started)
                {
                    tBehaviour.started = true;
                    tBehaviour.call("Start");
                }
            }
            _fixedTime += Time.deltaTime;
            // Runs as many FixedUpdate steps as the accumulated time allows, with no cap, whereas
            // Unity limits the steps of one frame through Time.maximumDeltaTime.
            while (_fixedTime >= Time.fixedDeltaTime)
            {
                _fixedTime -= Time.fixedDeltaTime;
                runAll("FixedUpdate");
            }
            runAll("Update");
            foreach (Coroutine tCoroutine in _coroutines.ToArray())
            {
                if (!tCoroutine.stopped && tCoroutine.startFrame != Time.frameCount && tCoroutine.resumeTime <= Time.time)
                {
                    step(tCoroutine);
                }
            }
            _coroutines.RemoveAll(c => c.stopped);
            SceneManagement.SceneManager.loadPending();
        }

        /// <summary>
        /// Runs frames of tDeltaTime until tSeconds have passed.
        /// </summary>
        public static void Run(float tSeconds, float tDeltaTime = 1f / 60f)
        {
            for (float t = 0; t < tSeconds - 1e-4f; t += tDeltaTime) Frame(tDeltaTime);
        }

        static void runAll(string tMethodName)
        {
            foreach (MonoBehaviour tBehaviour in live.ToArray())
            {
                if (tBehaviour.enabledCalled && tBehaviour.started) tBehaviour.call(tMethodName);
            }
        }

        internal static Coroutine startCoroutine(MonoBehaviour tOwner, IEnumerator tRoutine)
        {
            var tCoroutine = new Coroutine { owner = tOwner, routine = tRoutine, startFrame = Time.frameCount };
            _coroutines.Add(tCoroutine);
            step(tCoroutine);
            return tCoroutine;
        }

        static void step(Coroutine tCoroutine)
        {
            if (!tCoroutine.routine.MoveNext())
            {
                tCoroutine.stopped = true;
                return;
            }
            var tWait = tCoroutine.routine.Current as WaitForSeconds;
            // Anything yielded other than WaitForSeconds resumes on the next frame here, so a
            // yielded Coroutine is not waited for, unlike Unity, which resumes only when that
            // coroutine ends.
            tCoroutine.resumeTime = tWait != null ? Time.time + tWait.seconds : 0f;
        }

        internal static void stopCoroutines(MonoBehaviour tOwner)
        {
            foreach (Coroutine tCoroutine in _coroutines)
            {
                if (tCoroutine.owner == tOwner) tCoroutine.stopped = true;
            }
        }

        internal static void refresh(GameObject tGameObject)
        {
            bool tIsLive = tGameObject.isLive;
            foreach (Component tComponent in tGameObject.components.ToArray())
            {
                if (tComponent is MonoBehaviour tBehaviour) tBehaviour.refresh(tIsLive);
            }
            foreach (Transform tChild in tGameObject.transform.children.ToArray())
            {
                refresh(tChild.gameObject);
            }
        }

        internal static MethodInfo findMethod(Type tType, string tName)
        {
            if (_methods.TryGetValue((tType, tName), out MethodInfo tFound)) return tFound;
            for (Type t = tType; t != null && tFound == null; t = t.BaseType)
            {
                foreach (MethodInfo tMethod in t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    if (tMethod.Name == tName && tMethod.GetParameters().Length <= 1) { tFound = tMethod; break; }
                }
            }
            _methods[(tType, tName)] = tFound;
            return tFound;
        }

        internal static void unloadScene()
        {
            foreach (GameObject tRoot in roots.ToArray())
            {
                if (!tRoot.keep) tRoot.destroyTree();
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
        static string _pending;

        /// <summary>
        /// Stand-in only: the code that builds a scene, for the host.
        /// </summary>
        public static void RegisterScene(string sceneName, Action build)
        {
            _scenes[sceneName] = build;
        }

        /// <summary>
        /// Loads at the end of the frame: every root not kept by DontDestroyOnLoad is destroyed first.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            _pending = sceneName;
        }

        internal static void loadPending()
        {
            if (_pending == null) return;
            string tName = _pending;
            _pending = null;
            EngineHost.unloadScene();
            // An unregistered name throws KeyNotFoundException here, after the old scene is
            // already destroyed, whereas Unity logs an error and loads nothing.
            _scenes[tName]();
        }
    }
}
