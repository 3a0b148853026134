// Stand-in for Unity's player loop and its renderer, for the player (stubs/Player) and the tests:
// boots the first scene's object, runs frames, takes typed touches and keys, and prints the screen
// as text. Engine state is static, as in Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Timer> invokes = new List<Timer>();
        internal static readonly List<DG.Tweening.Tween> tweens = new List<DG.Tweening.Tween>();
        internal static readonly List<Object> pendingDestroys = new List<Object>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static int frameCount;

        /// <summary>Exceptions that the engine caught and logged, as Unity logs them, in order.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>Makes the boot scene's one object with a blank T on it.</summary>
        public static T Boot<T>(string name) where T : MonoBehaviour
        {
            return new GameObject(name, false).AddComponent<T>();
        }

        /// <summary>
        /// Only Start and Update are sent each frame; LateUpdate and FixedUpdate, which Unity also
        /// sends, never run here.
        /// </summary>
        public static void Frame(float delta)
        {
            frameCount++;
            Time.deltaTime = delta;
            Time.time += delta;
            List<MonoBehaviour> current = behaviours.ToList();
            foreach (MonoBehaviour b in current.Where(b => !b.started && b.isActiveAndEnabled))
            {
                b.started = true;
                Send(b, "Start");
            }
            foreach (MonoBehaviour b in current.Where(b => b.started && b.isActiveAndEnabled))
            {
                Send(b, "Update");
            }
            SceneManager.Advance();
            foreach (Coroutine c in coroutines.ToList())
            {
                if (coroutines.Contains(c))
                {
                    c.Tick();
                }
            }
            foreach (Timer t in invokes.Where(t => t.time <= Time.time).OrderBy(t => t.time).ToList())
            {
                if (invokes.Remove(t) && !Object.IsNull(t.owner))
                {
                    Call(() => Method(t.owner.GetType(), t.method).Invoke(t.owner, null));
                }
            }
            foreach (DG.Tweening.Tween t in tweens.ToList())
            {
                Call(() => t.Advance(delta));
            }
            foreach (Object o in pendingDestroys.ToList())
            {
                DestroyNow(o);
            }
            pendingDestroys.Clear();
            keysDown.Clear();
        }

        /// <summary>Runs frames of 1/30 s for the given time.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds * 30)); i++)
            {
                Frame(1f / 30);
            }
        }

        /// <summary>Unity's quit: every behaviour is told before the player exits.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour b in behaviours.ToList())
            {
                Send(b, "OnApplicationQuit");
            }
        }

        /// <summary>
        /// Unity picks a click's target by a raycast at a screen point, so an object drawn above
        /// can catch the click; here the path alone picks the target and nothing blocks it.
        /// </summary>
        public static void Tap(string path)
        {
            GameObject target = FindPath(path);
            var button = target.GetComponents<Button>().FirstOrDefault();
            var toggle = target.GetComponents<Toggle>().FirstOrDefault();
            var handler = Handler<IPointerClickHandler>(target);
            if (button != null)
            {
                if (Clickable(button))
                {
                    Call(() => button.onClick.Invoke());
                }
            }
            else if (toggle != null)
            {
                if (Clickable(toggle))
                {
                    Call(() => toggle.isOn = !toggle.isOn);
                }
            }
            else if (handler != null)
            {
                Call(() => handler.OnPointerClick(Pointer(target, target)));
            }
            else
            {
                throw new InvalidOperationException(path + " takes no tap");
            }
        }

        /// <summary>As in Unity, a click reaches only an active, enabled and interactable widget.</summary>
        private static bool Clickable(Selectable widget)
        {
            return widget.isActiveAndEnabled && widget.interactable;
        }

        /// <summary>
        /// Unity spreads a drag over many frames, with a movement threshold, an OnDrag for each
        /// move and the drop target found by raycast under the pointer; here every step runs at
        /// once in one call, with a single OnDrag and a target named by path.
        /// </summary>
        public static void Drag(string from, string to)
        {
            GameObject source = FindPath(from);
            GameObject target = FindPath(to);
            PointerEventData data = Pointer(source, target);
            Call(() => Handler<IInitializePotentialDragHandler>(source)?.OnInitializePotentialDrag(data));
            Call(() => Handler<IBeginDragHandler>(source)?.OnBeginDrag(data));
            Call(() => Handler<IDragHandler>(source)?.OnDrag(data));
            Call(() => Handler<IDropHandler>(target)?.OnDrop(data));
            Call(() => Handler<IEndDragHandler>(source)?.OnEndDrag(data));
        }

        /// <summary>
        /// Unity's field changes its text as each character is typed, across frames, and ends the
        /// edit on submit or loss of focus; here the whole text arrives and the edit ends in one
        /// call, with no check that the field is interactable.
        /// </summary>
        public static void Type(string path, string text)
        {
            InputField field = FindPath(path).GetComponent<InputField>();
            if (field == null)
            {
                throw new InvalidOperationException(path + " is no input field");
            }
            Call(() => field.text = text);
            Call(() => field.onEndEdit.Invoke(text));
        }

        public static void Key(KeyCode code)
        {
            keysDown.Add(code);
        }

        /// <summary>The renderer's stand-in: the active objects, indented, with what they show.</summary>
        public static string Screen()
        {
            // Where Unity draws, this lists: order is sibling order, and nothing is hidden by
            // overlap, masks or a position off screen.
            var text = new StringBuilder();
            PrintAll(roots.ToList(), 0, text);
            return text.ToString();
        }

        public static void Reset()
        {
            foreach (GameObject root in roots.ToList())
            {
                MarkDestroyed(root);
            }
            roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            tweens.Clear();
            pendingDestroys.Clear();
            keysDown.Clear();
            Errors.Clear();
            views.Clear();
            frameCount = 0;
            Time.time = 0;
            Time.deltaTime = 0;
            SceneManager.Clear();
            Resources.Clear();
            PlayerPrefs.Clear();
        }

        /// <summary>Prints the active objects; the n-th of several siblings of one name as name#n.</summary>
        private static void PrintAll(IEnumerable<GameObject> siblings, int depth, StringBuilder text)
        {
            var seen = new Dictionary<string, int>();
            foreach (GameObject go in siblings.Where(go => go.activeSelf && !go.destroyed))
            {
                seen[go.name] = seen.GetValueOrDefault(go.name) + 1;
                Print(go, seen[go.name], depth, text);
            }
        }

        private static void Print(GameObject go, int index, int depth, StringBuilder text)
        {
            text.Append(' ', depth * 2).Append(go.name).Append(index > 1 ? "#" + index : "");
            foreach (Component c in go.components)
            {
                switch (c)
                {
                    case Text t: text.Append(" \"").Append(t.text).Append('"'); break;
                    case Image i: text.Append(" <").Append(i.overrideSprite == null ? "" : i.overrideSprite.name).Append('>'); break;
                    case Button b: text.Append(Clickable(b) ? " [button]" : " [button off]"); break;
                    case Toggle t: text.Append(t.isOn ? " [toggle on]" : " [toggle off]"); break;
                    case InputField f: text.Append(" [input \"").Append(f.text).Append("\"]"); break;
                }
            }
            text.Append('\n');
            PrintAll(go.transform.children.Select(c => c.gameObject).ToList(), depth + 1, text);
        }

        internal static GameObject FindPath(string path)
        {
            string[] parts = path.Split('/');
            GameObject current = Named(roots, parts[0]);
            for (int i = 1; i < parts.Length && current != null; i++)
            {
                current = Named(current.transform.children.Select(c => c.gameObject), parts[i]);
            }
            if (current == null)
            {
                throw new InvalidOperationException("no active object at " + path);
            }
            return current;
        }

        /// <summary>The active object of a path's part: name, or name#n for the n-th of that name.</summary>
        private static GameObject Named(IEnumerable<GameObject> siblings, string part)
        {
            int mark = part.LastIndexOf('#');
            int index = 1;
            if (mark > 0 && int.TryParse(part.Substring(mark + 1), out int n))
            {
                part = part.Substring(0, mark);
                index = n;
            }
            return siblings.Where(c => c.name == part && c.activeInHierarchy).Skip(index - 1).FirstOrDefault();
        }

        internal static GameObject FindActive(string name)
        {
            // The name#n form handled in Named is this stub's own; Unity's GameObject.Find matches
            // plain names only.
            if (name.Contains("/"))
            {
                try
                {
                    return FindPath(name.TrimStart('/'));
                }
                catch (InvalidOperationException)
                {
                    return null;
                }
            }
            foreach (GameObject root in roots.ToList())
            {
                GameObject found = FindActive(root, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static GameObject FindActive(GameObject go, string name)
        {
            if (!go.activeInHierarchy)
            {
                return null;
            }
            if (go.name == name)
            {
                return go;
            }
            return go.transform.children.Select(c => FindActive(c.gameObject, name)).FirstOrDefault(f => f != null);
        }

        private static T Handler<T>(GameObject go) where T : class
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                T found = t.gameObject.components.OfType<T>().FirstOrDefault();
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static PointerEventData Pointer(GameObject from, GameObject to)
        {
            // Positions come from the objects' transforms here, while Unity fills them with the
            // pointer's screen coordinates.
            Vector3 start = from.transform.position;
            Vector3 end = to.transform.position;
            return new PointerEventData(null)
            {
                position = end,
                delta = end - start,
            };
        }

        internal static IEnumerable<Behaviour> Behaviours(GameObject go)
        {
            return go.GetComponentsInChildren<Behaviour>(true);
        }

        private static readonly Dictionary<(System.Type, string), MethodInfo> messages =
            new Dictionary<(System.Type, string), MethodInfo>();

        /// <summary>A method of the type or of a base type, private ones included.</summary>
        internal static MethodInfo Method(System.Type type, string name)
        {
            MethodInfo method = null;
            for (System.Type t = type; method == null && t != null; t = t.BaseType)
            {
                method = t.GetMethod(name, Any | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
            }
            return method;
        }

        /// <summary>Runs one of Unity's messages (Awake, Start, Update, ...) found by reflection.</summary>
        internal static void Send(Behaviour b, string message)
        {
            var mono = b as MonoBehaviour;
            if (mono == null || (!mono.awoken && message != "Awake"))
            {
                return;
            }
            if (message == "Awake")
            {
                mono.awoken = true;
            }
            System.Type type = b.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                method = Method(type, message);
                messages[(type, message)] = method;
            }
            if (method != null)
            {
                // If the message method returns an IEnumerator, as a coroutine Start may in Unity,
                // the returned value is dropped here, so none of the iterator's body runs.
                Call(() => method.Invoke(b, null));
            }
        }

        internal static void Disable(Behaviour b)
        {
            Send(b, "OnDisable");
            if (!b.gameObject.activeInHierarchy)
            {
                coroutines.RemoveAll(c => c.owner == b);
            }
        }

        /// <summary>Runs an action as the engine runs game code: an exception is logged, not thrown.</summary>
        internal static void Call(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null)
                {
                    e = e.InnerException;
                }
                Errors.Add(e);
                Console.Error.WriteLine(e);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (Object.IsNull(o))
            {
                return;
            }
            if (o is GameObject go)
            {
                foreach (Behaviour b in Behaviours(go).Where(b => b.isActiveAndEnabled).ToList())
                {
                    Send(b, "OnDisable");
                }
                foreach (Behaviour b in Behaviours(go).ToList())
                {
                    Send(b, "OnDestroy");
                }
                if (go.transform.parent != null)
                {
                    go.transform.parent.children.Remove(go.transform);
                }
                roots.Remove(go);
                MarkDestroyed(go);
            }
            else if (o is Component c)
            {
                if (c is Behaviour b)
                {
                    if (b.isActiveAndEnabled)
                    {
                        Send(b, "OnDisable");
                    }
                    Send(b, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
                Forget(c);
            }
            else
            {
                o.destroyed = true;
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                Forget(c);
            }
            foreach (Transform child in go.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        private static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour m)
            {
                behaviours.Remove(m);
                coroutines.RemoveAll(r => r.owner == m);
                invokes.RemoveAll(i => i.owner == m);
            }
        }

        /// <summary>
        /// Instantiate's copy: the same tree of objects; the engine's own components keep their
        /// values, and the game's components are blank, filled as on a placeholder.
        /// </summary>
        internal static GameObject Copy(GameObject source, Transform parent)
        {
            var created = new List<Component>();
            GameObject copy = CopyTree(source, parent, created);
            foreach (Component c in created)
            {
                if (copy.placeholder && c.GetType().Assembly != typeof(Host).Assembly)
                {
                    Fill(c);
                }
                if (c is MonoBehaviour mono)
                {
                    behaviours.Add(mono);
                    // Awake is sent here even when the copied object is inactive; Unity waits
                    // until the object is first activated.
                    Send(mono, "Awake");
                    if (mono.isActiveAndEnabled)
                    {
                        Send(mono, "OnEnable");
                    }
                }
            }
            return copy;
        }

        private static GameObject CopyTree(GameObject source, Transform parent, List<Component> created)
        {
            var copy = new GameObject(source.name, false) { placeholder = source.placeholder };
            copy.active = source.active;
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.localEulerAngles = source.transform.localEulerAngles;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                Component clone;
                if (c.GetType().Assembly == typeof(Host).Assembly)
                {
                    clone = (Component)c.Clone();
                }
                else
                {
                    // None of the source component's field values reach this copy, unlike Unity's
                    // Instantiate, which copies every serialized field; only the type's
                    // constructor and field initializers set it.
                    clone = (Component)Activator.CreateInstance(c.GetType(), true);
                }
                clone.owner = copy;
                copy.components.Add(clone);
                created.Add(clone);
            }
            foreach (Transform child in source.transform.children.ToList())
            {
                CopyTree(child.gameObject, copy.transform, created);
            }
            return copy;
        }

        private static readonly Dictionary<System.Type, Dictionary<string, JsonElement>> views =
            new Dictionary<System.Type, Dictionary<string, JsonElement>>();

        private static Dictionary<string, JsonElement> View(System.Type type)
        {
            if (!views.TryGetValue(type, out var view))
            {
                string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Views", type.Name + ".json");
                view = File.Exists(path)
                    ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path))
                    : new Dictionary<string, JsonElement>();
                views[type] = view;
            }
            return view;
        }

        /// <summary>
        /// Fills each null field of a blank game component that Unity would serialize, as the
        /// unwritten scene or prefab would: objects and components become child placeholders named
        /// after the field, assets blank assets; the view file of the type says how many items a
        /// list holds, or how many children an object holds, and where a placeholder is placed.
        /// </summary>
        internal static void Fill(Component component)
        {
            if (component.GetType().Assembly == typeof(Host).Assembly)
            {
                return;
            }
            for (System.Type t = component.GetType(); t != null && t.Assembly != typeof(Host).Assembly; t = t.BaseType)
            {
                Dictionary<string, JsonElement> view = View(component.GetType());
                foreach (FieldInfo field in t.GetFields(Any | BindingFlags.DeclaredOnly))
                {
                    bool serialized = (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                        && !field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute));
                    if (!serialized)
                    {
                        continue;
                    }
                    view.TryGetValue(field.Name, out JsonElement spec);
                    FillField(component, field, spec, view);
                }
            }
        }

        private static void FillField(Component component, FieldInfo field, JsonElement spec,
            Dictionary<string, JsonElement> view)
        {
            System.Type type = field.FieldType;
            object value = field.GetValue(component);
            GameObject owner = component.gameObject;
            System.Type item = type.IsArray ? type.GetElementType()
                : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0]
                : null;
            if (item != null && typeof(Object).IsAssignableFrom(item))
            {
                var list = value as System.Collections.IList;
                if (list == null)
                {
                    List<string> names = Names(field.Name, spec);
                    var items = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(item));
                    foreach (string name in names)
                    {
                        items.Add(Make(owner, name, item, default, view));
                    }
                    if (type.IsArray)
                    {
                        Array array = Array.CreateInstance(item, items.Count);
                        items.CopyTo(array, 0);
                        field.SetValue(component, array);
                    }
                    else
                    {
                        field.SetValue(component, items);
                    }
                }
                else
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (list[i] == null)
                        {
                            list[i] = Make(owner, field.Name + i, item, default, view);
                        }
                    }
                }
            }
            else if (typeof(Object).IsAssignableFrom(type) && Object.IsNull((Object)value) && !type.IsAbstract)
            {
                field.SetValue(component, Make(owner, field.Name, type, spec, view));
            }
        }

        private static List<string> Names(string field, JsonElement spec)
        {
            if (spec.ValueKind == JsonValueKind.Number)
            {
                return Enumerable.Range(0, spec.GetInt32()).Select(i => field + i).ToList();
            }
            if (spec.ValueKind == JsonValueKind.Array)
            {
                return spec.EnumerateArray().Select(e => e.GetString()).ToList();
            }
            return new List<string>();
        }

        private static Object Make(GameObject owner, string name, System.Type type, JsonElement spec,
            Dictionary<string, JsonElement> view)
        {
            if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
            {
                return Resources.Blank(type, name);
            }
            GameObject child = Place(owner, name, spec, view);
            return type == typeof(GameObject) ? (Object)child : child.GetComponent(type);
        }

        /// <summary>
        /// The placeholder of a view's field or object, made where the prefab holds it: a spec of
        /// {"parent": name} puts it under another field or object of the view, "active": false
        /// makes it start hidden and "isOn": true makes its toggle start on.
        /// </summary>
        private static GameObject Place(GameObject owner, string name, JsonElement spec, Dictionary<string, JsonElement> view)
        {
            Transform parent = owner.transform;
            JsonElement parentName = Property(spec, "parent");
            if (parentName.ValueKind == JsonValueKind.String)
            {
                view.TryGetValue(parentName.GetString(), out JsonElement parentSpec);
                parent = Place(owner, parentName.GetString(), parentSpec, view).transform;
            }
            GameObject child = parent.Find(name)?.gameObject;
            if (child == null)
            {
                child = new GameObject(name, owner.asset) { active = Property(spec, "active").ValueKind != JsonValueKind.False };
                child.transform.SetParent(parent, false);
                foreach (string childName in Names(name, spec))
                {
                    new GameObject(childName, owner.asset).transform.SetParent(child.transform, false);
                }
                if (Property(spec, "isOn").ValueKind == JsonValueKind.True)
                {
                    child.GetComponent<Toggle>().on = true;
                }
            }
            return child;
        }

        private static JsonElement Property(JsonElement spec, string name)
        {
            return spec.ValueKind == JsonValueKind.Object && spec.TryGetProperty(name, out JsonElement value) ? value : default;
        }
    }
}
