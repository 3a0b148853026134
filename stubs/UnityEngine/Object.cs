// Stand-in for Unity's engine (UnityEngine): the object model. Objects, game objects, components
// and transforms behave as in Unity, in their plainest form; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>A copy for Instantiate: the same values, with no listeners and no life yet.</summary>
        internal Object Clone()
        {
            var copy = (Object)MemberwiseClone();
            for (System.Type t = GetType(); t != null; t = t.BaseType)
            {
                foreach (var field in t.GetFields(Host.Any | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    if (typeof(Events.UnityEventBase).IsAssignableFrom(field.FieldType))
                    {
                        field.SetValue(copy, Activator.CreateInstance(field.FieldType));
                    }
                }
            }
            if (copy is MonoBehaviour mono)
            {
                mono.started = mono.awoken = false;
            }
            return copy;
        }

        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            // Unlike Unity, the worldPositionStays argument is never used: it is not passed to the
            // copy.
            return Instantiate(original, parent, false);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject copy = Host.Copy(source, parent);
            copy.name = source.name + "(Clone)";
            if (original is GameObject)
            {
                return copy as T;
            }
            return copy.GetComponent(original.GetType()) as T;
        }

        public static void Destroy(Object obj)
        {
            if (!IsNull(obj))
            {
                Host.pendingDestroys.Add(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Unity applies this only to root objects and warns for a child; this stub marks any
            // object's game object, child or not.
            go.keep = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool placeholder;
        internal bool asset;
        internal bool keep;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            // Every game object here carries a RectTransform, where Unity gives ordinary objects a
            // plain Transform.
            Attach(new RectTransform());
            Host.roots.Add(this);
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            this.asset = asset;
            placeholder = true;
            Attach(new RectTransform());
            if (!asset)
            {
                Host.roots.Add(this);
            }
        }

        public Transform transform { get; private set; }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get
            {
                return active && !asset && !destroyed
                    && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            List<Behaviour> before = Host.Behaviours(this).Where(b => b.isActiveAndEnabled).ToList();
            active = value;
            foreach (Behaviour b in Host.Behaviours(this))
            {
                bool was = before.Contains(b);
                if (!was && b.isActiveAndEnabled)
                {
                    Host.Send(b, "OnEnable");
                }
                else if (was && !b.isActiveAndEnabled)
                {
                    Host.Disable(b);
                }
            }
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            Component found = components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
            // A missing concrete component on a placeholder object is added and returned instead
            // of null; Unity returns null.
            if (found == null && placeholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract
                && !type.IsInterface)
            {
                found = AddComponent(type);
            }
            return found;
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var result = new List<T>();
            if (!includeInactive && !activeInHierarchy && !asset)
            {
                return result.ToArray();
            }
            result.AddRange(GetComponents<T>());
            foreach (Transform child in transform.children.ToList())
            {
                if (includeInactive || child.gameObject.active)
                {
                    result.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
                }
            }
            return result.ToArray();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform))
            {
                return transform;
            }
            var component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            if (placeholder)
            {
                Host.Fill(component);
            }
            if (component is MonoBehaviour mono)
            {
                Host.behaviours.Add(mono);
                Host.Send(mono, "Awake");
                if (mono.isActiveAndEnabled)
                {
                    Host.Send(mono, "OnEnable");
                }
            }
            return component;
        }

        private void Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
            if (component is Transform t)
            {
                transform = t;
            }
        }

        /// <summary>
        /// Finds an active object by name, or by a path of names from a root. After a scene has
        /// loaded, a name that nothing holds gives a new placeholder root: the unwritten scene's object.
        /// </summary>
        public static GameObject Find(string name)
        {
            GameObject found = Host.FindActive(name);
            if (found == null && SceneManagement.SceneManager.loadedScene != null && !name.Contains("/"))
            {
                found = new GameObject(name, false);
            }
            return found;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }

        public Transform transform { get { return owner.transform; } }

        public override string name { get { return owner.name; } set { owner.name = value; } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }

        public Component GetComponent(Type type) { return owner.GetComponent(type); }

        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }

        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }

        public T GetComponentInChildren<T>(bool includeInactive) { return owner.GetComponentInChildren<T>(includeInactive); }

        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                {
                    return;
                }
                bool was = isActiveAndEnabled;
                isEnabled = value;
                if (!was && isActiveAndEnabled)
                {
                    Host.Send(this, "OnEnable");
                }
                else if (was && !isActiveAndEnabled)
                {
                    Host.Disable(this);
                }
            }
        }

        public bool isActiveAndEnabled { get { return isEnabled && !destroyed && owner.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal bool awoken;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine, null);
            Host.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            var method = Host.Method(GetType(), methodName);
            var coroutine = new Coroutine(this, (IEnumerator)method.Invoke(this, null), methodName);
            Host.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(string methodName)
        {
            Host.coroutines.RemoveAll(c => c.owner == this && c.methodName == methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Host.coroutines.Remove(routine);
        }

        public void Invoke(string methodName, float time)
        {
            Host.invokes.Add(new Host.Timer { owner = this, method = methodName, time = Time.time + time });
        }

        public void CancelInvoke()
        {
            Host.invokes.RemoveAll(i => i.owner == this);
        }

        public void CancelInvoke(string methodName)
        {
            Host.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get; set; }

        public Vector3 eulerAngles
        {
            // Angles are added component by component, so a parent's rotation never turns the
            // child's rotation as in Unity.
            get { return parent == null ? localEulerAngles : parent.eulerAngles + localEulerAngles; }
            set { localEulerAngles = parent == null ? value : value - parent.eulerAngles; }
        }

        public Vector3 position
        {
            // The world position is the parent's position plus the local one; unlike Unity, the
            // parent's rotation and scale are not applied.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 world = position;
            List<Behaviour> before = Host.Behaviours(gameObject).Where(b => b.isActiveAndEnabled).ToList();
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            else
            {
                Host.roots.Remove(gameObject);
            }
            parentTransform = parent;
            if (parent != null)
            {
                parent.children.Add(this);
                gameObject.asset = parent.gameObject.asset;
            }
            else if (!gameObject.asset)
            {
                Host.roots.Add(gameObject);
            }
            // Only the world position is kept; Unity's worldPositionStays also keeps world
            // rotation and scale.
            if (worldPositionStays)
            {
                position = world;
            }
            foreach (Behaviour b in Host.Behaviours(gameObject))
            {
                if (!before.Contains(b) && b.isActiveAndEnabled)
                {
                    Host.Send(b, "OnEnable");
                }
                else if (before.Contains(b) && !b.isActiveAndEnabled)
                {
                    Host.Disable(b);
                }
            }
        }

        public void DetachChildren()
        {
            foreach (Transform child in children.ToList())
            {
                child.SetParent(null);
            }
        }

        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                current = current.children.FirstOrDefault(c => c.name == part && !c.destroyed);
                if (current == null)
                {
                    return null;
                }
            }
            return current;
        }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }
    }
}
