// A stand-in for the Unity engine: the Unity player's frame loop. One call runs one frame of a
// fixed 0.02 s: Awake, Start, FixedUpdate, the physics step, Update, coroutines, then the
// frame's destroys. The messages are the scripts' own methods, called by reflection.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        const float delta_time = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<Object> destroyed = new HashSet<Object>();
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Routine> new_routines = new List<Routine>();

        class Routine
        {
            public IEnumerator steps;
            public float wait;
        }

        // Empties the world before a scene is built.
        public static void Reset()
        {
            objects.Clear();
            destroyed.Clear();
            touching.Clear();
            routines.Clear();
            new_routines.Clear();
            Input.held.Clear();
        }

        public static void RunFrame(IEnumerable<string> keys)
        {
            Input.Hold(keys);
            foreach (GameObject obj in objects.ToArray())
            {
                Awake(obj);
            }
            Send("FixedUpdate");
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                body.Step(delta_time);
            }
            Trigger();
            Send("Update");
            RunCoroutines();
            objects.RemoveAll(destroyed.Contains);
            touching.RemoveWhere(pair => destroyed.Contains(pair.Item1.gameObject) || destroyed.Contains(pair.Item2.gameObject));
            destroyed.Clear();
        }

        internal static void Awake(GameObject obj)
        {
            foreach (Component component in obj.components.Where(c => !c.awoken).ToArray())
            {
                component.awoken = true;
                Message(component, "Awake");
            }
        }

        // Sends the message to the enabled scripts on active objects, each started first.
        static void Send(string message)
        {
            foreach (MonoBehaviour script in Object.FindObjectsOfType<MonoBehaviour>().Where(s => s.enabled))
            {
                if (!script.started)
                {
                    script.started = true;
                    Message(script, "Start");
                }
                Message(script, message);
            }
        }

        // When two boxes begin to overlap, each object's scripts are told of the other.
        static void Trigger()
        {
            Collider[] colliders = Object.FindObjectsOfType<Collider>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (!a.Overlaps(b))
                    {
                        touching.Remove((a, b));
                    }
                    else if (touching.Add((a, b)))
                    {
                        TellOf(a, b);
                        TellOf(b, a);
                    }
                }
            }
        }

        static void TellOf(Collider to, Collider other)
        {
            foreach (Component component in to.gameObject.components.ToArray())
            {
                Message(component, "OnTriggerEnter", other);
            }
        }

        static void Message(Component component, string message, params object[] args)
        {
            if (component is MonoBehaviour)
            {
                BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                component.GetType().GetMethod(message, flags)?.Invoke(component, args);
            }
        }

        internal static void StartCoroutine(IEnumerator steps)
        {
            Routine routine = new Routine { steps = steps };
            if (Advance(routine))
            {
                new_routines.Add(routine);
            }
        }

        // A coroutine waits for the next frame after yield return null, or for the seconds of a
        // WaitForSeconds counted in frame time; one started in this frame goes on in the next.
        static void RunCoroutines()
        {
            foreach (Routine routine in routines.ToArray())
            {
                routine.wait -= delta_time;
                if (routine.wait < 0.001f && !Advance(routine))
                {
                    routines.Remove(routine);
                }
            }
            routines.AddRange(new_routines);
            new_routines.Clear();
        }

        static bool Advance(Routine routine)
        {
            if (!routine.steps.MoveNext())
            {
                return false;
            }
            routine.wait = (routine.steps.Current as WaitForSeconds)?.seconds ?? 0f;
            return true;
        }
    }
}
