// Stand-in for the Unity engine (UnityEngine, Addressables): plain objects with the members the plug-in calls, no rendering.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace Unity.Collections
{
    public enum Allocator { Invalid, None, Temp, TempJob, Persistent }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On }
}

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object obj)
        {
            return obj != null && !obj.destroyed;
        }

        /// <summary>
        /// Unlike Unity, which can clone any Object, this stub casts the original to GameObject, so
        /// it only works when a GameObject is passed.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
        {
            GameObject copy = ((GameObject)(Object)original).Copy();
            copy.name = original.name + "(Clone)";
            copy.transform.SetParent(parent);
            return (T)(Object)copy;
        }

        /// <summary>
        /// Unity defers destruction until the end of the current frame. This stub marks the object
        /// destroyed and detaches it immediately.
        /// </summary>
        public static void Destroy(Object obj)
        {
            obj.destroyed = true;
            if (obj is Component component)
                component.gameObject.components.Remove(component);
            else if (obj is GameObject gameObject)
            {
                gameObject.transform.SetParent(null);
                foreach (Component c in gameObject.GetComponentsInChildren<Component>(true))
                    c.destroyed = c.gameObject.destroyed = true;
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        internal Component CopyTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Transform : Component
    {
        private readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour { }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            activeSelf = true;
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public bool activeSelf { get; private set; }

        public void SetActive(bool value) { activeSelf = value; }

        /// <summary>Unity's order: the new component's Awake, then its Start.</summary>
        public T AddComponent<T>() where T : Component
        {
            // Unity calls Awake during AddComponent but calls Start later, before the component's
            // first update. This stub calls both at once through reflection.
            T component = (T)Activator.CreateInstance(typeof(T));
            component.gameObject = this;
            components.Add(component);
            foreach (string message in new[] { "Awake", "Start" })
                typeof(T).GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !activeSelf)
                return new T[0];
            IEnumerable<T> found = components.OfType<T>();
            for (int i = 0; i < transform.childCount; i++)
                found = found.Concat(transform.GetChild(i).gameObject.GetComponentsInChildren<T>(includeInactive));
            return found.ToArray();
        }

        internal GameObject Copy()
        {
            GameObject copy = new GameObject(name) { activeSelf = activeSelf };
            copy.components.AddRange(components.Skip(1).Select(c => c.CopyTo(copy)));
            for (int i = 0; i < transform.childCount; i++)
                transform.GetChild(i).gameObject.Copy().transform.SetParent(copy.transform);
            return copy;
        }
    }

    /// <summary>Reads the placeholder bundle: one asset name a line.</summary>
    public class AssetBundle : Object
    {
        private readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>
        /// Unity parses a binary bundle file. This stub reads text lines and creates each asset as
        /// a blank object the first time LoadAsset asks for it.
        /// </summary>
        public static AssetBundle LoadFromStream(Stream stream)
        {
            AssetBundle bundle = new AssetBundle();
            using (StreamReader reader = new StreamReader(stream))
                for (string line; (line = reader.ReadLine()) != null;)
                    if (line.Length > 0)
                        bundle.assets[line] = null;
            return bundle;
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            if (!assets.TryGetValue(name, out Object asset))
                return null;
            if (asset == null)
            {
                asset = (T)Activator.CreateInstance(typeof(T));
                asset.name = Path.GetFileNameWithoutExtension(name.Replace('\\', '/'));
                assets[name] = asset;
            }
            return asset as T;
        }
    }

    public class Shader : Object { }

    public class Material : Object
    {
        public Shader shader;
    }

    public class Sprite : Object { }

    public class Mesh : Object { }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        public Mesh sharedMesh;
    }

    public class Light : Behaviour { }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public class AnimationCurve { }

    /// <summary>The host advances the clock.</summary>
    public static class Time
    {
        /// <summary>
        /// In Unity, Time.time is a read-only property set by the engine each frame. Here it is a
        /// writable field that changes only when code assigns it.
        /// </summary>
        public static float time;
    }
}

namespace UnityEngine.AddressableAssets
{
    public static class Addressables
    {
        private static readonly Dictionary<object, Object> assets = new Dictionary<object, Object>();

        /// <summary>The game's asset at that address: a blank one named by the key.</summary>
        public static AsyncOperationHandle<T> LoadAssetAsync<T>(object key) where T : Object
        {
            if (!assets.TryGetValue(key, out Object asset))
            {
                asset = (T)Activator.CreateInstance(typeof(T));
                asset.name = key.ToString();
                assets[key] = asset;
            }
            return new AsyncOperationHandle<T>((T)asset);
        }
    }

    public class AssetReferenceT<T> where T : Object { }
}

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public struct AsyncOperationHandle<T>
    {
        private readonly T result;

        public AsyncOperationHandle(T result) { this.result = result; }

        public T WaitForCompletion() { return result; }
    }
}
