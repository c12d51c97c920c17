// Stand-in for the Unity engine (UnityEngine): Object, Component, Behaviour, HideFlags, SerializeField.
using System;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public class Object
    {
        internal bool destroyed;
        private string m_Name = "";

        public virtual string name { get => m_Name; set => m_Name = value; }

        public HideFlags hideFlags { get; set; }

        /// <summary>
        /// A copy of a GameObject or a component's object (with children and components) goes into
        /// the scene as a root; references inside the copy point into the copy.
        /// </summary>
        public static Object Instantiate(Object original) => Builder.Clone(original, null);

        /// <summary>The copy goes under parent, keeping its local values.</summary>
        public static Object Instantiate(Object original, Transform parent) => Builder.Clone(original, parent);

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Builder.Clone(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Builder.Clone(original, parent);
        }

        /// <summary>Takes effect at the end of the frame; the object then equals null.</summary>
        public static void Destroy(Object obj)
        {
            if (!(obj is null))
            {
                Engine.pendingDestroy.Add(obj);
            }
        }

        internal Object CloneRaw() => (Object)MemberwiseClone();

        private static bool IsNull(Object o) => o is null || o.destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn)
            {
                return xn && yn;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object o) => !IsNull(o);

        public override bool Equals(object other) => other is null ? destroyed : other is Object o && this == o;

        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
    }

    public abstract class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject => m_GameObject;

        public Transform transform => m_GameObject.transform;

        public override string name { get => m_GameObject.name; set => m_GameObject.name = value; }

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();

        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();

        public void SendMessage(string methodName, object value = null) => m_GameObject.SendMessage(methodName, value);

        /// <summary>Copies the engine state kept by this kind of component (used by Instantiate).</summary>
        internal virtual void CopyFrom(Component source)
        {
        }
    }

    public abstract class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (this is MonoBehaviour mb)
                {
                    Engine.Reconcile(mb);
                }
            }
        }

        internal override void CopyFrom(Component source) => m_Enabled = ((Behaviour)source).m_Enabled;
    }
}
