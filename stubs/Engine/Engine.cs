/*
 * Stand-in of Unity's player loop, Time and Input. Engine holds the host's hooks (not Unity's API):
 * Advance runs frames of simulated time, Reset gives a fresh scene for tests; Input.PressKey and
 * Input.PressMouseButton press for the next frame.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal const float FrameTime = 1f / 30f;
        internal static List<GameObject> roots = new List<GameObject>();        // scene roots, in creation order
        internal static List<MonoBehaviour> live = new List<MonoBehaviour>();   // between OnEnable and OnDisable
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static bool sceneLoading;                                      // SceneManager.LoadScene this frame

        #region Host hooks

        // Runs frames of 1/30 s until that much unscaled time has passed (at least one frame).
        public static void Advance(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / FrameTime - 1e-3));
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        // A fresh scene: objects not kept by DontDestroyOnLoad are destroyed, the rest starts over.
        public static void Reset()
        {
            UnloadScene();
            Application.persistentDataPath = null;
            Application.platform = RuntimePlatform.LinuxPlayer;
            Application.quitRequested = false;
            SceneManager.loadedScene = null;
            PlayerPrefs.Clear();
            routines.ForEach(co => co.until -= Time.t);
            Time.Reset();
            Input.Clear();
            Random.InitState(0);
        }

        #endregion

        #region Frame

        private static void Frame()
        {
            Time.Tick(FrameTime);
            Array.ForEach(live.ToArray(), b => b.RunStart());
            Array.ForEach(live.ToArray(), b => b.RunUpdate());
            foreach (Coroutine co in routines.ToArray())
            {
                if (!co.done && co.Ready())
                {
                    co.Step();
                }
            }
            routines.RemoveAll(co => co.done);
            DG.Tweening.DOTween.Tick(Time.deltaTime);
            Timers.TimersManager.Instance.Tick();
            Input.Clear();
            if (sceneLoading)
            {
                UnloadScene();
            }
        }

        // The scene's objects not kept by DontDestroyOnLoad are destroyed, and its pools, tweens and timers go.
        private static void UnloadScene()
        {
            sceneLoading = false;
            GameObject[] all = roots.ToArray();
            for (int i = all.Length - 1; i >= 0; i--)
            {
                if (!all[i].keep)
                {
                    Object.Destroy(all[i]);
                }
            }
            DG.Tweening.DOTween.Clear();
            Timers.TimersManager.Instance.Clear();
            PathologicalGames.PoolManager.Pools.Clear();
        }

        // Brings every behaviour of the object and its active children to the object's state.
        internal static void Refresh(GameObject g)
        {
            foreach (Component c in g.comps.ToArray())
            {
                if (c is MonoBehaviour)
                {
                    ((MonoBehaviour)c).Live(g.activeInHierarchy);
                }
            }
            foreach (Transform t in g.transform.children.ToArray())
            {
                if (t.gameObject.activeSelf)
                {
                    Refresh(t.gameObject);
                }
            }
        }

        // Runs a callback of the scripts; an exception is logged and the frame goes on, as in Unity.
        internal static bool Guard(Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception e)
            {
                Debug.LogError(e is TargetInvocationException ? e.InnerException : e);
                return false;
            }
        }

        #endregion
    }

    public static class Time
    {
        internal static double t, rt;           // game and real time
        public static float timeScale = 1f;

        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Tick(float dt)
        {
            frameCount++;
            deltaTime = dt * timeScale;
            t += deltaTime;
            rt += dt;
        }

        // Real time and the frame count go on: waits of kept objects count on them.
        internal static void Reset()
        {
            t = 0;
            deltaTime = 0;
            timeScale = 1f;
        }
    }

    // Presses from the host count for the next frame only.
    public static class Input
    {
        private static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        private static HashSet<int> buttons = new HashSet<int>();

        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool GetMouseButtonDown(int button) => buttons.Contains(button);
        public static void PressKey(KeyCode key) => keys.Add(key);
        public static void PressMouseButton(int button) => buttons.Add(button);

        internal static void Clear()
        {
            keys.Clear();
            buttons.Clear();
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }
}
