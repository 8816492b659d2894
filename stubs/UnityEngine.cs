// Stand-in for the Unity engine: the part of UnityEngine that the game's scripts and the example use,
// with a small frame driver (Engine) in place of Unity's player loop. Nothing is rendered or heard:
// each outside effect (a sound started, a URL opened, particles) prints one line.
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;

namespace UnityEngine.UI
{
}

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        // As in Unity, a destroyed object is false and equals null.
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b) { return a ? ReferenceEquals(a, b) : !b; }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        /// <summary>
        /// Clones the whole hierarchy of a GameObject or of a component's GameObject. Fields that
        /// point inside it point into the clone; fields that point at assets stay.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = source.CloneTree(map);
            foreach (Component clone in map.Values.OfType<Component>())
                clone.Remap(map);
            if (copy.activeInHierarchy)
                copy.AwakeTree();
            return (T)map[original];
        }

        /// <summary>
        /// Unity delays destruction until after the current frame's Update loop; this stub destroys
        /// at once, so the object equals null and leaves GameObject.all inside this call.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                gameObject.transform.parent = null;
                gameObject.DestroyTree();
            }
            else if (obj is Component component)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
        }

        // There is one scene here and it is never unloaded, so every object already survives.
        public static void DontDestroyOnLoad(Object target) { }

        public static T FindObjectOfType<T>() where T : Object
        {
            return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            all.Add(this);
        }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (activeInHierarchy) AwakeTree();
        }

        public static GameObject Find(string name)
        {
            return all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(required.type.IsInstanceOfType)) AddComponent(required.type);
            var component = (Component)Activator.CreateInstance(type);
            Attach(component);
            if (activeInHierarchy && component is MonoBehaviour behaviour) Engine.Awake(behaviour);
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public void SendMessage(string methodName, object value = null)
        {
            if (!Receive(methodName, value)) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>Calls methodName on every MonoBehaviour of this object and of each of its ancestors.</summary>
        public void SendMessageUpwards(string methodName, object value = null)
        {
            bool received = false;
            for (Transform t = transform; t != null; t = t.parent)
                received |= t.gameObject.Receive(methodName, value);
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        bool Receive(string methodName, object value)
        {
            bool received = false;
            foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
                received |= Engine.Send(behaviour, methodName, value);
            return received;
        }

        void Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
        }

        internal void AwakeTree()
        {
            foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
                Engine.Awake(behaviour);
            foreach (Transform child in transform)
                if (child.gameObject.activeSelf) child.gameObject.AwakeTree();
        }

        internal void DestroyTree()
        {
            destroyed = true;
            all.Remove(this);
            foreach (Component component in components)
                component.destroyed = true;
            foreach (Transform child in transform)
                child.gameObject.DestroyTree();
        }

        internal GameObject CloneTree(Dictionary<Object, Object> map)
        {
            // The clone keeps the original's name, unlike Unity, which appends "(Clone)" to the
            // root's name.
            var copy = new GameObject(name) { active = active };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.localPosition = transform.localPosition;
            foreach (Component component in components.Where(c => !(c is Transform)))
            {
                Component clone = component.Clone();
                copy.Attach(clone);
                map[component] = clone;
            }
            foreach (Transform child in transform)
                child.gameObject.CloneTree(map).transform.parent = copy.transform;
            return copy;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public void SendMessage(string methodName, object value = null) { owner.SendMessage(methodName, value); }
        public void SendMessageUpwards(string methodName, object value = null) { owner.SendMessageUpwards(methodName, value); }

        internal Component Clone()
        {
            // Every field is copied, private and non-serialized ones too, unlike Unity, which
            // copies only serialized fields and leaves the rest at their initial values.
            var copy = (Component)MemberwiseClone();
            if (copy is MonoBehaviour behaviour) behaviour.awoken = behaviour.started = false;
            return copy;
        }

        internal void Remap(Dictionary<Object, Object> map)
        {
            for (Type type = GetType(); type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(this);
                    if (value is Object target && map.TryGetValue(target, out Object inside))
                        field.SetValue(this, inside);
                    else if (value is Object[] array)
                    {
                        var copy = (Object[])array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy[i] is Object element && map.TryGetValue(element, out Object insideElement)) copy[i] = insideElement;
                        field.SetValue(this, copy);
                    }
                }
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public virtual bool enabled { get { return isEnabled; } set { isEnabled = value; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) { Engine.Schedule(this, methodName, time, 0); }

        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.Schedule(this, methodName, time, repeatRate); }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform GetChild(int index) { return children[index]; }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    /// <summary>
    /// Unity's player loop, driven by the example and the tests: each Step is one frame of
    /// FrameTime seconds. Start runs before a behaviour's first Update; due invokes run after Update.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 0.02f;

        class Call
        {
            public MonoBehaviour target;
            public string method;
            public double due;
            public float repeat;
        }

        static readonly List<Call> pending = new List<Call>();
        static long frames;

        /// <summary>Destroys every object of the scene, as a restart of the game would.</summary>
        public static void Reset()
        {
            foreach (GameObject gameObject in GameObject.all.Where(g => g.transform.parent == null).ToList())
                Object.Destroy(gameObject);
            pending.Clear();
            frames = 0;
            Time.time = 0;
            PlayerPrefs.Reload();
        }

        public static void Run(float seconds)
        {
            for (long i = (long)Math.Round(seconds / FrameTime); i > 0; i--)
                Step();
        }

        public static void Step()
        {
            frames++;
            Time.time = (float)(frames * (double)FrameTime);
            Time.deltaTime = FrameTime;
            List<MonoBehaviour> live = GameObject.all.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in live)
                if (behaviour && behaviour.enabled && !behaviour.started)
                {
                    behaviour.started = true;
                    Fire(behaviour, "Start", false);
                }
            foreach (MonoBehaviour behaviour in live)
                if (behaviour && behaviour.enabled && behaviour.started && behaviour.gameObject.activeInHierarchy)
                    Fire(behaviour, "Update", false);
            Call next;
            while ((next = pending.Where(c => c.due <= Time.time + 1e-4).OrderBy(c => c.due).FirstOrDefault()) != null)
            {
                if (next.repeat > 0 && next.target) next.due += next.repeat;
                else pending.Remove(next);
                if (next.target) Fire(next.target, next.method, true);
            }
        }

        internal static void Schedule(MonoBehaviour target, string method, float time, float repeat)
        {
            pending.Add(new Call { target = target, method = method, due = Time.time + time, repeat = repeat });
        }

        internal static void Awake(MonoBehaviour behaviour)
        {
            if (behaviour.awoken) return;
            behaviour.awoken = true;
            Fire(behaviour, "Awake", false);
        }

        // Like Unity, an exception in a frame's call is logged and the frame goes on.
        static void Fire(MonoBehaviour target, string method, bool mustExist)
        {
            try
            {
                if (!Send(target, method, null) && mustExist)
                    Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + method + " couldn't be called.");
            }
            catch (Exception e)
            {
                Debug.LogError(e.GetType().Name + ": " + e.Message);
            }
        }

        /// <summary>Calls the method of that name, public or not, with value when it takes one argument.</summary>
        internal static bool Send(MonoBehaviour target, string method, object value)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo found = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == method && m.GetParameters().Length <= 1);
                if (found == null) continue;
                found.Invoke(target, BindingFlags.DoNotWrapExceptions, null, found.GetParameters().Length == 0 ? null : new[] { value }, null);
                return true;
            }
            return false;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        internal readonly Type type;

        public RequireComponent(Type type) { this.type = type; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Mathf
    {
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static float Clamp(float value, float min, float max) { return Math.Clamp(value, min, max); }
        public static float Min(float a, float b) { return Math.Min(a, b); }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        /// <summary>
        /// t is not clamped here, so values outside 0 to 1 extrapolate, unlike Unity's
        /// Vector3.Lerp, which clamps t to 0 to 1.
        /// </summary>
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color black { get { return new Color(0, 0, 0); } }
        public static Color white { get { return new Color(1, 1, 1); } }

        /// <summary>
        /// Prints only r, g and b with two decimals, unlike Unity, which prefixes RGBA and includes
        /// alpha.
        /// </summary>
        public override string ToString() { return string.Format("({0:0.00}, {1:0.00}, {2:0.00})", r, g, b); }
    }

    public static class Debug
    {
        public static void LogWarning(object message) { Console.WriteLine("warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("error: " + message); }
    }

    public static class Application
    {
        public static void OpenURL(string url) { Console.WriteLine("[url] " + url); }
    }

    public class WWW
    {
        /// <summary>URL-encodes text, spaces becoming '+'.</summary>
        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
    }

    public class Texture : Object
    {
        public int width = 1, height = 1;

        public Texture(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;

        public bool isPlaying { get; private set; }

        /// <summary>Turning a source off stops it.</summary>
        public override bool enabled
        {
            get { return base.enabled; }
            set { base.enabled = value; if (!value) isPlaying = false; }
        }

        public void Play()
        {
            if (!enabled || !gameObject.activeInHierarchy)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            // isPlaying stays true until Stop or disabling; in Unity it turns false when a
            // non-looping clip ends.
            isPlaying = true;
            Say("plays " + (clip ? clip.name : "nothing"));
        }

        public void PlayOneShot(AudioClip clip) { Say("one shot " + clip.name); }

        public void Stop() { isPlaying = false; }

        void Say(string what)
        {
            Console.WriteLine("[sound] " + name + "#" + Array.IndexOf(GetComponents<AudioSource>(), this) + " " + what + (mute ? " (muted)" : ""));
        }
    }

    public class BoxCollider : Behaviour
    {
    }

    public class ParticleSystem : Component
    {
        public void Play() { Console.WriteLine("[particles] " + name); }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>The PNG at Resources/path.png beside the program, as a Texture; null when there is none.</summary>
        public static Object Load(string path)
        {
            if (!loaded.TryGetValue(path, out Object asset))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
                if (File.Exists(file))
                {
                    byte[] png = File.ReadAllBytes(file);
                    asset = new Texture(path)
                    {
                        width = BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)),
                        height = BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20))
                    };
                }
                loaded[path] = asset;
            }
            return asset;
        }

        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
    }

    /// <summary>Kept in PlayerPrefs.txt beside the program, so values last after a restart.</summary>
    public static class PlayerPrefs
    {
        static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(file)
                        ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                        : new Dictionary<string, int>();
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out int value) ? value : defaultValue; }

        /// <summary>
        /// Only memory changes until Save; Unity also writes prefs when the application quits,
        /// which never happens here, and Engine.Reset drops unsaved values.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value; }

        public static void Save() { File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value)); }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        internal static void Reload() { values = null; }
    }
}
