// Stand-in for the Unity engine, not Unity: objects, components and their lifecycle.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        // Copies the object with its components and children; the copy gets Awake and OnEnable.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // This stub ignores the rotation argument, while Unity applies it to the copy.
            var copy = Copy(original, original.name + "(Clone)", null);
            copy.transform.position = position;
            return copy;
        }

        static GameObject Copy(GameObject original, string name, Transform parent)
        {
            var copy = new GameObject(name) { tag = original.tag };
            copy.transform.SetParent(parent);
            copy.SetActive(original.activeSelf);
            foreach (var component in original.components)
            {
                var clone = (Component)component.MemberwiseClone();
                if (clone is MonoBehaviour behaviour)
                {
                    behaviour.started = false;
                }
                copy.Attach(clone);
            }
            foreach (var child in original.transform.children)
            {
                Copy(child.gameObject, child.name, copy.transform);
            }
            return copy;
        }

        // Takes the object and its children out of the scene: no more Update, their coroutines stop.
        public static void Destroy(GameObject obj)
        {
            // This stub removes the object at once and calls no OnDisable or OnDestroy. Unity
            // destroys it at the end of the frame and calls both.
            Engine.Remove(obj);
        }
    }

    public class GameObject : Object
    {
        public string tag;
        public Transform transform;
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == active)
            {
                return;
            }
            active = value;
            foreach (var component in components.ToArray())
            {
                Engine.Call(component, value ? "OnEnable" : "OnDisable");
            }
        }

        /// <summary>
        /// The Transform is not in components, so GetComponent&lt;Transform&gt;() gives null here,
        /// unlike Unity.
        /// </summary>
        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            Attach(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            Engine.Call(component, "Awake");
            if (activeInHierarchy)
            {
                Engine.Call(component, "OnEnable");
            }
        }

        // Calls the method, whatever its access, on each component that has it.
        public void SendMessage(string methodName, object value)
        {
            foreach (var component in components.ToArray())
            {
                // A missing receiver is silently skipped here, while Unity logs an error by
                // default.
                Engine.Call(component, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public override string name => gameObject.name;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Run(this, routine);
        }

        public static void print(object message)
        {
            System.Console.WriteLine(message);
        }
    }
}
