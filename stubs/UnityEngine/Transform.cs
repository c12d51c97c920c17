// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform (plain hierarchy, no matrices).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        /// <summary>The parent's position plus localPosition (rotation and scale are not applied).</summary>
        public Vector3 position
        {
            get => m_Parent is null ? localPosition : m_Parent.position + localPosition;
            set => localPosition = m_Parent is null ? value : value - m_Parent.position;
        }

        public Quaternion rotation
        {
            get => m_Parent is null ? localRotation : m_Parent.rotation * localRotation;
            set => localRotation = m_Parent is null ? value : m_Parent.rotation.Inverse() * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        public Transform parent { get => m_Parent; set => SetParent(value, true); }

        public int childCount => children.Count;

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            for (Transform t = p; !(t is null); t = t.m_Parent)
            {
                if (ReferenceEquals(t, this))
                {
                    return;
                }
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Detach();
            Attach(p);
            // Unity also keeps the world scale when worldPositionStays is true, but this stub
            // restores only position and rotation.
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
            Engine.Reconcile(gameObject);
        }

        internal void Detach()
        {
            if (m_Parent is null)
            {
                Engine.RemoveRef(Engine.roots, gameObject);
            }
            else
            {
                Engine.RemoveRef(m_Parent.children, this);
                m_Parent = null;
            }
        }

        internal void Attach(Transform p)
        {
            if (p is null)
            {
                if (gameObject.inScene)
                {
                    Engine.roots.Add(gameObject);
                }
                return;
            }
            m_Parent = p;
            p.children.Add(this);
            SetInScene(p.gameObject.inScene);
        }

        private void SetInScene(bool value)
        {
            gameObject.inScene = value;
            foreach (Transform child in children)
            {
                child.SetInScene(value);
            }
        }

        /// <summary>Past the last child, bare children named by their index are added up to index.</summary>
        public Transform GetChild(int index)
        {
            // Unity throws for an index past the last child, but this stub adds children until the
            // index exists.
            while (children.Count <= index)
            {
                new GameObject(children.Count.ToString(), gameObject.inScene, this);
            }
            return children[index];
        }

        private List<Transform> Siblings()
        {
            if (!(m_Parent is null))
            {
                return m_Parent.children;
            }
            List<Transform> list = new List<Transform>();
            foreach (GameObject go in Engine.roots)
            {
                list.Add(go.transform);
            }
            return list;
        }

        public void SetSiblingIndex(int index)
        {
            List<Transform> siblings = Siblings();
            if (!Engine.RemoveRef(siblings, this))
            {
                return;
            }
            siblings.Insert(Mathf.Clamp(index, 0, siblings.Count), this);
            if (m_Parent is null)
            {
                Engine.roots.Clear();
                foreach (Transform t in siblings)
                {
                    Engine.roots.Add(t.gameObject);
                }
            }
        }

        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public IEnumerator GetEnumerator() => new List<Transform>(children).GetEnumerator();
    }

    public class RectTransform : Transform
    {
        /// <summary>localPosition's x and y.</summary>
        public Vector2 anchoredPosition
        {
            // In Unity this is measured from the anchor reference point and equals localPosition
            // only when that point is the parent's pivot. This stub always uses localPosition.
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Vector2 sizeDelta { get; set; }
    }
}
