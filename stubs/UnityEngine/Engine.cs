// Stand-in of the Unity engine (it can't be had here): the frame loop that sends the lifecycle
// messages, steps routines and repeating invokes, and destroys objects at the end of a frame.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Repeat
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double next;
            internal float rate;
        }

        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Repeat> invokes = new List<Repeat>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static int escapeFrame = -1;
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static bool loaded;

        public static int frame { get; private set; }
        public static double time => clock.Elapsed.TotalSeconds;
        public static IEnumerable<GameObject> roots => all.Where(g => g.transform.parent == null).ToList();

        /// <summary>Drops the scene, so that a new one can be built; no message is sent until Load.</summary>
        public static void Reset()
        {
            all.Clear();
            routines.Clear();
            invokes.Clear();
            doomed.Clear();
            loaded = false;
        }

        /// <summary>Sends Awake and OnEnable to the built scene's active objects.</summary>
        public static void Load()
        {
            loaded = true;
            foreach (GameObject root in roots) Refresh(root);
        }

        /// <summary>Escape reads as pressed in the next frame.</summary>
        public static void PressEscape() => escapeFrame = frame + 1;

        public static void RunUntilIdle()
        {
            do Frame(); while (routines.Count > 0);
        }

        public static void Frame()
        {
            frame++;
            List<MonoBehaviour> live = all.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(m => m.enabledNow).ToList();
            foreach (MonoBehaviour behaviour in live.Where(m => !m.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in live.Where(m => m.enabledNow)) Send(behaviour, "Update");
            foreach (Repeat repeat in invokes.ToList())
            {
                if (invokes.Contains(repeat) && time >= repeat.next)
                {
                    repeat.next = time + repeat.rate;
                    Send(repeat.owner, repeat.method);
                }
            }
            foreach (Coroutine routine in routines.ToList())
            {
                if (routines.Contains(routine) && Ready(routine.wait)) Step(routine);
            }
            foreach (GameObject gone in doomed.ToList()) Kill(gone);
            doomed.Clear();
            Thread.Sleep(1);
        }

        /// <summary>
        /// Any yielded value but an unfinished WWW or Coroutine resumes in the next frame; Unity
        /// also honours waits such as WaitForSeconds.
        /// </summary>
        static bool Ready(object wait) => wait is WWW www ? www.isDone : !(wait is Coroutine c) || c.done;

        internal static void Step(Coroutine routine)
        {
            try
            {
                if (routine.routine.MoveNext())
                {
                    routine.wait = routine.routine.Current;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
            routine.done = true;
            routines.Remove(routine);
        }

        /// <summary>Sends Awake, OnEnable or OnDisable where the object's activity changed.</summary>
        internal static void Refresh(GameObject go)
        {
            if (!loaded) return;
            bool active = go.activeInHierarchy;
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (active && !behaviour.enabledNow)
                {
                    if (!behaviour.awoken)
                    {
                        behaviour.awoken = true;
                        Send(behaviour, "Awake");
                    }
                    behaviour.enabledNow = true;
                    Send(behaviour, "OnEnable");
                }
                else if (!active && behaviour.enabledNow)
                {
                    behaviour.enabledNow = false;
                    Send(behaviour, "OnDisable");
                    behaviour.StopAllCoroutines();
                }
            }
            foreach (Transform child in go.transform.children.ToList()) Refresh(child.gameObject);
        }

        static void Kill(GameObject go)
        {
            go.destroyed = true;
            // Only OnDisable is sent here; Unity also sends OnDestroy to the object's behaviours.
            Refresh(go);
            go.transform.parent?.children.Remove(go.transform);
            foreach (Transform t in go.transform.Tree()) all.Remove(t.gameObject);
            invokes.RemoveAll(i => !all.Contains(i.owner.gameObject));
        }

        static IEnumerable<Transform> Tree(this Transform t) => new[] { t }.Concat(t.children.SelectMany(Tree));

        internal static void Send(MonoBehaviour behaviour, string method)
        {
            MethodInfo found = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (found != null) Safe(() => found.Invoke(behaviour, null));
        }

        /// <summary>Runs one piece; an exception goes to the log and stops only that piece.</summary>
        public static void Safe(Action piece)
        {
            try
            {
                piece();
            }
            catch (Exception e)
            {
                Debug.LogError(e is TargetInvocationException t ? t.InnerException : e);
            }
        }
    }
}
