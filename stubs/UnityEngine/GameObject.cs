// Stand-in for the Unity engine (UnityEngine): GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool m_Active = true;
        /// <summary>False for prefab objects made by bundles: they get no messages and are not found.</summary>
        internal bool inScene;

        public GameObject(string name, params Type[] components) : this(name, true, null)
        {
            foreach (Type type in components)
            {
                AddRaw(type);
            }
            Engine.Reconcile(this);
        }

        /// <summary>Makes an object under parent (or a root) without sending any message.</summary>
        internal GameObject(string name, bool inScene, Transform parent)
        {
            this.name = name;
            this.inScene = inScene;
            // Every object here gets a RectTransform as its first component, whereas Unity gives a
            // new GameObject a plain Transform.
            RectTransform t = new RectTransform();
            t.m_GameObject = this;
            components.Add(t);
            t.Attach(parent);
        }

        public Transform transform => (Transform)components[0];

        public GameObject gameObject => this;

        public bool activeSelf => m_Active;

        public bool activeInHierarchy
        {
            get
            {
                if (!inScene || !m_Active)
                {
                    return false;
                }
                Transform p = transform.m_Parent;
                return p is null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_Active == value)
            {
                return;
            }
            m_Active = value;
            Engine.Reconcile(this);
        }

        /// <summary>
        /// On an object lacking a T, a non-abstract component class T (not Transform) is added and
        /// filled as a prefab would have held it.
        /// </summary>
        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            // Unity's GetComponent returns null when no component matches, while this stub goes on
            // to add and return one.
            Type type = typeof(T);
            if (!Builder.CanMake(type) || typeof(Transform).IsAssignableFrom(type))
            {
                return default(T);
            }
            Component made = Builder.AddFilled(this, type);
            Engine.Reconcile(this);
            return (T)(object)made;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            Component c = AddRaw(componentType);
            if (c is MonoBehaviour mb)
            {
                Engine.Reconcile(mb);
            }
            return c;
        }

        internal Component AddRaw(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return transform;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            components.Add(c);
            return c;
        }

        /// <summary>The first scene object active in the hierarchy with that name.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.SceneObjects())
            {
                // Only the object's own name is compared, unlike Unity, where a name containing
                // '/' is followed as a path through the hierarchy.
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>Calls the method (any visibility) on every MonoBehaviour of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
            {
                received |= Engine.CallByName(mb, methodName, value, out object result);
            }
            if (!received)
            {
                Engine.Print("[SendMessage] " + methodName + " has no receiver on " + name);
            }
        }
    }
}
