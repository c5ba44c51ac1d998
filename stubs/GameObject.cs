// Stand-in for the Unity engine: GameObject, written from its callers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool active = true, asset, keep;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            tr = new Transform();
            tr.go = this;
            comps.Add(tr);
            Host.objects.Add(this);
            foreach (Type t in components)
                if (t == typeof(RectTransform)) EnsureRectTransform();
                else AddComponent(t);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (tr.p == null || tr.p.gameObject.activeInHierarchy);
        internal bool InScene => !destroyed && !asset && activeInHierarchy;

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            if (!value) Host.Disable(this);
            active = value;
            if (!was && activeInHierarchy) Host.Wake(this);
        }

        internal void EnsureRectTransform()
        {
            if (tr is RectTransform) return;
            var r = new RectTransform { go = this, p = tr.p, kids = tr.kids, lp = tr.lp, lr = tr.lr, ls = tr.ls };
            if (r.p != null) r.p.kids[r.p.kids.IndexOf(tr)] = r;
            foreach (Transform k in r.kids) k.p = r;
            tr.destroyed = true;
            comps[comps.IndexOf(tr)] = r;
            tr = r;
        }

        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            comps.Add(c);
            c.OnAdded();
            if (c is MonoBehaviour) Serialized(c);
            if (InScene && !Host.building) Host.Awake(c);
            return c;
        }

        // As the engine's serializer does, a script's serialized strings, arrays, lists and
        // serializable classes start empty rather than null.
        static void Serialized(Component c)
        {
            foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            {
                Type t = f.FieldType;
                if (f.GetValue(c) != null || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.DeclaringType.Assembly == typeof(GameObject).Assembly) continue;
                if (t == typeof(string)) f.SetValue(c, "");
                else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsClass && !typeof(Object).IsAssignableFrom(t) && (t.IsDefined(typeof(SerializableAttribute), false) || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
                    f.SetValue(c, Activator.CreateInstance(t));
            }
        }

        public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() =>
            tr.Hierarchy().Where(t => t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.comps.OfType<T>()).ToArray();
        public T GetComponentInParent<T>()
        {
            for (Transform t = tr; t != null; t = t.p)
                if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent<T>() is T c) return c;
            return default;
        }

        public void SendMessage(string methodName) => Host.Send(this, methodName, false, null);
        public void SendMessage(string methodName, object value) => Host.Send(this, methodName, true, value);

        static IEnumerable<GameObject> Scene => Host.objects.Where(g => g.InScene).ToList();
        /// <summary>
        /// Matches the name exactly. Unity's GameObject.Find also accepts a path of names joined by
        /// slashes; here such a string finds nothing unless some object has that whole string as
        /// its name.
        /// </summary>
        public static GameObject Find(string name) => Scene.FirstOrDefault(g => g.name == name);
        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws. The array
        /// form below likewise gives an empty array where Unity throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Scene.FirstOrDefault(g => g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Scene.Where(g => g.tag == tag).ToArray();
    }
}
