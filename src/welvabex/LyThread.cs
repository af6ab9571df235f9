/*
 * Routes actions onto the game's main thread. init must be called from the main thread: it records
 * that thread, creates a hidden, persistent helper GameObject, and installs a run function that
 * queues actions posted from other threads. The helper's coroutine wakes every 0.2 seconds of real
 * time, calls SdkLoader.onAppThreadUpdate, and then drains the queue, so a queued action runs
 * roughly within that interval. Until init or setRunOnMainThreadFunc supplies a function,
 * runOnAppMainThread runs each action on the calling thread.
 */
using System;
using System.Threading;
using System.Collections;
using System.Collections.Generic;

namespace welvabex
{
    public class LyThread
    {
        public delegate void RunOnMainThreadFunc(Action action);
        private static RunOnMainThreadFunc m_runOnMainThreadFunc = null;

        public static void init()
        {
            MainThreadDispatcher.init();
            // Overwrites any function installed earlier through setRunOnMainThreadFunc, and a
            // later setRunOnMainThreadFunc call replaces this one in turn.
            m_runOnMainThreadFunc = delegate(Action action) {
                MainThreadDispatcher.DispatchToMainThread(action);
            };
        }

        public static void setRunOnMainThreadFunc(RunOnMainThreadFunc runOnMainThreadFunc)
        {
            m_runOnMainThreadFunc = runOnMainThreadFunc;
        }
        
        // 在游戏主线程执行
        public static void runOnAppMainThread(Action action)
        {
            if (m_runOnMainThreadFunc == null)
            {
                action();
            }
            else
            {
                m_runOnMainThreadFunc(action);
            }
        }

        internal static class MainThreadDispatcher
        {
            private static List<Action> dispatchActions = new List<Action>();
            private static System.Threading.Mutex dispatchActionsMutex = new Mutex();

            public static int currentFrame = 0;
            private static bool helperCreated;
        
            private static Thread mainThread = null;

            public static void init()
            {
                if (mainThread == null)
                {
                    Thread thisThread = Thread.CurrentThread;
                
                    // Rejects threads that are MTA, pool threads, or have a managed id above 1.
                    // mainThread then stays null, and DispatchToMainThread queues every action,
                    // even one posted from the real main thread.
                    if (thisThread.GetApartmentState() == ApartmentState.MTA
                        || thisThread.ManagedThreadId > 1
                        || thisThread.IsThreadPoolThread)
                    {
                        UnityEngine.Debug.Log("Trying to Init a WorkerThread as the MainThread! ");
                    } 
                    else
                    {
                        mainThread = thisThread;
                    }
		        }

                if (!helperCreated)
                {
                    createHelperGameObject();
                }
            }

            private static void createHelperGameObject() {
                UnityEngine.GameObject helperObject = new UnityEngine.GameObject("MainThreadDispatchHelper");
                MainThreadDispatchHelper helper = helperObject.AddComponent<MainThreadDispatchHelper>();
                // Hidden from the hierarchy and the inspector, and kept across scene loads so the
                // ticks never stop.
                helperObject.hideFlags = UnityEngine.HideFlags.HideInHierarchy | UnityEngine.HideFlags.HideInInspector;
                helper.hideFlags = UnityEngine.HideFlags.HideInHierarchy | UnityEngine.HideFlags.HideInInspector;
                UnityEngine.Object.DontDestroyOnLoad(helperObject);
                helperCreated = true;
            }

            public static void update()
            {
                dispatchActionsIfPresent();
            }
        
            private static void dispatchActionsIfPresent()
            {
                // Count is read without the mutex as a quick check, and an action added just after
                // the check is taken on the next tick.
                if (dispatchActions != null && dispatchActions.Count > 0)
                {
                    dispatchActionsMutex.WaitOne();
                    // Swaps in a new list under the mutex and runs the old batch outside it, so
                    // the lock is held only briefly and actions posted during the batch wait for
                    // the next tick. An action that throws is logged and the rest still run.
                    List<Action> actions = dispatchActions;
                    dispatchActions = new List<Action>();
                    dispatchActionsMutex.ReleaseMutex();
                    foreach (Action action in actions)
                    {
                        try
                        {
                            action();
                        }
                        catch (Exception e)
                        {
                            UnityEngine.Debug.LogError(e);
                        }
                    }
                }
            }

            public static void DispatchToMainThread(Action action)
            {
                // An action posted from the main thread runs at once instead of waiting up to 0.2
                // seconds.
                if (Thread.CurrentThread != mainThread)
                {
                    dispatchActionsMutex.WaitOne();
                    dispatchActions.Add(action);
                    dispatchActionsMutex.ReleaseMutex();
                }
                else
                {
                    action();
                }
            }
        
        }

        internal class MainThreadDispatchHelper : UnityEngine.MonoBehaviour
        {
            private float WaitForSecondsTime = 0.2f;
            private UnityEngine.Coroutine coroutine;
            private void Awake()
            {
                if (coroutine != null)
                {
                    StopCoroutine(coroutine);
                }
                coroutine = StartCoroutine("UpdateTime");
            }

            IEnumerator UpdateTime()
            {
                while (true)
                {
                    // A realtime wait keeps the ticks going when Time.timeScale is 0.
                    yield return new UnityEngine.WaitForSecondsRealtime(WaitForSecondsTime);
                    try
                    {
                        SdkLoader.onAppThreadUpdate();
                    }
                    catch (Exception e)
                    {
                        UnityEngine.Debug.LogError(e);
                    }
                    UpdateMainThreadDispatcher();
                }
            }

            private void UpdateMainThreadDispatcher()
            {
                MainThreadDispatcher.update();
            }
        }
    }
}
