// Stand-in for Unity's GameObject: active state, tag and layer, components and the Find calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;
        internal bool prefab;
        internal bool keptOnLoad;
        Transform ownTransform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool active)
        {
            this.name = name;
            activeFlag = active;
            Attach(new Transform());
            Engine.gameObjects.Add(this);
        }

        public Transform transform => ownTransform;
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => activeFlag;
        public bool activeInHierarchy => activeFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool InScene => !destroyed && !transform.root.gameObject.prefab;
        internal bool Live => InScene && activeInHierarchy;
        /// <summary>
        /// Always the active scene here; in Unity each GameObject reports the scene it actually
        /// belongs to.
        /// </summary>
        public UnityEngine.SceneManagement.Scene scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene();

        public bool CompareTag(string tag) { return this.tag == tag; }

        internal void Attach(Component c)
        {
            c.owner = this;
            if (c is Transform t)
            {
                if (ownTransform != null)
                {
                    t.CopyLocal(ownTransform);
                    if (ownTransform.parent != null) t.SetParent(ownTransform.parent, false);
                    foreach (Transform child in ownTransform.children.ToList()) child.SetParent(t, false);
                    components.Remove(ownTransform);
                }
                ownTransform = t;
                components.Insert(0, t);
                return;
            }
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (Live) Engine.Wake(c);
            return c;
        }

        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            bool wasLive = Live;
            if (!value && wasLive) Engine.Deactivate(this);
            activeFlag = value;
            if (value && Live) Engine.Activate(this);
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
        public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return Tree(includeInactive).SelectMany(g => g.components.OfType<T>()).ToArray(); }
        /// <summary>
        /// Also stops on inactive parents, unlike Unity, whose GetComponentInParent returns
        /// components only from active GameObjects by default.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }
        /// <summary>
        /// Collects from inactive parents too; Unity's default leaves inactive GameObjects out.
        /// </summary>
        public T[] GetComponentsInParent<T>()
        {
            var found = new List<T>();
            for (Transform t = transform; t != null; t = t.parent) found.AddRange(t.gameObject.GetComponents<T>());
            return found.ToArray();
        }

        internal IEnumerable<GameObject> Tree(bool includeInactive = true)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (Transform child in transform.children.ToList())
                foreach (GameObject g in child.gameObject.Tree(includeInactive)) yield return g;
        }

        /// <summary>
        /// The options argument is ignored here, while Unity uses RequireReceiver to report an
        /// error when no component has the method.
        /// </summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                if (!b.destroyed) Engine.Call(b, methodName, value);
        }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                string[] path = name.TrimStart('/').Split(new[] { '/' }, 2);
                GameObject top = Engine.LiveObjects().FirstOrDefault(g => g.transform.parent == null && g.name == path[0]);
                return top?.transform.Find(path[1])?.gameObject;
            }
            return Engine.LiveObjects().FirstOrDefault(g => g.name == name);
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject FindGameObjectWithTag(string tag) { return Engine.LiveObjects().FirstOrDefault(g => g.tag == tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.LiveObjects().Where(g => g.tag == tag).ToArray(); }
    }
}
