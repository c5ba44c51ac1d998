// Stand-in for the Unity engine: Object (null semantics, Instantiate, Destroy), written from its callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        int id = ++nextId;
        internal bool destroyed;
        string objName = "";

        public virtual string name { get => objName; set => objName = value; }
        public int GetInstanceID() => id;

        static bool Dead(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
        public override int GetHashCode() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = (T)Clone(original, true, position, rotation);
            return copy;
        }
        public static Object Instantiate(Object original) => Clone(original, false, default, default);

        static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            GameObject root = original as GameObject ?? (original as Component)?.gameObject;
            if (root == null)
            {
                Object c = (Object)original.MemberwiseClone();
                c.id = ++nextId;
                c.name = original.name + "(Clone)";
                return c;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var gos = new List<GameObject>();
            var comps = new List<Component>();
            foreach (Transform t in root.transform.Hierarchy())
            {
                GameObject go = t.gameObject, g = (GameObject)go.MemberwiseClone();
                g.id = ++nextId;
                g.asset = false;
                g.keep = false;
                map[go] = g;
                gos.Add(g);
                foreach (Component c in go.comps)
                {
                    // MemberwiseClone copies every field, private and unserialized ones included,
                    // and Remap replaces only arrays and List<T>, so other reference fields stay
                    // shared with the original; Unity's Instantiate copies serialized fields only.
                    Component k = (Component)c.MemberwiseClone();
                    k.id = ++nextId;
                    k.awoken = k.started = false;
                    map[c] = k;
                    comps.Add(k);
                }
            }
            foreach (GameObject g in gos) Remap(g, map);
            foreach (Component k in comps) Remap(k, map);
            GameObject copy = (GameObject)map[root];
            copy.name = root.name + "(Clone)";
            Transform ct = copy.transform;
            ct.p = null;
            ct.lp = place ? position : root.transform.position;
            ct.lr = place ? rotation : root.transform.rotation;
            foreach (GameObject g in gos) Host.objects.Add(g);
            foreach (Component k in comps) k.OnCloned();
            Host.Wake(copy);
            return original is GameObject ? copy : map[original];
        }

        static void Remap(object obj, Dictionary<Object, Object> map)
        {
            for (Type t = obj.GetType(); t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(obj);
                    if (v is Object o)
                    {
                        if (map.TryGetValue(o, out Object n)) f.SetValue(obj, n);
                    }
                    else if (v is Array a)
                    {
                        Array c = (Array)a.Clone();
                        if (typeof(Object).IsAssignableFrom(c.GetType().GetElementType()))
                            for (int i = 0; i < c.Length; i++)
                                if (c.GetValue(i) is Object e && map.TryGetValue(e, out Object n)) c.SetValue(n, i);
                        f.SetValue(obj, c);
                    }
                    else if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
                    {
                        IList c = (IList)Activator.CreateInstance(v.GetType(), l);
                        for (int i = 0; i < c.Count; i++)
                            if (c[i] is Object e && map.TryGetValue(e, out Object n)) c[i] = n;
                        f.SetValue(obj, c);
                    }
                }
        }

        public static void Destroy(Object obj, float t = 0) => Host.destroys.Add((obj, Host.now + t));

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Any object is accepted here and its root is marked, whereas Unity applies
            // DontDestroyOnLoad only to root GameObjects or components on them and warns
            // otherwise.
            go.transform.root.gameObject.keep = true;
        }
    }
}
