// Stand-in for the Unity engine: objects, game objects, components, the transform hierarchy and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;

        /// <summary>
        /// The delay t is ignored here and the object is only queued for Host, while Unity destroys
        /// it after t seconds.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f) { if (obj) Host.pendingDestroy.Add(obj); }
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) { if (obj) obj.DestroyNow(); }
        internal virtual void DestroyNow() { destroyed = true; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static Object Instantiate(Object original)
        {
            GameObject go = original as GameObject ?? ((Component)original).gameObject;
            GameObject copy = GameObject.Clone(go);
            return original is GameObject ? (Object)copy : copy.GetComponent(original.GetType());
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public override bool Equals(object o) { return o is Object && this == (Object)o; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true, isAsset;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            isAsset = Host.assetMode;
            transform = new Transform();
            Attach(transform);
            if (!isAsset) Host.objects.Add(this);
        }

        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy { get { return activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (value == activeSelfValue) return;
            bool was = activeInHierarchy;
            if (!value) Host.SetActiveTree(this, false, was);
            activeSelfValue = value;
            if (value) Host.SetActiveTree(this, true, was);
        }

        void Attach(Component c) { c.gameObject = this; c.transform = transform; components.Add(c); }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            Attach(c);
            if (!isAsset) Host.Awaken(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type t) { return components.FirstOrDefault(c => c && t.IsInstanceOfType(c)); }
        public T[] GetComponents<T>() { return components.Where(c => c && c is T).Cast<T>().ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, bool inactive, List<T> list)
        {
            if (!inactive && !go.activeSelfValue) return;
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform) Collect(child.gameObject, inactive, list);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public void SendMessage(string methodName, object value = null) { Send(methodName, value, true); }
        void Send(string methodName, object value, bool requireReceiver)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour) || !c) continue;
                if (Host.FindMethod(c.GetType(), methodName) == null) continue;
                received = true;
                Host.Call(c, methodName, value);
            }
            if (!received && requireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName, object parameter = null)
        {
            foreach (GameObject go in Host.Tree(this).Where(g => g.activeInHierarchy).ToArray()) go.Send(methodName, parameter, false);
        }

        public static GameObject Find(string name)
        {
            string[] path = name.TrimStart('/').Split('/');
            foreach (GameObject go in Host.objects.ToArray())
            {
                if (!go || go.name != path[path.Length - 1] || !go.activeInHierarchy) continue;
                Transform t = go.transform;
                int i = path.Length - 2;
                while (i >= 0 && t.parent != null && t.parent.name == path[i]) { t = t.parent; i--; }
                if (i < 0 && (!name.StartsWith("/") || t.parent == null)) return go;
            }
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        /// <summary>
        /// An undefined tag gives an empty result here, while Unity throws a UnityException for a
        /// tag missing from the tag manager.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Host.objects.Where(g => g && g.tag == tag && g.activeInHierarchy).ToArray();
        }

        // As Unity does: the whole tree is disabled (OnDisable) before anything in it is destroyed.
        internal override void DestroyNow()
        {
            if (destroyed) return;
            if (activeInHierarchy) Host.SetActiveTree(this, false, true);
            DestroyTree();
        }
        void DestroyTree()
        {
            foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyTree();
            foreach (Component c in components.ToArray()) { Host.Call(c, "OnDestroy"); c.destroyed = true; }
            if (transform.parent != null) transform.parent.children.Remove(transform);
            destroyed = true;
            Host.objects.Remove(this);
        }

        // Unity's Instantiate: copies the hierarchy; references into the copied hierarchy point at the copies.
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<object, object>();
            GameObject copy = CloneTree(original, null, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            copy.transform.parentValue = null;
            if (copy.activeInHierarchy) foreach (GameObject go in Host.Tree(copy)) foreach (Component c in go.components) Host.Awaken(c);
            return copy;
        }
        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            bool mode = Host.assetMode;
            Host.assetMode = false;
            // The copy keeps the original's name; Unity's Instantiate appends "(Clone)" to the
            // name of the root copy.
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeSelfValue = src.activeSelfValue };
            Host.assetMode = mode;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            if (parent != null) { go.transform.parentValue = parent; parent.children.Add(go.transform); }
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component n = c.GetType().Assembly == typeof(Object).Assembly ? c.Copy() : (Component)Activator.CreateInstance(c.GetType());
                go.Attach(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.children) CloneTree(child.gameObject, go.transform, map);
            return go;
        }
        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            bool engine = src.GetType().Assembly == typeof(Object).Assembly;
            for (Type t = src.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (engine || f.IsPublic)
                        f.SetValue(dst, Remap(f.GetValue(src), map, engine));
        }
        static object Remap(object v, Dictionary<object, object> map, bool engine)
        {
            object m;
            if (v != null && map.TryGetValue(v, out m)) return m;
            if (v is Material && engine) return ((Material)v).Copy();
            Array a = v as Array;
            if (a != null && a.GetType().GetElementType().IsClass)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map, engine), i);
                return n;
            }
            return v;
        }
    }

    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get; internal set; }
        internal virtual Component Copy() { return (Component)MemberwiseClone(); }
        public new string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
        public void BroadcastMessage(string methodName, object parameter = null) { gameObject.BroadcastMessage(methodName, parameter); }
        public override string ToString() { return gameObject.name + " (" + GetType().Name + ")"; }
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;
        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (value == enabledValue) return;
                enabledValue = value;
                if (this is MonoBehaviour && gameObject.activeInHierarchy && !gameObject.isAsset)
                    if (value) Host.Awaken(this); else Host.Call(this, "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>
        /// The routine starts even when the GameObject is inactive, while Unity logs an error and
        /// does not start it.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(routine);
            coroutines.Add(co);
            co.Step(this);
            return co;
        }
        public void StopAllCoroutines() { foreach (Coroutine c in coroutines) c.done = true; coroutines.Clear(); }
    }

    public class YieldInstruction { }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Coroutine : YieldInstruction
    {
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done, endOfFrame;
        float resumeAt;
        Coroutine waitingFor;

        internal Coroutine(IEnumerator routine) { stack.Push(routine); }

        internal bool Ready(bool atEndOfFrame)
        {
            if (done || endOfFrame != atEndOfFrame) return false;
            if (waitingFor != null && !waitingFor.done) return false;
            return Time.time >= resumeAt;
        }

        // Runs the routine until its next yield, as Unity does on StartCoroutine and on each resume.
        internal void Step(MonoBehaviour owner)
        {
            endOfFrame = false; waitingFor = null; resumeAt = 0;
            while (stack.Count > 0 && !done)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext()) { stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator) { stack.Push((IEnumerator)y); continue; }
                if (y is WaitForSeconds) resumeAt = Time.time + ((WaitForSeconds)y).seconds;
                else if (y is WaitForEndOfFrame) endOfFrame = true;
                else if (y is Coroutine) waitingFor = (Coroutine)y;
                else resumeAt = Time.time + 1e-6f;
                return;
            }
            done = true;
        }
    }

    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentValue; }
            set { SetParent(value, true); }
        }
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
            if (parentValue != null) parentValue.children.Remove(this);
            parentValue = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
            }
        }
        public int childCount { get { return children.Count; } }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
        public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.parentValue) if (t == p) return true; return false; }
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
                if ((t = t.children.FirstOrDefault(c => c.name == part)) == null) return null;
            return t;
        }
        public Transform FindChild(string path) { return Find(path); }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(localPosition, localRotation, localScale);
                return parentValue == null ? local : parentValue.localToWorldMatrix * local;
            }
        }
        public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }
        public Vector3 position
        {
            get { return parentValue == null ? localPosition : parentValue.localToWorldMatrix.MultiplyPoint3x4(localPosition); }
            set { localPosition = parentValue == null ? value : parentValue.worldToLocalMatrix.MultiplyPoint3x4(value); }
        }
        public Quaternion rotation
        {
            get { return parentValue == null ? localRotation : parentValue.rotation * localRotation; }
            set { localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale
        {
            get { return parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale); }
        }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public void Translate(Vector3 t, Space relativeTo = Space.Self) { position += relativeTo == Space.Self ? TransformDirection(t) : t; }
        public void Translate(float x, float y, float z, Space relativeTo = Space.Self) { Translate(new Vector3(x, y, z), relativeTo); }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Vector3 target) { Vector3 d = target - position; if (d != Vector3.zero) rotation = Quaternion.LookRotation(d); }
        public void LookAt(Transform target) { LookAt(target.position); }
    }
}
