/*
 * Stand-in of Unity's GameObject, Component, Transform and RectTransform: a tree of named objects,
 * each with a RectTransform as its transform, active flags, components and Find by name or path.
 * Geometry is kept plain: positions add up along the parents, no rotation or scale math.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> comps = new List<Component>();
        internal bool active = true;
        internal bool keep;                     // DontDestroyOnLoad

        // Active, at the scene's root.
        public GameObject(string name)
        {
            this.name = name;
            comps.Add(new RectTransform { go = this });
            Engine.roots.Add(this);
        }

        // A bare copy for Instantiate: name and active flag, no components, outside the scene.
        internal GameObject(GameObject source)
        {
            name = source.name;
            active = source.active;
        }

        // An inactive object outside the scene, as a loaded asset.
        internal static GameObject Asset(string name)
        {
            GameObject g = new GameObject(name);
            g.active = false;
            Engine.roots.Remove(g);
            return g;
        }

        public Transform transform => (Transform)comps[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !dead && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active != value)
            {
                active = value;
                Engine.Refresh(this);
            }
        }

        #region Components

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        // On an active object a behaviour gets Awake and OnEnable at once.
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            comps.Add(c);
            if (c is MonoBehaviour)
            {
                ((MonoBehaviour)c).Live(activeInHierarchy);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            Component c = comps.Find(k => k is T);
            return c == null ? default(T) : (T)(object)c;
        }

        public T[] GetComponents<T>() => comps.FindAll(k => k is T).ConvertAll(k => (T)(object)k).ToArray();

        #endregion

        #region Find, destroy

        // An active object by name, or by a path "a/b/c" from a root.
        public static GameObject Find(string name)
        {
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            foreach (GameObject root in Engine.roots.ToArray())
            {
                Transform t = slash < 0 ? Search(root.transform, path)
                    : root.name == path.Substring(0, slash) ? root.transform.Find(path.Substring(slash + 1)) : null;
                if (t != null && t.gameObject.activeInHierarchy)
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        private static Transform Search(Transform t, string name)
        {
            Transform found = t.gameObject.activeSelf && t.name == name ? t : null;
            for (int i = 0; found == null && t.gameObject.activeSelf && i < t.childCount; i++)
            {
                found = Search(t.GetChild(i), name);
            }
            return found;
        }

        internal void Kill()
        {
            SetActive(false);
            KillTree(this);
            transform.parentT?.children.Remove(transform);
            Engine.roots.Remove(this);
        }

        private static void KillTree(GameObject g)
        {
            foreach (Component c in g.comps.ToArray())
            {
                c.Kill();
            }
            foreach (Transform child in g.transform.children.ToArray())
            {
                KillTree(child.gameObject);
            }
            g.dead = true;
        }

        #endregion
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public T GetComponent<T>() => go.GetComponent<T>();

        public override string name
        {
            get { return go.name; }
            set { go.name = value; }
        }

        // A memberwise copy owned by another object, for Instantiate.
        internal virtual Component Copy(GameObject owner)
        {
            Component c = (Component)MemberwiseClone();
            c.go = owner;
            return c;
        }

        internal virtual void Kill()
        {
            dead = true;
        }
    }

    public class Transform : Component
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal override Component Copy(GameObject owner)
        {
            Transform t = (Transform)base.Copy(owner);
            t.parentT = null;
            t.children = new List<Transform>();
            return t;
        }

        #region Geometry

        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.position + localPosition; }
            set { localPosition = parentT == null ? value : value - parentT.position; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        #endregion

        #region Tree

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value); }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        // A child by name, or a path "a/b/c" below this one; inactive ones are found too.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t == null ? null : t.children.Find(c => c.name == part);
            }
            return t;
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        // Activation follows the new parent: Awake/OnEnable or OnDisable as the state changes.
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentT))
            {
                return;
            }
            Vector3 world = position;
            parentT?.children.Remove(this);
            Engine.roots.Remove(go);
            parentT = p;
            if (p != null)
            {
                p.children.Add(this);
            }
            else
            {
                Engine.roots.Add(go);
            }
            if (worldPositionStays)
            {
                position = world;
            }
            Engine.Refresh(go);
        }

        #endregion
    }

    // Anchors meet at the pivot (the centre): the anchored position is the local one, the size sizeDelta.
    public class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal,
            Vertical
        }

        public Vector2 sizeDelta = new Vector2(100, 100);

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);

        // Lower-left corner; moving it resizes and re-centres.
        public Vector2 offsetMin
        {
            get { return anchoredPosition - sizeDelta * 0.5f; }
            set { Vector2 d = value - offsetMin; sizeDelta -= d; anchoredPosition += d * 0.5f; }
        }

        // Upper-right corner.
        public Vector2 offsetMax
        {
            get { return anchoredPosition + sizeDelta * 0.5f; }
            set { Vector2 d = value - offsetMax; sizeDelta += d; anchoredPosition += d * 0.5f; }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            sizeDelta = axis == Axis.Horizontal ? new Vector2(size, sizeDelta.y) : new Vector2(sizeDelta.x, size);
        }
    }
}
