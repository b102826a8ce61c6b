// Stand-in for the Unity engine's Resources: reads the Resources folder on disk (set by EngineHost). Text
// files are TextAssets, a GameObject path is a prefab made by Prefabs, and missing art is a blank
// placeholder of the asked type.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;

        public Object asset
        {
            get { return m_Asset; }
        }
    }

    public sealed class Resources
    {
        static readonly string[] s_TextExtensions = { ".xml", ".txt", ".bytes", ".json", ".asset", ".csv", ".html", ".htm", ".yaml", ".fnt" };
        static Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        internal static string s_Root = "";

        internal static void Reset()
        {
            s_Cache.Clear();
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            path = path.Replace('\\', '/').Trim('/');
            Type type = systemTypeInstance ?? typeof(Object);
            string key = type.FullName + "|" + path;
            Object cached;
            if (s_Cache.TryGetValue(key, out cached) && cached)
            {
                return cached;
            }
            Object asset = Create(path, type);
            if ((object)asset != null)
            {
                s_Cache[key] = asset;
            }
            return asset;
        }

        static Object Create(string path, Type type)
        {
            string file = FindFile(path);
            string name = LastPart(path);
            bool isText = file != null && Array.IndexOf(s_TextExtensions, Path.GetExtension(file).ToLowerInvariant()) >= 0;
            if (type == typeof(TextAsset) || (type == typeof(Object) && isText))
            {
                return file == null ? null : new TextAsset(name, File.ReadAllBytes(file));
            }
            if (type == typeof(Object) && file != null)
            {
                string ext = Path.GetExtension(file).ToLowerInvariant();
                if (ext == ".png" || ext == ".jpg" || ext == ".jpeg" || ext == ".tga")
                {
                    type = typeof(Texture2D);
                }
                else if (ext == ".ogg" || ext == ".wav" || ext == ".mp3")
                {
                    type = typeof(AudioClip);
                }
            }
            if (type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = Prefabs.Make(path);
                if ((object)prefab == null || type == typeof(GameObject) || type == typeof(Object))
                {
                    return prefab;
                }
                return prefab.GetComponent(type);
            }
            if (type == typeof(Texture))
            {
                type = typeof(Texture2D);
            }
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type))
            {
                return null;
            }
            Object placeholder = (Object)Activator.CreateInstance(type, true);
            placeholder.name = name;
            if (file != null && placeholder is Texture2D)
            {
                ((Texture2D)placeholder).LoadImage(File.ReadAllBytes(file));
            }
            return placeholder;
        }

        static string LastPart(string path)
        {
            int slash = path.LastIndexOf('/');
            return slash < 0 ? path : path.Substring(slash + 1);
        }

        // The file of that path with any extension (the engine drops extensions from resource paths).
        static string FindFile(string path)
        {
            if (string.IsNullOrEmpty(s_Root))
            {
                return null;
            }
            string full = Path.Combine(s_Root, path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            string name = Path.GetFileName(full);
            foreach (string file in Directory.GetFiles(dir))
            {
                if (file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                if (string.Equals(Path.GetFileNameWithoutExtension(file), name, StringComparison.OrdinalIgnoreCase))
                {
                    return file;
                }
            }
            return null;
        }

        public static Object[] LoadAll(string path)
        {
            return LoadAll(path, typeof(Object));
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            Object[] all = LoadAll(path, typeof(T));
            T[] result = new T[all.Length];
            for (int i = 0; i < all.Length; i++)
            {
                result[i] = (T)all[i];
            }
            return result;
        }

        // Every file of that folder (and its sub-folders), as the asked type.
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            List<Object> result = new List<Object>();
            path = (path ?? "").Replace('\\', '/').Trim('/');
            string dir = Path.Combine(s_Root ?? "", path);
            if (string.IsNullOrEmpty(s_Root) || !Directory.Exists(dir))
            {
                return result.ToArray();
            }
            Type type = systemTypeInstance ?? typeof(Object);
            List<string> files = new List<string>(Directory.GetFiles(dir, "*", SearchOption.AllDirectories));
            files.Sort(StringComparer.Ordinal);
            foreach (string file in files)
            {
                if (file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                string relative = Path.GetRelativePath(s_Root, file).Replace('\\', '/');
                string assetPath = relative.Substring(0, relative.Length - Path.GetExtension(relative).Length);
                bool isText = Array.IndexOf(s_TextExtensions, Path.GetExtension(file).ToLowerInvariant()) >= 0;
                Object asset;
                if (type == typeof(Object))
                {
                    asset = isText ? Load(assetPath, typeof(TextAsset)) : Load(assetPath, typeof(Texture2D));
                }
                else
                {
                    asset = Load(assetPath, type);
                }
                if ((object)asset != null && type.IsInstanceOfType(asset))
                {
                    result.Add(asset);
                }
            }
            return result.ToArray();
        }

        public static ResourceRequest LoadAsync(string path)
        {
            return LoadAsync(path, typeof(Object));
        }

        /// <summary>
        /// Loads at once and returns a request that already holds the asset, whereas Unity loads in
        /// the background and sets asset only when the operation is done.
        /// </summary>
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            ResourceRequest request = new ResourceRequest();
            request.m_Asset = Load(path, type);
            return request;
        }

        /// <summary>
        /// Empty body: nothing is unloaded and the cache keeps the asset, whereas Unity frees the
        /// asset from memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
        }

        /// <summary>
        /// Frees nothing and leaves the cache as it is, whereas Unity unloads every asset that is
        /// no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }

        /// <summary>
        /// Reads the Resources folder like Load, whereas Unity takes the asset from the engine's
        /// own built-in resources.
        /// </summary>
        public static Object GetBuiltinResource(Type type, string path)
        {
            return Load(path, type);
        }

        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            // Gives just what Object.FindObjectsOfType gives, whereas Unity's version also returns
            // inactive objects and loaded assets.
            return Object.FindObjectsOfType(type);
        }
    }
}
