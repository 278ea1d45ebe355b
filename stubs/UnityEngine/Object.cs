// Stand-in for Unity's object model (Unity is not rebuilt here): Object with Unity's fake null,
// GameObject, Component, Behaviour, MonoBehaviour and Transform, with only the members that
// src/ and player/ call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }

        // A destroyed object compares equal to null and is false as a bool, as in Unity.
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => (!a && !b) || ReferenceEquals(a, b) && a;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static void Destroy(Object obj) => Host.Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) => Host.Destroy(obj, t);
        /// <summary>
        /// Only the position reaches Host.Instantiate, so the rotation argument is dropped here,
        /// while Unity gives the copy that rotation.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Host.Instantiate(original, position);

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            if (typeof(T) == typeof(GameObject)) return Host.ActiveObjects().Cast<T>().ToArray();
            return Host.ActiveObjects().SelectMany(g => g.components).OfType<T>().ToArray();
        }
    }

    public class ScriptableObject : Object { }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent ? transform.parent.gameObject.activeInHierarchy : !isAsset);
        [Obsolete] public bool active => activeInHierarchy;
        public GameObject gameObject => this;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new Transform { go = this };
            components.Add(transform);
            if (inScene) Host.roots.Add(this);
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            if (value) Host.Activated(this);
            else Host.Deactivated(this);
        }

        internal void SetActiveSilently(bool value) => activeSelf = value;

        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T), true);
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour b && activeInHierarchy) Host.Wake(b);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        // The object itself always, then its children depth first while they are active in the
        // hierarchy (or all of them with includeInactive).
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>(components.OfType<T>());
            foreach (var child in transform.children)
                if (includeInactive || child.gameObject.activeInHierarchy)
                    found.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
            return found.ToArray();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.ActiveObjects().Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public override string name { get => go.name; set => go.name = value; }
        public bool CompareTag(string t) => go.tag == t;
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awakened, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
        public void Invoke(string methodName, float time) => Host.Invoke(this, methodName, time);
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            // The world position here is the parent's position plus localPosition, without the
            // parent's rotation or scale, unlike Unity, which applies both to localPosition.
            get => parentTransform ? parentTransform.position + localPosition : localPosition;
            set => localPosition = parentTransform ? value - parentTransform.position : value;
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                if (parentTransform) parentTransform.children.Remove(this);
                else Host.roots.Remove(go);
                parentTransform = value;
                if (value) value.children.Add(this);
                else if (!go.isAsset) Host.roots.Add(go);
            }
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public void Translate(Vector3 translation) => position += translation;

        // Finds a child by name, or by a path of names, active or not.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (!t) return null;
            }
            return t;
        }
    }

    public sealed class SerializeField : Attribute { }
    /// <summary>
    /// The header text is not kept here, while Unity's HeaderAttribute stores it in its header
    /// field.
    /// </summary>
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } }
    /// <summary>
    /// The limits are not kept in this stub, while Unity's RangeAttribute stores them in its min
    /// and max fields.
    /// </summary>
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}
