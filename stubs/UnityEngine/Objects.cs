// Stands in for Unity's engine: objects, components and the transform hierarchy, as the game's scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        internal virtual bool IsGone => destroyed;

        // A destroyed object compares equal to null, as Unity's do
        public static bool operator ==(Object a, Object b)
        {
            bool aGone = a is null || a.IsGone;
            bool bGone = b is null || b.IsGone;
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => this == other as Object;

        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original) => Instantiate(original, null, false);

        public static GameObject Instantiate(GameObject original, Transform parent) => Instantiate(original, parent, false);

        public static GameObject Instantiate(GameObject original, Transform parent, bool worldPositionStays)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component component) CopyFields(component, (Component)pair.Value, map);
            }
            copy.name = original.name + "(Clone)";
            copy.transform.SetParent(parent, worldPositionStays);
            return copy;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            GameObject copy = Instantiate(original, parent, false);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name, original.transform.GetType()) { tag = original.tag };
            copy.SetActive(original.activeSelf);
            map[original.transform] = copy.transform;
            foreach (Component component in original.components)
            {
                if (!(component is Transform)) map[component] = copy.AddComponent(component.GetType());
            }
            foreach (Transform child in original.transform)
            {
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        // Copies the fields that Unity serializes; references inside the copied tree point at their copies
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type type = from.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || !(field.IsPublic || field.IsDefined(typeof(SerializeField)))) continue;
                    object value = field.GetValue(from);
                    // Arrays, lists and other non-Object values are shared by reference between
                    // original and copy, unlike Unity, which clones serialized lists and arrays.
                    field.SetValue(to, value is Object reference && map.TryGetValue(reference, out Object copy) ? copy : value);
                }
            }
        }

        // Marks the object to be destroyed at the end of the frame
        public static void Destroy(Object obj)
        {
            // Only a GameObject is queued; destroying a component does nothing here, unlike Unity,
            // which removes that component.
            if (obj is GameObject gameObject) Engine.toDestroy.Add(gameObject);
        }

        public static T[] FindObjectsOfType<T>()
        {
            var found = new List<T>();
            foreach (GameObject gameObject in Engine.objects)
            {
                if (gameObject.activeInHierarchy) found.AddRange(gameObject.GetComponents<T>());
            }
            return found.ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        // A type of Transform among the components gives the object that transform, as a RectTransform for UI objects
        public GameObject(string name, params Type[] componentTypes)
        {
            this.name = name;
            Type transformType = Array.Find(componentTypes, type => typeof(Transform).IsAssignableFrom(type)) ?? typeof(Transform);
            transform = (Transform)AddComponent(transformType);
            foreach (Type type in componentTypes)
            {
                if (type != transformType) AddComponent(type);
            }
            Engine.objects.Add(this);
        }

        // Takes the object and its children out of the scene, to serve as a prefab for Instantiate
        public GameObject AsPrefab()
        {
            Engine.objects.Remove(this);
            foreach (Transform child in transform) child.gameObject.AsPrefab();
            return this;
        }

        /// <summary>
        /// Changing activeSelf sends no OnEnable or OnDisable, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.owner = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found) return found;
            }
            return default;
        }

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        // The components of this object and of its active descendants
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>(GetComponents<T>());
            foreach (Transform child in transform)
            {
                if (child.gameObject.activeSelf) found.AddRange(child.gameObject.GetComponentsInChildren<T>());
            }
            return found.ToArray();
        }

        // The first active object of the loaded scene with this name
        public static GameObject Find(string name) => Engine.objects.Find(gameObject => gameObject.activeInHierarchy && gameObject.name == name);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.FindAll(gameObject => gameObject.activeInHierarchy && gameObject.tag == tag).ToArray();
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        internal override bool IsGone => owner.destroyed;

        public T GetComponent<T>() => owner.GetComponent<T>();

        public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();

        public T GetComponentInParent<T>()
        {
            for (Transform current = transform; current is not null; current = current.parent)
            {
                T found = current.GetComponent<T>();
                if (found is not null) return found;
            }
            return default;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    // Position is the parent's position plus the local one; rotation and scale do not enter it
    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 localEulerAngles;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public Vector3 position
        {
            get { return parentTransform is null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform is null ? value : value - parentTransform.position; }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) position = world;
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
