/*
 * Stand-in of the Timers plug-in: SetTimer runs an action once after that many seconds of scaled
 * game time, from the frame loop. A timer whose owner object was destroyed is dropped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Timers
{
    public class TimersManager
    {
        private class Timer
        {
            public object owner;
            public double at;
            public Action action;
        }

        public static readonly TimersManager Instance = new TimersManager();
        private List<Timer> timers = new List<Timer>();

        public void SetTimer(object owner, float seconds, Action action)
        {
            timers.Add(new Timer { owner = owner, at = Time.t + seconds, action = action });
        }

        internal void Tick()
        {
            foreach (Timer t in timers.ToArray())
            {
                UnityEngine.Object o = t.owner as UnityEngine.Object;
                if (!ReferenceEquals(o, null) && o == null)
                {
                    timers.Remove(t);
                }
                else if (Time.t >= t.at - 1e-6)
                {
                    timers.Remove(t);
                    Engine.Guard(t.action);
                }
            }
        }

        internal void Clear() => timers.Clear();
    }
}
