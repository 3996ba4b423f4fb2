// A stand-in for the Unity engine: objects, components and the scripts' base classes, with only
// the members that the scripts and the start call. Nothing is rendered; a transform is a plain
// position and parent, with no hierarchy.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // Nothing is rendered and boxes stay axis-aligned, so the rotation is not kept.
            GameObject clone = new GameObject(original.name + "(Clone)");
            clone.tag = original.tag;
            clone.SetActive(original.activeSelf);
            clone.transform.position = position;
            foreach (Component component in original.components)
            {
                Component copy = (Component)component.MemberwiseClone();
                copy.gameObject = clone;
                copy.awoken = copy.started = false;
                clone.components.Add(copy);
            }
            PlayerLoop.Awake(clone);
            return clone;
        }

        // The object leaves play at the end of the frame; destroying it again is harmless.
        public static void Destroy(Object obj)
        {
            PlayerLoop.destroyed.Add(obj);
        }

        // Components of type T on the active objects in play, in the order the objects came.
        public static T[] FindObjectsOfType<T>()
        {
            return PlayerLoop.objects.Where(obj => obj.activeSelf)
                .SelectMany(obj => obj.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform = new Transform();
        public bool activeSelf { get; private set; } = true;
        internal readonly List<Component> components = new List<Component>();

        // A new object is in play, as in a Unity scene; a prefab is made with in_play false.
        public GameObject(string name, bool in_play = true)
        {
            this.name = name;
            if (in_play)
            {
                PlayerLoop.objects.Add(this);
            }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject Find(string name)
        {
            return PlayerLoop.objects.FirstOrDefault(obj => obj.activeSelf && obj.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return PlayerLoop.objects.Where(obj => obj.activeSelf && obj.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool awoken, started;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        // Runs the coroutine at once up to its first yield; the frame loop goes on with it.
        public void StartCoroutine(IEnumerator routine)
        {
            PlayerLoop.StartCoroutine(routine);
        }
    }

    public class Transform
    {
        public Vector3 position;
        public Transform parent;

        // Nothing is rendered and boxes stay axis-aligned, so a rotation changes nothing here.
        public void Rotate(Vector3 eulers)
        {
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
    }
}
