// Stand-in for the Unity engine: only the UnityEngine members that the game's scripts call, and a frame
// loop that the host (example/) advances. Nothing is drawn; scenes are built in code by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string _name = "";
        internal bool destroyed;
        public virtual string name { get { return _name; } set { _name = value; } }
        internal virtual bool Dead { get { return destroyed; } }

        // A destroyed object equals null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.Dead;
            bool bNull = ReferenceEquals(b, null) || b.Dead;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

        public static T Instantiate<T>(T original) where T : Object { return Engine.Clone(original, null); }
        /// <summary>
        /// The rotation argument is ignored in this stub, unlike Unity, which gives the clone that
        /// rotation.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Engine.Clone(original, position);
        }
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            if (t <= 0) Engine.pendingDestroy.Add(obj);
            else Engine.timers.Add(new Engine.Timer { destroy = obj, time = t });
        }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.keep = true;
        }
        // Active objects only, in an array of the asked type, as the engine does, so callers may cast it.
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            // Only components are searched, so asking for GameObject gives an empty array in this
            // stub, unlike Unity, which returns the active GameObjects.
            foreach (GameObject go in Engine.SceneObjects(true))
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c)) found.Add(c);
            Array arr = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
            return (Object[])arr;
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true, keep, template;
        /// <summary>
        /// Any string is taken as a tag here, unlike Unity, which throws when the tag is not
        /// defined in the project.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject() : this("GameObject") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.roots.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            Engine.ActivationChanged(this, was);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component c in components)
                if (c is T t) found.Add(t);
            return found.ToArray();
        }

        public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb && !template)
            {
                Engine.behaviours.Add(mb);
                if (!Engine.building && activeInHierarchy) Engine.Awaken(mb);
            }
            return c;
        }

        // Calls the named method on every script of this object that has it; an inactive object gets none.
        public void SendMessage(string methodName, object value)
        {
            if (!activeInHierarchy) return;
            // When no script has the method, nothing happens in this stub, unlike Unity, whose
            // default RequireReceiver option logs an error.
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb) Engine.Call(mb, methodName, value);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var found = new List<GameObject>();
            // A tag that is not defined gives an empty array in this stub, unlike Unity, which
            // throws.
            foreach (GameObject go in Engine.SceneObjects(true))
                if (go.tag == tag) found.Add(go);
            return found.ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        internal override bool Dead { get { return destroyed || gameObject.destroyed; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        // Gives a clone its own copy of state that must not be shared with the original.
        internal virtual void OnCloned() { }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour mb && mb.awoken && gameObject.activeInHierarchy && !Engine.building)
                    Engine.Call(mb, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time)
        {
            Engine.timers.Add(new Engine.Timer { owner = this, method = methodName, time = time });
        }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.timers.Add(new Engine.Timer { owner = this, method = methodName, time = time, repeat = repeatRate });
        }
        public void CancelInvoke() { Engine.timers.RemoveAll(t => t.owner == (object)this); }
        public void CancelInvoke(string methodName)
        {
            Engine.timers.RemoveAll(t => t.owner == (object)this && t.method == methodName);
        }
    }

    public class Transform : Component, IEnumerable
    {
        Transform _parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            // World position adds only the parents' local positions and ignores their scale and
            // rotation, unlike Unity, which applies each parent's full transform.
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }

        // Keeps the world position, as setting the parent does in the engine.
        public Transform parent
        {
            get { return _parent; }
            set
            {
                if (_parent == value) return;
                bool was = gameObject.activeInHierarchy;
                Vector3 world = position;
                if (_parent != null) _parent.children.Remove(this);
                else Engine.roots.Remove(gameObject);
                _parent = value;
                if (value != null) value.children.Add(this);
                else Engine.roots.Add(gameObject);
                position = world;
                Engine.ActivationChanged(gameObject, was);
            }
        }

        public Transform root { get { return _parent == null ? this : _parent.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }

    public class Camera : Behaviour
    {
        // A screen of 100 pixels to a world unit, centred on the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // The z of the given point is ignored and the result's z is 0, unlike Unity, where z
            // is the distance from the camera and sets the result's depth.
            return new Vector3(position.x / 100f + transform.position.x, position.y / 100f + transform.position.y, 0);
        }
    }

    public class BoxCollider : Behaviour { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y) : this(x, y, 0) { }
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    public struct Quaternion
    {
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b) : this(r, g, b, 1) { }
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Mathf
    {
        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static float Max(float a, float b) { return Math.Max(a, b); }
    }

    public static class Random
    {
        static System.Random _rng = new System.Random();
        public static void InitState(int seed) { _rng = new System.Random(seed); }
        public static int Range(int min, int max) { return max <= min ? min : _rng.Next(min, max); }
        /// <summary>
        /// Because NextDouble stays below 1, max itself is never returned, unlike Unity's float
        /// Range, whose upper bound is inclusive.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)_rng.NextDouble() * (max - min); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime, unscaledDeltaTime;
    }

    public enum SystemLanguage { English, Vietnamese }

    public static class Application
    {
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static void Quit() { Engine.Quit(); }
    }

    public static class Social
    {
        public static SocialPlatforms.ISocialPlatform Active = new SocialPlatforms.Local();
        public static SocialPlatforms.ILocalUser localUser { get { return Active.localUser; } }
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }
    }

    // The frame loop: the host builds scenes and calls Frame; scripts get the engine's calls from here.
    public static class Engine
    {
        internal class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public Object destroy;
            public float time, repeat;
        }

        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Timer> timers = new List<Timer>();
        internal static List<Object> pendingDestroy = new List<Object>();
        internal static bool building;
        public static bool HasQuit { get; private set; }

        // Clears every object, timer and tween, for a fresh start of the game in the same process.
        public static void Reset()
        {
            foreach (GameObject root in roots.ToArray()) DestroyNow(root);
            roots.Clear();
            behaviours.Clear();
            timers.Clear();
            pendingDestroy.Clear();
            DG.Tweening.DOTween.tweens.Clear();
            SceneManagement.SceneManager.pending = null;
            Time.timeScale = 1;
            HasQuit = false;
        }

        // Makes the object a template outside the scene, as a prefab is: no calls, not found.
        public static GameObject Prefab(GameObject go)
        {
            if (go.transform.parent != null) go.transform.parent = null;
            roots.Remove(go);
            MarkTemplate(go);
            return go;
        }

        static void MarkTemplate(GameObject go)
        {
            go.template = true;
            foreach (Component c in go.components) if (c is MonoBehaviour mb) behaviours.Remove(mb);
            foreach (Transform t in go.transform.children) MarkTemplate(t.gameObject);
        }

        // Builds a scene in place of the scene file: objects made in build are woken once it ends.
        internal static void Build(Action build)
        {
            building = true;
            try { build(); }
            finally { building = false; }
            foreach (GameObject go in roots.ToArray()) AwakenTree(go);
        }

        public static IEnumerable<GameObject> SceneObjects(bool activeOnly)
        {
            foreach (GameObject root in roots.ToArray())
                foreach (GameObject go in Tree(root, activeOnly)) yield return go;
        }

        static IEnumerable<GameObject> Tree(GameObject go, bool activeOnly)
        {
            if (go.destroyed || (activeOnly && !go.active)) yield break;
            yield return go;
            foreach (Transform t in go.transform.children.ToArray())
                foreach (GameObject c in Tree(t.gameObject, activeOnly)) yield return c;
        }

        internal static void Awaken(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.Dead && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        internal static void AwakenTree(GameObject go)
        {
            if (go.template || go.destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.Dead) Awaken(mb);
            foreach (Transform t in go.transform.children.ToArray()) AwakenTree(t.gameObject);
        }

        static void DisableTree(GameObject go)
        {
            if (!go.active) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && mb.enabled) Call(mb, "OnDisable");
            foreach (Transform t in go.transform.children.ToArray()) DisableTree(t.gameObject);
        }

        internal static void ActivationChanged(GameObject go, bool was)
        {
            if (go.template || building) return;
            bool now = go.activeInHierarchy;
            if (was == now) return;
            if (now) AwakenTree(go);
            else
            {
                bool self = go.active;
                go.active = true;
                DisableTree(go);
                go.active = self;
            }
        }

        // Calls a method by name, as the engine does, logging what a script throws and going on.
        internal static bool Call(MonoBehaviour mb, string method, params object[] args)
        {
            var key = (mb.GetType(), method, args.Length);
            if (!methods.TryGetValue(key, out MethodInfo m)) methods[key] = m = FindMethod(mb.GetType(), method, args.Length);
            if (m == null) return false;
            object[] use = new object[m.GetParameters().Length];
            Array.Copy(args, use, use.Length);
            Run(() => m.Invoke(mb, use));
            return true;
        }

        static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        static MethodInfo FindMethod(Type type, string method, int maxArgs)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == method && m.GetParameters().Length <= maxArgs) return m;
            return null;
        }

        internal static void Run(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message);
            }
        }

        internal static T Clone<T>(T original, Vector3? position) where T : Object
        {
            GameObject src = original as GameObject ?? ((Component)(object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(src, map);
            foreach (Object o in map.Values)
                if (o is Component c) Remap(c, map);
            copy.name = src.name + "(Clone)";
            copy.transform.localPosition = position ?? src.transform.position;
            if (!building) AwakenTree(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name);
            go.tag = src.tag;
            go.active = src.active;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                // Every field, private ones included, is copied as it stands. A list or array of
                // plain values, or any class object, therefore stays shared with the original
                // unless the remapping pass replaces it. Unity instead copies serialized fields by
                // value and leaves unserialized ones at their initial values.
                var cc = (Component)c.ShallowCopy();
                cc.gameObject = go;
                cc.destroyed = false;
                if (cc is MonoBehaviour mb)
                {
                    mb.awoken = mb.started = false;
                    behaviours.Add(mb);
                }
                cc.OnCloned();
                go.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform t in src.transform.children)
                CopyTree(t.gameObject, map).transform.parent = go.transform;
            return go;
        }

        // Points references inside the copied hierarchy at their copies.
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out Object n)) f.SetValue(c, n);
                    else if (v is Array arr && typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()))
                    {
                        var copy = (Array)arr.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object ne)) copy.SetValue(ne, i);
                        f.SetValue(c, copy);
                    }
                    else if (v is IList list && v.GetType().IsGenericType && typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0]))
                    {
                        var copy = (IList)Activator.CreateInstance(v.GetType());
                        foreach (object e in list) copy.Add(e is Object eo && map.TryGetValue(eo, out Object ne) ? ne : e);
                        f.SetValue(c, copy);
                    }
                }
            }
        }

        // One frame: Start for new scripts, Update, timers, tweens, then destroys and a scene load.
        public static void Frame(float dt)
        {
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started || mb.Dead || !mb.enabled || !mb.awoken || !mb.gameObject.activeInHierarchy) continue;
                mb.started = true;
                Call(mb, "Start");
            }
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && !mb.Dead && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "Update");
            StepTimers(Time.deltaTime);
            DG.Tweening.DOTween.Step(Time.deltaTime, dt);
            EndOfFrame();
        }

        static void StepTimers(float dt)
        {
            foreach (Timer t in timers.ToArray())
            {
                if (!timers.Contains(t)) continue;
                if (t.owner != null && t.owner.Dead) { timers.Remove(t); continue; }
                t.time -= dt;
                while (t.time <= 0 && timers.Contains(t))
                {
                    if (t.destroy != null) pendingDestroy.Add(t.destroy);
                    else Call(t.owner, t.method);
                    if (t.repeat > 0) t.time += t.repeat;
                    else timers.Remove(t);
                }
            }
        }

        internal static void EndOfFrame()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
            string scene = SceneManagement.SceneManager.pending;
            if (scene == null) return;
            SceneManagement.SceneManager.pending = null;
            foreach (GameObject root in roots.ToArray())
                if (!root.keep) DestroyNow(root);
            Console.WriteLine("[scene] " + scene);
            Build(() => SceneManagement.SceneManager.Builder(scene));
        }

        /// <summary>
        /// No OnDestroy is called on any script in this stub, unlike Unity, which calls it on each
        /// awoken script of a destroyed object or component.
        /// </summary>
        static void DestroyNow(Object o)
        {
            if (o.Dead) return;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy) DisableTree(go);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                else roots.Remove(go);
                foreach (GameObject g in Tree(go, false)) Kill(g);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb && mb.awoken && mb.enabled && c.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                if (c is MonoBehaviour m) behaviours.Remove(m);
            }
        }

        static void Kill(GameObject g)
        {
            g.destroyed = true;
            foreach (Component c in g.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour mb) behaviours.Remove(mb);
            }
        }

        public static void ApplicationPause(bool pause)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray()) if (!mb.Dead) Call(mb, "OnApplicationPause", pause);
        }

        public static void Quit()
        {
            if (HasQuit) return;
            HasQuit = true;
            Console.WriteLine("[app] quit");
            foreach (MonoBehaviour mb in behaviours.ToArray()) if (!mb.Dead) Call(mb, "OnApplicationQuit");
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser { void Authenticate(Action<bool> callback); }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
    }

    // The platform's local player: sign-in always succeeds, scores are printed.
    public class Local : ISocialPlatform, ILocalUser
    {
        public ILocalUser localUser { get { return this; } }
        public void Authenticate(Action<bool> callback)
        {
            Console.WriteLine("[sign-in] local player signed in");
            callback(true);
        }
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Console.WriteLine("[leaderboard] score " + score + " reported to " + board);
            callback(true);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static string pending;
        // The host's scene builder: makes the named scene's objects in code.
        public static Action<string> Builder = name => { };
        // The scene changes at the end of the frame, as in the engine.
        public static void LoadScene(string sceneName) { pending = sceneName; }
    }
}

namespace UnityEngine.UI
{
    // The scripts import this namespace but use none of its types.
    public static class Placeholder { }
}
