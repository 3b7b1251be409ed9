// Stand-in for Unity's Object, GameObject, Component and Behaviour: the object tree, components, activation, Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string ownName = "";

        public virtual string name { get => ownName; set => ownName = value; }

        public override string ToString() => name + " (" + GetType().Name + ")";

        // Deep copy of a GameObject (or of a component's GameObject) with its children and components, appended to parent.
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Cloner.Clone(original, parent);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        readonly RectTransform rect;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            // Every GameObject here gets a RectTransform. In Unity, a GameObject made with new
            // GameObject gets a plain Transform.
            rect = new RectTransform();
            Attach(rect);
            Engine.Register(this);
        }

        public string tag { get; set; } = "Untagged";
        public Transform transform => rect;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (rect.parent == null || rect.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Attach(c);
            if (Engine.begun && activeInHierarchy && c is MonoBehaviour mb)
            {
                Engine.Wake(mb);
            }
            return c;
        }

        internal void SetActiveFlag(bool value)
        {
            active = value;
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
            Engine.Register(c);
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components)
            {
                if (c is T t)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            active = value;
            if (!Engine.begun || (rect.parent != null && !rect.parent.gameObject.activeInHierarchy))
            {
                return;
            }
            if (value)
            {
                Engine.Activated(this);
            }
            else
            {
                Engine.Deactivated(this);
            }
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }

        public T GetComponent<T>() => owner.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        bool on = true;

        public bool enabled
        {
            get => on;
            set
            {
                if (on != value)
                {
                    on = value;
                    EnabledChanged();
                }
            }
        }

        internal virtual void EnabledChanged() { }

        // Called when the object leaves the hierarchy's active state.
        internal virtual void Deactivated() { }
    }

    // Instantiate: copies the hierarchy, then the components' fields with references into the copy remapped.
    static class Cloner
    {
        public static T Clone<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // Unity's Instantiate also accepts other Object kinds, such as a ScriptableObject.
                // This stub accepts only a GameObject or a Component.
                throw new ArgumentException("Instantiate needs a GameObject or a Component");
            }
            var map = new Dictionary<GameObject, GameObject>();
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
            {
                for (int i = 1; i < pair.Key.components.Count; i++)
                {
                    CopyFields(pair.Key.components[i], pair.Value.components[i], map);
                }
            }
            // The copy keeps its local position under parent, as Unity's Instantiate(original,
            // parent) does.
            copy.transform.SetParent(parent);
            if (Engine.begun && copy.activeInHierarchy)
            {
                Engine.Activated(copy);
            }
            if (original is Component oc)
            {
                return (T)(Object)copy.components[source.components.IndexOf(oc)];
            }
            return (T)(Object)copy;
        }

        static GameObject CopyTree(GameObject source, Dictionary<GameObject, GameObject> map)
        {
            var go = new GameObject(source.name);
            map[source] = go;
            go.tag = source.tag;
            go.SetActiveFlag(source.activeSelf);
            var st = (RectTransform)source.transform;
            var t = (RectTransform)go.transform;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            t.sizeDelta = st.sizeDelta;
            for (int i = 1; i < source.components.Count; i++)
            {
                var c = (Component)Activator.CreateInstance(source.components[i].GetType(), true);
                go.Attach(c);
            }
            for (int i = 0; i < st.childCount; i++)
            {
                CopyTree(st.GetChild(i).gameObject, map).transform.SetParent(t);
            }
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<GameObject, GameObject> map)
        {
            // Every field not marked NonSerialized and not readonly is copied, private fields
            // included. Unity's Instantiate copies only serialized fields, meaning public ones or
            // those marked SerializeField.
            for (Type type = from.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly)
                    {
                        f.SetValue(to, Remap(f.GetValue(from), map));
                    }
                }
            }
        }

        static object Remap(object value, Dictionary<GameObject, GameObject> map)
        {
            switch (value)
            {
                case GameObject g:
                    return map.TryGetValue(g, out var ng) ? ng : g;
                case Component c:
                    return c.gameObject != null && map.TryGetValue(c.gameObject, out var cg) ? cg.components[c.gameObject.components.IndexOf(c)] : c;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++)
                    {
                        arr.SetValue(Remap(a.GetValue(i), map), i);
                    }
                    return arr;
                case IList l when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var list = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in l)
                    {
                        list.Add(Remap(item, map));
                    }
                    return list;
                default:
                    return value;
            }
        }
    }
}
