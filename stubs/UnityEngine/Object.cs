// Stand-in for the Unity engine (UnityEngine): objects, components, hierarchy and the scripts' lifecycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] private string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        private static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object o) => Host.destroyQueue.Add(o);

        public static void DontDestroyOnLoad(Object o)
        {
            Transform t = o is Component c ? c.transform : ((GameObject)o).transform;
            while (t.parent != null) t = t.parent;
            t.gameObject.kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object =>
            Host.components.OfType<T>().FirstOrDefault(c => c is Component k && !k.destroyed && k.gameObject.activeInHierarchy);

        /// <summary>
        /// Copies the hierarchy and its components' fields; references inside the copy point at the copy.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original is Component c ? c.gameObject : original as GameObject;
            var map = new Dictionary<Object, Object>();
            bool building = Host.building;
            Host.building = true;
            GameObject copy = Clone(source, map);
            foreach (var pair in map.Where(p => p.Key is Component))
                CopyFields((Component)pair.Key, (Component)pair.Value, map);
            copy.transform.SetParent(parent);
            // The root copy is always active here, even when the original is inactive; Unity keeps
            // the original's activeSelf, so an inactive original gives an inactive clone.
            copy.activeSelf = true;
            Host.building = building;
            if (!building) Host.Sync(map.Values.OfType<Component>().ToList());
            return (T)map[original];
        }

        private static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            // The copy keeps the source's name unchanged; Unity appends "(Clone)" to the name of
            // the instantiated root.
            var copy = new GameObject(source.name, source.transform.GetType()) { tag = source.tag, activeSelf = source.activeSelf };
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var component in source.components.Where(k => !(k is Transform)))
                map[component] = copy.AddComponent(component.GetType());
            foreach (var child in source.transform.children)
                Clone(child.gameObject, map).transform.SetParent(copy.transform);
            return copy;
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type type = from.GetType(); type != typeof(Object); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Copies every instance field not marked NonSerialized, private ones without
                    // SerializeField too, skips UnityEvent fields and shares lists and other
                    // reference values with the original; Unity copies only serialized fields,
                    // keeps UnityEvent listeners and gives the clone its own serialized lists.
                    if (field.IsDefined(typeof(NonSerializedAttribute)) || typeof(Events.UnityEvent).IsAssignableFrom(field.FieldType)) continue;
                    object value = field.GetValue(from);
                    if (value is Object o && map.TryGetValue(o, out var mapped)) value = mapped;
                    else if (value is Object[] array)
                    {
                        var typed = Array.CreateInstance(field.FieldType.GetElementType(), array.Length);
                        for (int i = 0; i < array.Length; i++)
                            typed.SetValue(array[i] != null && map.TryGetValue(array[i], out var m) ? m : array[i], i);
                        value = typed;
                    }
                    field.SetValue(to, value);
                }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            Host.objects.Add(this);
            bool building = Host.building;
            Host.building = true;
            transform = (Transform)AddComponent(types.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            foreach (var type in types.Where(t => t != typeof(RectTransform)))
                AddComponent(type);
            Host.building = building;
            if (!building) Host.Sync(components.ToList());
        }

        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Host.Sync(Host.components.Where(c => c.IsUnder(transform)).ToList());
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            Host.components.Add(component);
            if (!Host.building) Host.Sync(new List<Component> { component });
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.gameObject.GetComponent<T>() is T found) return found;
            return default;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal bool awoken, started, live;
        [NonSerialized] private GameObject owner;

        public GameObject gameObject { get => owner; internal set => owner = value; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal virtual bool isEnabled => true;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        internal bool IsUnder(Transform root)
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t == root) return true;
            return false;
        }
    }

    public class Behaviour : Component
    {
        private bool enabledState = true;

        public bool enabled
        {
            get => enabledState;
            set { enabledState = value; Host.Sync(new List<Component> { this }); }
        }

        internal override bool isEnabled => enabledState;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            if (coroutine.Step()) Host.coroutines.Add(coroutine);
            return coroutine;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
        internal int frame;

        /// <summary>
        /// Runs up to the next yield; false once the routine has ended.
        /// </summary>
        internal bool Step()
        {
            frame = Host.frameCount;
            if (!routine.MoveNext()) return false;
            // Yielding anything else, a nested Coroutine included, resumes on the next frame here;
            // Unity waits until a yielded Coroutine has finished.
            resumeAt = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds
                : routine.Current is WaitForSecondsRealtime real ? Time.realtimeSinceStartup + real.seconds : 0;
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent => parentTransform;
        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Only the parent changes and localPosition stays, so the world position moves; Unity's
        /// SetParent(parent) keeps the world position by default.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        public Vector3 position => parent == null ? localPosition : parent.TransformPoint(localPosition);
        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(localScale, parent.lossyScale);

        /// <summary>
        /// Only position and scale are applied, as transforms carry no rotation here; Unity's
        /// TransformPoint also applies rotation.
        /// </summary>
        public Vector3 TransformPoint(Vector3 point) => position + Vector3.Scale(point, lossyScale);

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 offset = point - position, scale = lossyScale;
            return new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
        }
    }

    /// <summary>
    /// A UI transform: its position is in screen pixels, sizeDelta its width and height.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        internal bool Contains(Vector2 point) =>
            Mathf.Abs(point.x - position.x) <= sizeDelta.x / 2 && Mathf.Abs(point.y - position.y) <= sizeDelta.y / 2;
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    /// <summary>
    /// The required type is dropped, so AddComponent never adds it; Unity adds the required
    /// component alongside.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}
