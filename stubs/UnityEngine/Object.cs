// Stand-in for the Unity engine, written from the calls in src/: objects, their components and hierarchy.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Copies the object, its children and its components into the scene, and returns the copy's
        /// counterpart of the original.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var source = Owner(original);
            var copy = source.Copy(null);
            copy.name = source.name + "(Clone)";
            Engine.Enable(copy);
            return (T)(original is Component c ? copy.components[source.components.IndexOf(c)] : (Object)copy);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // OnEnable runs in the copy before its position is set, whereas Unity creates the copy
            // already in place.
            var copy = Instantiate(original);
            var transform = Owner(copy).transform;
            transform.position = position;
            transform.rotation = rotation;
            return copy;
        }

        static GameObject Owner(Object obj) => (obj as Component)?.gameObject ?? (GameObject)obj;

        /// <summary>
        /// Only a GameObject can be destroyed here; a component fails the cast and throws, where
        /// Unity removes the component.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f) => Engine.Destroy((GameObject)obj, t);
    }

    public class GameObject : Object
    {
        /// <summary>
        /// Any string is accepted as a tag, whereas Unity throws for a tag the project does not
        /// define.
        /// </summary>
        public string tag = "Untagged";
        internal List<Component> components = new();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.roots.Add(transform);
        }

        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool inScene => transform.parent?.gameObject.inScene ?? Engine.roots.Contains(transform);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            // Deactivating sends no OnDisable, unlike Unity.
            active = value;
            if (!was && activeInHierarchy && inScene)
            {
                Engine.Enable(this);
            }
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public static GameObject FindGameObjectWithTag(string tag) => Engine.Active().FirstOrDefault(g => g.CompareTag(tag));

        internal GameObject Copy(Transform parent)
        {
            var copy = (GameObject)MemberwiseClone();
            // Component fields are copied as they are, so references into the copied tree still
            // point at the originals; Unity remaps them to the clones.
            copy.components = components.Select(c => c.Clone(copy)).ToList();
            copy.transform.parent = parent;
            foreach (Transform child in transform)
            {
                child.gameObject.Copy(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        internal virtual Component Clone(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public Quaternion rotation;
        internal List<Transform> children = new();
        Transform parentTransform;

        /// <summary>A transform with no parent is one of the roots of the scene it was made in.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                (parentTransform?.children ?? Engine.roots).Remove(this);
                parentTransform = value;
                (value?.children ?? Engine.roots).Add(this);
            }
        }

        public void Translate(Vector3 translation) =>
            position = new Vector3(position.x + translation.x, position.y + translation.y, position.z + translation.z);

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        internal override Component Clone(GameObject owner)
        {
            var copy = (Transform)base.Clone(owner);
            copy.children = new();
            copy.parentTransform = null;
            return copy;
        }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine) => Engine.Step(this, routine);

        /// <summary>Calls a message such as Start or OnCollisionEnter2D by name, as the engine does.</summary>
        internal void Call(string message, params object[] args) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
    }
}
