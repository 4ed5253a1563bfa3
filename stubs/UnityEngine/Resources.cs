// Stand-in for UnityEngine.Resources: text assets from <Resources>/<path>.csv|.txt|.json|.bytes, GameObjects
// from <path>.prefab (the line format of Prefab), and a blank placeholder for any other asset (art, sound).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly string m_Text;
        public TextAsset() : this(string.Empty) { }
        public TextAsset(string text) { m_Text = text; }
        public string text => m_Text;
        public override string ToString() => m_Text;
    }

    public class Sprite : Object { }

    public class AudioClip : Object
    {
        /// <summary>A placeholder clip plays for one second.</summary>
        public float length = 1f;
    }

    public class RuntimeAnimatorController : Object { }

    public static class Resources
    {
        private static readonly string[] TextExtensions = { ".csv", ".txt", ".json", ".bytes" };
        private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        internal static void ClearCache() { s_Cache.Clear(); }

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path)) return null;
            string key = systemTypeInstance.Name + ":" + path;
            if (s_Cache.TryGetValue(key, out Object cached) && cached != null) return cached;
            Object asset = Find(path, systemTypeInstance);
            if (asset != null) s_Cache[key] = asset;
            return asset;
        }

        private static Object Find(string path, Type type)
        {
            string file = Path.Combine(Engine.ResourcesRoot, path.Replace('/', Path.DirectorySeparatorChar));
            bool wantsText = type == typeof(TextAsset) || type == typeof(Object);
            bool wantsView = type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type);
            if (wantsText)
            {
                foreach (string ext in TextExtensions)
                    if (File.Exists(file + ext)) return new TextAsset(File.ReadAllText(file + ext)) { name = Path.GetFileName(path) };
            }
            if (wantsView && File.Exists(file + ".prefab"))
            {
                GameObject prefab = Prefab.Parse(File.ReadAllText(file + ".prefab"), path + ".prefab", false);
                prefab.name = Path.GetFileName(path);
                if (type == typeof(GameObject) || type == typeof(Object)) return prefab;
                return prefab.GetComponent(type);
            }
            if (wantsView || type == typeof(TextAsset)) return type == typeof(Object) ? Placeholder(typeof(AudioClip), path) : null;
            // For any type not read from files here, such as Sprite or AudioClip, a missing file
            // still gives a blank placeholder, where Unity's Resources.Load returns null.
            return Placeholder(type, path);
        }

        /// <summary>A blank asset standing in for missing art or sound, named after its path.</summary>
        internal static Object Placeholder(Type type, string path)
        {
            if (type.IsAbstract || type == typeof(Object)) type = typeof(AudioClip);
            Object o = (Object)Activator.CreateInstance(type, true);
            o.name = path.Substring(path.LastIndexOf('/') + 1);
            return o;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (KeyValuePair<string, Object> pair in new List<KeyValuePair<string, Object>>(s_Cache))
                if (ReferenceEquals(pair.Value, assetToUnload)) s_Cache.Remove(pair.Key);
        }
    }
}
