// Stand-in for the Unity engine (UnityEngine.dll): objects, components, behaviours and the
// transform hierarchy, with only the members that the scripts in src/ use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string objectName;

        public Object() { Resources.all.Add(this); }
        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && IsNull(this); }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// Gives only the name; Unity's Object.ToString adds the type in parentheses after it.
        /// </summary>
        public override string ToString() { return name; }

        public static void Destroy(Object obj) { Engine.QueueDestroy(obj); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static Object Instantiate(Object original)
        {
            // Only a GameObject can be cloned here, and passing a component throws
            // InvalidCastException; Unity clones the component's whole GameObject and returns the
            // matching component of the copy.
            var go = (GameObject)original;
            GameObject copy = go.Clone(null);
            copy.name = go.name + "(Clone)";
            Engine.WakeUp(copy);
            return copy;
        }
    }

    public static class Resources
    {
        internal static readonly List<Object> all = new List<Object>();
        /// <summary>Every object made since the host started that is not destroyed.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object { return all.OfType<T>().Where(o => !o.destroyed).ToArray(); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        private bool active = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.Register(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            active = value;
            if (value) Engine.WakeUp(this);
        }

        void Attach(Component c) { c.gameObject = this; components.Add(c); }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Engine.FillSerializedFields(c);
            Attach(c);
            if (c is MonoBehaviour b) Engine.AddBehaviour(b);
            return c;
        }

        internal IEnumerable<Component> GetComponents() { return components.Where(c => !c.destroyed); }

        public T GetComponent<T>() where T : class
        {
            return GetComponents().OfType<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>() where T : class
        {
            var found = new List<T>();
            Collect(this, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> found) where T : class
        {
            if (!go.activeSelf || go.destroyed) return;
            found.AddRange(go.GetComponents().OfType<T>());
            foreach (var child in go.transform.children) Collect(child.gameObject, found);
        }

        /// <summary>Finds an active object of the loaded scene by name.</summary>
        public static GameObject Find(string name)
        {
            // Matches the whole name only, so a path such as "Parent/Child", which Unity's
            // GameObject.Find follows through the hierarchy, finds nothing here.
            return Engine.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        internal GameObject Clone(Transform parent)
        {
            var copy = new GameObject(name) { tag = tag, layer = layer, active = active };
            copy.transform.SetLocal(transform.localPosition, transform.localRotation, transform.localScale, parent);
            foreach (var c in GetComponents().Where(c => !(c is Transform)))
            {
                var cc = c.Copy();
                copy.Attach(cc);
                if (cc is MonoBehaviour b) Engine.AddBehaviour(b, wake: false);
            }
            foreach (var child in transform.children.ToList()) child.gameObject.Clone(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() where T : class { return gameObject.GetComponentsInChildren<T>(); }
        internal virtual Component Copy()
        {
            var c = (Component)MemberwiseClone();
            c.destroyed = false;
            Resources.all.Add(c);
            return c;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here, so setting it runs no code; in Unity enabled is a property whose
        /// changes call OnEnable and OnDisable on MonoBehaviours.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal List<Engine.Timer> timers = new List<Engine.Timer>();

        internal override Component Copy()
        {
            var b = (MonoBehaviour)base.Copy();
            b.awoken = b.started = false;
            b.timers = new List<Engine.Timer>();
            return b;
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            timers.Add(new Engine.Timer { method = methodName, due = Time.now + time, repeat = repeatRate });
        }
        public void CancelInvoke() { timers.Clear(); }
        public void CancelInvoke(string methodName) { timers.RemoveAll(t => t.method == methodName); }

        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component
    {
        private Vector3 localPos;
        private Quaternion localRot = Quaternion.identity;
        private Vector3 scale = Vector3.one;
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return scale; } set { scale = value; } }
        public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 lossyScale
        {
            get { return parent == null ? scale : Vector3.Scale(parent.lossyScale, scale); }
        }

        public Vector3 position
        {
            get { return parent == null ? localPos : parent.TransformPoint(localPos); }
            set { localPos = parent == null ? value : parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRot : parent.rotation * localRot; }
            set { localRot = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
        }

        /// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position, s = lossyScale;
                Quaternion r = rotation;
                SetLocal(localPos, localRot, scale, value);
                Vector3 ps = value == null ? Vector3.one : value.lossyScale;
                scale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
                position = p;
                rotation = r;
            }
        }

        internal void SetLocal(Vector3 p, Quaternion r, Vector3 s, Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            localPos = p; localRot = r; scale = s;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(xAngle, yAngle, zAngle);
            if (relativeTo == Space.Self) localRot = localRot * q;
            else rotation = q * rotation;
        }
    }

    public enum Space { World, Self }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
