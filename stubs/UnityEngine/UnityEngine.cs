// Stand-in for the Unity engine (namespace UnityEngine): Unity is served by no registry and is not rebuilt here.
// It holds only the members that this project calls and keeps the engine rules that the project's code rests on
// (Destroy at the end of the frame, Find sees active objects only, Start before the first Update, SendMessage,
// Resources.Load from the folder Resources beside the program). It draws nothing. Engine is the host's part:
// it runs one frame with the game time advanced and tells that Application.Quit was called.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Xml;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    }

    public struct Vector4
    {
        public float x, y, z, w;
        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max)
        {
            if (value < min) value = min;
            else if (value > max) value = max;
            return value;
        }

        public static float Clamp(float value, float min, float max)
        {
            if (value < min) value = min;
            else if (value > max) value = max;
            return value;
        }

        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
    }

    public static class Time
    {
        public static float time { get; internal set; }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        // upper bound excluded
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine(message); }
    }

    public static class Application
    {
        /// <summary>
        /// Always false in this stub; Unity gives true when the game runs inside the editor.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static void Quit() { Engine.quitCalled = true; }
    }

    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Only a GameObject can be copied here, since anything else fails the cast; the copy is
        /// always active and its components are shallow member copies. Unity's Instantiate clones
        /// any Object, keeps the original's active state and points internal references at the
        /// copies.
        /// </summary>
        public static Object Instantiate(Object original) { return ((GameObject)original).Copy(null); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            // Only GameObjects are queued; destroying a component does nothing in this stub, while
            // Unity removes the component.
            if (obj is GameObject) Engine.destroying.Add(new KeyValuePair<GameObject, float>((GameObject)obj, Time.time + t));
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Texture : Object { }

    // nothing is played: no renderer is rebuilt
    public class MovieTexture : Texture
    {
        public bool loop;
        public void Play() { }
        public void Stop() { }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() where T : class { return gameObject.GetComponentsInChildren<T>(); }

        internal Component Clone() { return (Component)MemberwiseClone(); }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform mParent;
        public Vector3 localScale = Vector3.one;
        public Vector3 localPosition;

        public Transform parent
        {
            get { return mParent; }
            set
            {
                Detach();
                mParent = value;
                (mParent != null ? mParent.children : Engine.roots).Add(this);
            }
        }

        internal void Detach() { (mParent != null ? mParent.children : Engine.roots).Remove(this); }

        public Transform root { get { return mParent == null ? this : mParent.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        // inactive children too
        public Transform Find(string name) { return children.Find(t => t.name == name); }
        /// <summary>
        /// Find matches one direct child by exact name; Unity's Transform.Find also follows
        /// slash-separated paths.
        /// </summary>
        public Transform FindChild(string name) { return Find(name); }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public string tag;
        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = (Transform)AddComponent(typeof(Transform));
            Engine.roots.Add(transform);
        }

        internal bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Only the flag changes here; no OnEnable or OnDisable is sent, as Unity would send.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal Component AddComponent(Type type)
        {
            // No Awake or OnEnable is called on the new component, unlike Unity, which calls Awake
            // right away.
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
                if (c is T) return c as T;
            return null;
        }

        public T GetComponentInChildren<T>() where T : class
        {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : null;
        }

        // active objects only, this one first, depth first
        public T[] GetComponentsInChildren<T>() where T : class
        {
            List<T> found = new List<T>();
            if (activeInHierarchy) Collect(transform, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, List<T> found) where T : class
        {
            if (!t.gameObject.activeSelf) return;
            foreach (Component c in t.gameObject.components)
                if (c is T) found.Add(c as T);
            foreach (Transform child in t.children) Collect(child, found);
        }

        public static GameObject Find(string name) { return Search(Engine.roots, go => go.name == name); }

        public static GameObject FindGameObjectWithTag(string tag) { return Search(Engine.roots, go => go.tag == tag); }

        static GameObject Search(List<Transform> level, Predicate<GameObject> match)
        {
            foreach (Transform t in level)
            {
                if (!t.gameObject.activeSelf) continue;
                if (match(t.gameObject)) return t.gameObject;
                GameObject found = Search(t.children, match);
                if (found != null) return found;
            }
            return null;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }

        // calls the method of that name, private ones included, on each MonoBehaviour of this object
        public void SendMessage(string methodName, object value)
        {
            // A method that no component has is skipped in silence; Unity's SendMessage by default
            // reports an error when nothing receives it.
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour) Engine.Call(c, methodName, value);
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name);
            copy.tag = tag;
            copy.activeSelf = parent == null || activeSelf;
            copy.transform.localScale = transform.localScale;
            copy.transform.localPosition = transform.localPosition;
            if (parent != null) copy.transform.parent = parent;
            foreach (Component c in components)
            {
                if (c is Transform) continue;
                Component clone = c.Clone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (Transform child in transform.children) child.gameObject.Copy(copy.transform);
            return copy;
        }
    }

    public static class Resources
    {
        // reads the folder Resources beside the running program; a file wins over a folder of the same name
        public static Object Load(string path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (string file in Directory.GetFiles(dir))
            {
                if (Path.GetFileNameWithoutExtension(file) != Path.GetFileName(full)) continue;
                Object asset = null;
                switch (Path.GetExtension(file))
                {
                    case ".xml":
                    case ".txt": asset = new TextAsset { text = File.ReadAllText(file) }; break;
                    case ".png": asset = new Texture(); break;
                    case ".ogv": asset = new MovieTexture(); break;
                    case ".prefab": asset = LoadPrefab(file); break;
                }
                if (asset == null) continue;
                asset.name = Path.GetFileName(full);
                return asset;
            }
            return null;
        }

        static GameObject LoadPrefab(string file)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            GameObject prefab = Build(doc.DocumentElement, null);
            prefab.transform.Detach();
            return prefab;
        }

        // <GameObject name="..."> holds components by type name, their fields as attributes, and child GameObjects
        static GameObject Build(XmlElement element, Transform parent)
        {
            GameObject go = new GameObject(element.GetAttribute("name"));
            if (parent != null) go.transform.parent = parent;
            foreach (XmlElement child in element.SelectNodes("*"))
            {
                if (child.Name == "GameObject")
                {
                    Build(child, go.transform);
                    continue;
                }
                Component component = go.AddComponent(FindType(child.Name));
                foreach (XmlAttribute field in child.Attributes)
                    component.GetType().GetField(field.Name).SetValue(component, field.Value);
            }
            return go;
        }

        static Type FindType(string name)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(name);
                if (type != null && typeof(Component).IsAssignableFrom(type)) return type;
            }
            throw new TypeLoadException(name);
        }
    }

    // The host's part of the engine: the example program plays Unity's player loop with these.
    public static class Engine
    {
        internal static List<Transform> roots = new List<Transform>();
        internal static List<KeyValuePair<GameObject, float>> destroying = new List<KeyValuePair<GameObject, float>>();
        public static bool quitCalled;

        public static void Reset()
        {
            roots.Clear();
            destroying.Clear();
            Time.time = 0;
            quitCalled = false;
        }

        // each active MonoBehaviour gets Start once before its first Update; Destroy takes effect at the end
        public static void RunFrame(float seconds)
        {
            Time.time += seconds;
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (Transform root in roots.ToArray()) behaviours.AddRange(root.GetComponentsInChildren<MonoBehaviour>());
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.started) continue;
                b.started = true;
                Call(b, "Start", null);
            }
            foreach (MonoBehaviour b in behaviours) Call(b, "Update", null);
            destroying.RemoveAll(d =>
            {
                if (d.Value > Time.time) return false;
                // A destroyed object is only taken out of the tree; references to it stay usable
                // and do not compare equal to null, unlike in Unity.
                d.Key.transform.Detach();
                return true;
            });
        }

        internal static void Call(Component target, string methodName, object value)
        {
            MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new object[] { value });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }
}
