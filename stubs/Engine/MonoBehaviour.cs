/*
 * Stand-in of Unity's MonoBehaviour and coroutines. Life-cycle methods (Awake, OnEnable, Start,
 * Update, OnDisable, OnDestroy) are found by name, private or public, on the class or its bases.
 * Coroutines run at once to their first yield, then resume in the frame loop after the Updates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Component
    {
        internal bool awoken, started, enabledCalled;
        internal List<Coroutine> routines = new List<Coroutine>();
        private static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        #region Life cycle

        // A parameterless method by name, private or public, on the class or its bases.
        internal static MethodInfo Method(Type type, string name)
        {
            MethodInfo m;
            if (!methods.TryGetValue((type, name), out m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[(type, name)] = m;
            }
            return m;
        }

        // A life-cycle method, if the class has one; an exception is logged, as Unity does.
        private void Call(string name)
        {
            MethodInfo m = Method(GetType(), name);
            if (m != null)
            {
                Engine.Guard(() => m.Invoke(this, null));
            }
        }

        // Brings the behaviour to its object's state: Awake (once) and OnEnable, or OnDisable.
        internal void Live(bool on)
        {
            if (on == enabledCalled || dead)
            {
                return;
            }
            if (on && !awoken)
            {
                awoken = true;
                Call("Awake");
                if (!gameObject.activeInHierarchy || enabledCalled)
                {
                    return;
                }
            }
            enabledCalled = on;
            if (on)
            {
                Engine.live.Add(this);
                Call("OnEnable");
            }
            else
            {
                Engine.live.Remove(this);
                StopAllCoroutines();
                Call("OnDisable");
            }
        }

        // Start once, before the first Update.
        internal void RunStart()
        {
            if (enabledCalled && !started)
            {
                started = true;
                Call("Start");
            }
        }

        internal void RunUpdate()
        {
            RunStart();
            if (enabledCalled)
            {
                Call("Update");
            }
        }

        internal override void Kill()
        {
            Live(false);
            if (awoken)
            {
                Call("OnDestroy");
            }
            dead = true;
        }

        internal override Component Copy(GameObject owner)
        {
            MonoBehaviour b = (MonoBehaviour)base.Copy(owner);
            b.awoken = b.started = b.enabledCalled = false;
            b.routines = new List<Coroutine>();
            return b;
        }

        #endregion

        #region Coroutines

        // Refused (null) while the object is inactive, as Unity does.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, routine);
            routines.Add(co);
            Engine.routines.Add(co);
            co.Step();
            return co;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            Coroutine co = StartCoroutine((IEnumerator)Method(GetType(), methodName).Invoke(this, null));
            if (co != null)
            {
                co.method = methodName;
            }
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.Stop();
            }
        }

        // Stops the coroutines started with this method name.
        public void StopCoroutine(string methodName)
        {
            routines.FindAll(co => co.method == methodName).ForEach(co => co.Stop());
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in routines.ToArray())
            {
                co.Stop();
            }
        }

        #endregion
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        private MonoBehaviour owner;
        private Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object wait;                    // the last yielded value
        private int frame;                      // the frame of the last yield
        internal double until;                  // the game time a WaitForSeconds ends at
        internal string method;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        // Never in the frame of the yield; then by what was yielded.
        internal bool Ready() => Time.frameCount > frame && Time.t >= until - 1e-6 && (!(wait is Coroutine) || ((Coroutine)wait).done);

        // Runs to the next yield; a yielded IEnumerator runs as a sub-coroutine.
        internal void Step()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more = false;
                if (!Engine.Guard(() => more = top.MoveNext()))
                {
                    Stop();                     // an exception ends the coroutine
                }
                if (done)
                {
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0)
                    {
                        Stop();
                    }
                }
                else if (top.Current is IEnumerator)
                {
                    stack.Push((IEnumerator)top.Current);
                }
                else
                {
                    wait = top.Current;
                    frame = Time.frameCount;
                    until = Time.t + (wait is WaitForSeconds ? ((WaitForSeconds)wait).seconds : -1);
                    return;
                }
            }
        }

        internal void Stop()
        {
            done = true;
            owner.routines.Remove(this);
        }
    }

    // Scaled game time: it does not pass while Time.timeScale is 0.
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // A yield that waits while keepWaiting is true, checked once a frame.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    // Unscaled time, counted from the first check.
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private float seconds;
        private double until = -1;

        public WaitForSecondsRealtime(float time)
        {
            seconds = time;
        }

        public override bool keepWaiting
        {
            get
            {
                until = until < 0 ? Time.rt + seconds : until;
                return Time.rt < until - 1e-6;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting => !predicate();
    }
}
