/*
 * Stand-in of Unity's UnityEngine.Object: names, hide flags, the "fake null" of destroyed objects,
 * Destroy, DontDestroyOnLoad, FindObjectOfType and Instantiate, which clones a hierarchy and points
 * the clone's fields at the clone's own objects. Also the small attributes and flags the scripts use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        private string objName;
        internal bool dead;                     // destroyed: equal to null from then on
        public HideFlags hideFlags;

        public virtual string name
        {
            get { return objName; }
            set { objName = value; }
        }

        #region Fake null

        private static bool IsNull(Object o) => ReferenceEquals(o, null) || o.dead;

        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => (other == null || other is Object) && this == (Object)other;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        #endregion

        #region Destroy, find

        // At once: OnDisable if active, OnDestroy, detached, then marked destroyed.
        public static void Destroy(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is GameObject)
            {
                ((GameObject)obj).Kill();
            }
            else if (obj is Component && !(obj is Transform))
            {
                ((Component)obj).Kill();
                ((Component)obj).gameObject.comps.Remove((Component)obj);
            }
            else
            {
                // A Transform ends up here and is marked destroyed, so it compares equal to null
                // from then on while its object lives. Unity refuses to destroy a Transform and
                // logs an error.
                obj.dead = true;
            }
        }

        // Marks the object's root to outlive Engine.Reset, as a scene load would.
        public static void DontDestroyOnLoad(Object target)
        {
            Transform t = target is GameObject ? ((GameObject)target).transform : ((Component)target).transform;
            // Unity keeps only root objects and warns when given a child. This stub walks up and
            // marks the child's root instead.
            while (t.parent != null)
            {
                t = t.parent;
            }
            t.gameObject.keep = true;
        }

        // The first component of type T on an active object.
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject root in Engine.roots.ToArray())
            {
                T found = FindIn<T>(root);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static T FindIn<T>(GameObject g) where T : Object
        {
            T found = g.activeSelf ? g.GetComponent<T>() : null;
            for (int i = 0; found == null && g.activeSelf && i < g.transform.childCount; i++)
            {
                found = FindIn<T>(g.transform.GetChild(i).gameObject);
            }
            return found;
        }

        #endregion

        #region Instantiate

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null);
        }

        // Clones the whole hierarchy; fields that referred inside the original refer to the clone.
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original is GameObject ? (GameObject)(Object)original : ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (Object clone in map.Values)
            {
                for (Type t = clone.GetType(); clone is Component && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        f.SetValue(clone, Counterpart(f.GetValue(clone), map));
                    }
                }
            }
            Engine.roots.Add(copy);
            copy.transform.SetParent(parent, false);
            Engine.Refresh(copy);
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject g, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(g);
            map[g] = copy;
            foreach (Component c in g.comps)
            {
                // Copy is a memberwise clone, so every field, serialized or not, keeps its value
                // in the clone. Unity's Instantiate copies only serialized fields.
                copy.comps.Add(c.Copy(copy));
                map[c] = copy.comps[copy.comps.Count - 1];
            }
            foreach (Transform child in g.transform.children)
            {
                Transform t = CloneTree(child.gameObject, map).transform;
                t.parentT = copy.transform;
                copy.transform.children.Add(t);
            }
            return copy;
        }

        // The clone's counterpart of a field value; arrays and lists of objects are new ones.
        private static object Counterpart(object v, Dictionary<Object, Object> map)
        {
            Type type = v == null ? null : v.GetType();
            Object m;
            if (v is Object)
            {
                return map.TryGetValue((Object)v, out m) ? m : v;
            }
            if (v is UnityEventBase)
            {
                return Activator.CreateInstance(type);      // runtime listeners are not cloned
            }
            if (v is Array && typeof(Object).IsAssignableFrom(type.GetElementType()))
            {
                Array a = (Array)((Array)v).Clone();
                for (int i = 0; i < a.Length; i++)
                {
                    a.SetValue(Counterpart(a.GetValue(i), map), i);
                }
                return a;
            }
            if (v is IList && type.IsGenericType && typeof(Object).IsAssignableFrom(type.GetGenericArguments()[0]))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object e in (IList)v)
                {
                    list.Add(Counterpart(e, map));
                }
                return list;
            }
            return v;
        }

        #endregion
    }

    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
}

namespace AOT
{
    // Marks a static method that native code calls back.
    [System.AttributeUsage(System.AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : System.Attribute
    {
        public MonoPInvokeCallbackAttribute(System.Type type) { }
    }
}
