// Stand-in for the Unity engine, not Unity: the frame loop and the coroutines (stand-in only).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public double due;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static int frame;
        static double time;

        // Runs frames of 0.1 s: Start and Update on active objects, then the coroutines that are due.
        public static void Step(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / 0.1); i++)
            {
                frame++;
                time += 0.1 * Time.timeScale;
                foreach (var obj in objects.ToArray())
                {
                    foreach (var behaviour in obj.components.OfType<MonoBehaviour>().ToArray())
                    {
                        if (!objects.Contains(obj) || !obj.activeInHierarchy)
                        {
                            break;
                        }
                        if (!behaviour.started)
                        {
                            behaviour.started = true;
                            Call(behaviour, "Start");
                        }
                        Call(behaviour, "Update");
                    }
                }
                foreach (var routine in routines.ToArray())
                {
                    if (routines.Contains(routine) && routine.frame <= frame && routine.due <= time + 1e-6)
                    {
                        Advance(routine);
                    }
                }
            }
        }

        // Disables and forgets every object and coroutine, for a fresh scene.
        public static void Unload()
        {
            foreach (var obj in objects.ToArray())
            {
                obj.SetActive(false);
            }
            objects.Clear();
            routines.Clear();
            Time.timeScale = 1f;
        }

        internal static void Run(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Advance(routine);
        }

        // Runs the routine up to its next yield: null waits a frame, WaitForSeconds scaled time.
        static void Advance(Routine routine)
        {
            bool more;
            try
            {
                more = routine.body.MoveNext();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                more = false;
            }
            if (!more)
            {
                routines.Remove(routine);
                return;
            }
            routine.frame = frame + 1;
            routine.due = time + ((routine.body.Current as WaitForSeconds)?.seconds ?? 0);
        }

        internal static void Remove(GameObject obj)
        {
            objects.Remove(obj);
            routines.RemoveAll(r => r.owner.gameObject == obj);
            foreach (var child in obj.transform.children)
            {
                Remove(child.gameObject);
            }
        }

        // Calls a method by name, whatever its access; an exception is logged, as the engine does.
        internal static void Call(object target, string method, params object[] args)
        {
            var info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                info?.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }
    }
}
