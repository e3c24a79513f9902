// Stand-in for the Unity engine's object model: Object (with Unity's destroyed-equals-null test),
// GameObject (components, hierarchy, activation, Find, SendMessage), Instantiate/Destroy, and the
// placeholders that stand for what scenes and prefabs would hold (see ../../README.md).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string m_name = "";
        internal bool m_destroyed;
        internal bool m_destroyQueued;

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        /// <summary>
        /// Runtime hash codes are not unique, so two live objects can share an ID here; Unity's
        /// instance IDs are unique.
        /// </summary>
        public int GetInstanceID() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && IsNull(this)); }
        public override int GetHashCode() { return GetInstanceID(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            if (t > 0f) { EngineHost.Schedule(t, () => Destroy(obj)); return; }
            EngineHost.QueueDestroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
            if (go != null) go.transform.root.gameObject.m_dontDestroy = true;
        }

        public static Object Instantiate(Object original)
        {
            if (original is GameObject) return Cloner.Clone((GameObject)original, null);
            if (original is Component)
            {
                GameObject clone = Cloner.Clone(((Component)original).gameObject, null);
                return clone.GetComponent(original.GetType());
            }
            // A ScriptableObject or TextAsset comes back as the same instance, so changes to the
            // result show in the original; Unity returns a copy.
            if (original is ScriptableObject || original is TextAsset) return original;
            return original;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object o = Instantiate(original);
            Transform t = o is GameObject ? ((GameObject)o).transform : (o is Component ? ((Component)o).transform : null);
            if (t != null) { t.position = position; t.rotation = rotation; }
            return o;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Component c in EngineHost.AllSceneComponents())
                if (type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy) return c;
            return null;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object[] FindObjectsOfType(Type type)
        {
            return EngineHost.AllSceneComponents().Where(c => type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy).ToArray<Object>();
        }

        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        Transform m_transform;
        internal bool m_activeSelf = true;
        internal bool m_dontDestroy;
        /// <summary>Part of a loaded asset (a prefab), not of the scene: no life cycle.</summary>
        internal bool m_isAsset;
        /// <summary>A blank object standing in for what a scene or prefab would hold.</summary>
        internal bool m_placeholder;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool asAsset)
        {
            this.name = name;
            m_isAsset = asAsset;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            if (!asAsset) EngineHost.AddRoot(this);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!m_activeSelf || m_destroyed) return false;
                Transform p = m_transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        /// <summary>Unity 3.x property: reading gives activeInHierarchy, setting acts as SetActive.</summary>
        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            bool wasActive = activeInHierarchy;
            m_activeSelf = value;
            bool nowActive = activeInHierarchy;
            if (wasActive != nowActive) EngineHost.ActivationChanged(this, nowActive);
        }

        public void SetActiveRecursively(bool state)
        {
            foreach (Transform t in m_transform.Children.ToArray()) t.gameObject.SetActiveRecursively(state);
            SetActive(state);
        }

        public bool CompareTag(string t) { return tag == t; }

        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(string className)
        {
            Type t = EngineHost.FindType(className);
            if (t == null) { Debug.LogError("AddComponent: no script named " + className); return null; }
            return AddComponent(t);
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return m_transform;
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type)) return null;
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            c.name = name;
            m_components.Add(c);
            EngineHost.WireOrDefer(c);
            EngineHost.ComponentAdded(c);
            return c;
        }

        /// <summary>On a placeholder the asked component is added, as the prefab would have held it.</summary>
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
                if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
            if (m_placeholder && !m_destroyed) return AddComponent(type);
            return null;
        }

        public T GetComponent<T>() where T : Component { return GetComponent(typeof(T)) as T; }

        public Component GetComponent(string type)
        {
            Type t = EngineHost.FindType(type);
            return t == null ? null : GetComponent(t);
        }

        public Component GetComponentInChildren(Type type)
        {
            Component found = FindInChildren(type);
            if (found == null && m_placeholder && !m_destroyed) return AddComponent(type);
            return found;
        }

        Component FindInChildren(Type type)
        {
            if (!activeInHierarchy && !m_isAsset) return null;
            foreach (Component c in m_components)
                if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
            foreach (Transform t in m_transform.Children)
            {
                Component c = t.gameObject.FindInChildren(type);
                if (c != null) return c;
            }
            return null;
        }

        public T GetComponentInChildren<T>() where T : Component { return GetComponentInChildren(typeof(T)) as T; }

        public Component[] GetComponents(Type type)
        {
            return m_components.Where(c => type.IsInstanceOfType(c) && !c.m_destroyed).ToArray();
        }

        public T[] GetComponents<T>() where T : Component { return GetComponents(typeof(T)).Cast<T>().ToArray(); }

        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> list = new List<Component>();
            CollectInChildren(type, includeInactive, list);
            return list.ToArray();
        }

        void CollectInChildren(Type type, bool includeInactive, List<Component> list)
        {
            if (!includeInactive && !activeInHierarchy && !m_isAsset) return;
            foreach (Component c in m_components)
                if (type.IsInstanceOfType(c) && !c.m_destroyed) list.Add(c);
            foreach (Transform t in m_transform.Children) t.gameObject.CollectInChildren(type, includeInactive, list);
        }

        public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren(typeof(T), false).Cast<T>().ToArray(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in m_components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.m_destroyed) continue;
                if (EngineHost.CallMessage(c, methodName, value)) received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options argument is ignored, so a missing receiver is never logged here; Unity
            // logs an error under RequireReceiver.
            for (Transform t = m_transform; t != null; t = t.parent) t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }

        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!activeInHierarchy) return;
            // Each level is sent DontRequireReceiver, so a broadcast that nothing receives is
            // never logged here, unlike Unity under RequireReceiver.
            SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
            foreach (Transform t in m_transform.Children.ToArray()) t.gameObject.BroadcastMessage(methodName, value, options);
        }

        /// <summary>Finds an active object by name, or by a path "a/b/c" from a root.</summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject root in EngineHost.Roots())
            {
                if (!root.activeInHierarchy) continue;
                if (parts.Length > 1)
                {
                    if (root.name != parts[0]) continue;
                    Transform t = root.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                else
                {
                    GameObject g = FindByName(root, name);
                    if (g != null) return g;
                }
            }
            return null;
        }

        static GameObject FindByName(GameObject g, string name)
        {
            if (!g.activeInHierarchy) return null;
            if (g.name == name) return g;
            foreach (Transform t in g.transform.Children)
            {
                GameObject f = FindByName(t.gameObject, name);
                if (f != null) return f;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array here, and FindGameObjectWithTag gives
            // null; Unity throws for it.
            return EngineHost.AllSceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    /// <summary>
    /// What scenes and prefabs would hold, and are not written: when a component is added, each of
    /// its public or [SerializeField] fields of type GameObject or of a component type that is still
    /// unassigned gets a blank child object named after the field, carrying that component. Arrays
    /// and lists start empty, as Unity gives them.
    /// </summary>
    static class Placeholders
    {
        [ThreadStatic] static List<Type> s_chain;

        public static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    yield return f;
                }
            }
        }

        public static void Wire(Component c)
        {
            if (c is Transform) return;
            Type type = c.GetType();
            if (s_chain == null) s_chain = new List<Type>();
            if (s_chain.Count > 8) return;
            s_chain.Add(type);
            try
            {
                foreach (FieldInfo f in SerializedFields(type))
                {
                    if (f.GetCustomAttribute<HideInInspector>() != null) continue;
                    Type ft = f.FieldType;
                    if (ft.IsArray)
                    {
                        if (f.GetValue(c) == null && IsObjectType(ft.GetElementType()))
                            f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                        continue;
                    }
                    if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        if (f.GetValue(c) == null && IsObjectType(ft.GetGenericArguments()[0]))
                            f.SetValue(c, Activator.CreateInstance(ft));
                        continue;
                    }
                    if (ft != typeof(GameObject) && !typeof(Component).IsAssignableFrom(ft)) continue;
                    if (ft.IsAbstract || f.GetValue(c) != null || (c.m_unset != null && c.m_unset.Contains(f.Name))) continue;
                    if (s_chain.Contains(ft)) continue;
                    GameObject child = new GameObject(f.Name, c.gameObject.m_isAsset);
                    child.m_placeholder = true;
                    child.transform.SetParent(c.transform, false);
                    if (ft == typeof(GameObject)) f.SetValue(c, child);
                    else if (ft == typeof(Transform)) f.SetValue(c, child.transform);
                    else f.SetValue(c, child.AddComponent(ft));
                }
            }
            finally { s_chain.RemoveAt(s_chain.Count - 1); }
        }

        static bool IsObjectType(Type t) { return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t); }
    }

    /// <summary>Instantiate: copies a hierarchy, its components and their serialized fields.</summary>
    static class Cloner
    {
        public static GameObject Clone(GameObject original, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<Component> created = new List<Component>();
            GameObject clone;
            using (EngineHost.SuspendLifeCycle())
            {
                clone = CopyObject(original, map, created);
                clone.name = original.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> kv in map.ToArray())
                    if (kv.Key is Component && !(kv.Key is Transform)) CopyFields((Component)kv.Key, (Component)kv.Value, map);
                if (parent != null) clone.transform.SetParent(parent, false);
            }
            EngineHost.StartLifeCycle(created);
            return clone;
        }

        static GameObject CopyObject(GameObject src, Dictionary<Object, Object> map, List<Component> created)
        {
            GameObject dst = new GameObject(src.name, false);
            dst.m_placeholder = src.m_placeholder;
            dst.m_activeSelf = src.m_activeSelf;
            dst.tag = src.tag;
            dst.layer = src.layer;
            map[src] = dst;
            map[src.transform] = dst.transform;
            dst.transform.localPosition = src.transform.localPosition;
            dst.transform.localRotation = src.transform.localRotation;
            dst.transform.localScale = src.transform.localScale;
            foreach (Component c in src.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.m_gameObject = dst;
                n.name = dst.name;
                if (c is Behaviour) ((Behaviour)n).m_enabled = ((Behaviour)c).m_enabled;
                dst.m_components.Add(n);
                map[c] = n;
                created.Add(n);
            }
            foreach (Transform t in src.transform.Children)
            {
                GameObject child = CopyObject(t.gameObject, map, created);
                child.transform.SetParent(dst.transform, false);
            }
            return dst;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Placeholders.SerializedFields(src.GetType()))
                f.SetValue(dst, Remap(f.GetValue(src), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object)
            {
                Object mapped;
                return map.TryGetValue((Object)value, out mapped) ? mapped : value;
            }
            if (value is Array)
            {
                Array a = (Array)value;
                Type et = a.GetType().GetElementType();
                if (!typeof(Object).IsAssignableFrom(et)) return a.Clone();
                Array b = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++) b.SetValue(Remap(a.GetValue(i), map), i);
                return b;
            }
            if (value is IList && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList a = (IList)value;
                IList b = (IList)Activator.CreateInstance(value.GetType());
                foreach (object o in a) b.Add(Remap(o, map));
                return b;
            }
            return value;
        }
    }
}
