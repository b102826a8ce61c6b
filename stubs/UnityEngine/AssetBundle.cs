// Stand-in for the Unity engine's AssetBundle over files. A bundle file here is a zip archive: each entry is
// one asset named by its file name without extension; text entries load as TextAsset, images as Texture2D,
// and a name with no entry of its own but asked as a GameObject is a prefab (see Prefabs).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundle m_Bundle;

        public AssetBundle assetBundle
        {
            get { return m_Bundle; }
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal Object m_Asset;

        public Object asset
        {
            get { return m_Asset; }
        }

        public Object[] allAssets
        {
            get { return (object)m_Asset == null ? new Object[0] : new Object[] { m_Asset }; }
        }
    }

    public sealed class AssetBundle : Object
    {
        Dictionary<string, KeyValuePair<string, byte[]>> m_Entries = new Dictionary<string, KeyValuePair<string, byte[]>>(StringComparer.OrdinalIgnoreCase);
        Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        bool m_Unloaded;

        /// <summary>
        /// Here the main asset is whichever entry the dictionary enumerates first, while in Unity
        /// it is the asset marked as main when the bundle was built.
        /// </summary>
        public Object mainAsset
        {
            get
            {
                foreach (string name in m_Entries.Keys)
                {
                    return Load(name);
                }
                return null;
            }
        }

        public static AssetBundle CreateFromFile(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            return CreateFromMemoryImmediate(File.ReadAllBytes(path), Path.GetFileNameWithoutExtension(path));
        }

        public static AssetBundle LoadFromFile(string path)
        {
            return CreateFromFile(path);
        }

        /// <summary>
        /// The bundle is built before the request is returned, so assetBundle is ready at once,
        /// while Unity loads it in the background and sets it only when the request is done.
        /// </summary>
        public static AssetBundleCreateRequest CreateFromMemory(byte[] binary)
        {
            AssetBundleCreateRequest request = new AssetBundleCreateRequest();
            request.m_Bundle = CreateFromMemoryImmediate(binary);
            return request;
        }

        public static AssetBundle CreateFromMemoryImmediate(byte[] binary)
        {
            return CreateFromMemoryImmediate(binary, "bundle");
        }

        static AssetBundle CreateFromMemoryImmediate(byte[] binary, string name)
        {
            AssetBundle bundle = new AssetBundle();
            bundle.name = name;
            if (binary == null)
            {
                return null;
            }
            try
            {
                using (ZipArchive zip = new ZipArchive(new MemoryStream(binary), ZipArchiveMode.Read))
                {
                    foreach (ZipArchiveEntry entry in zip.Entries)
                    {
                        if (entry.FullName.EndsWith("/"))
                        {
                            continue;
                        }
                        MemoryStream ms = new MemoryStream();
                        using (Stream s = entry.Open())
                        {
                            s.CopyTo(ms);
                        }
                        string assetName = Path.GetFileNameWithoutExtension(entry.Name);
                        bundle.m_Entries[assetName] = new KeyValuePair<string, byte[]>(Path.GetExtension(entry.Name).ToLowerInvariant(), ms.ToArray());
                    }
                }
            }
            catch (InvalidDataException)
            {
                Debug.LogError("The file can not be loaded because it is not an asset bundle: " + name);
                return null;
            }
            return bundle;
        }

        public bool Contains(string name)
        {
            return !m_Unloaded && name != null && m_Entries.ContainsKey(name);
        }

        public Object Load(string name)
        {
            return Load(name, typeof(Object));
        }

        public Object LoadAsset(string name)
        {
            return Load(name, typeof(Object));
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return (T)Load(name, typeof(T));
        }

        public Object LoadAsset(string name, Type type)
        {
            return Load(name, type);
        }

        public Object Load(string name, Type type)
        {
            // A null name gives null here, while Unity's LoadAsset throws for a null or empty
            // asset name; an empty name here just finds no entry and also gives null.
            if (m_Unloaded || name == null)
            {
                return null;
            }
            type = type ?? typeof(Object);
            Object loaded;
            if (m_Loaded.TryGetValue(name, out loaded) && type.IsInstanceOfType(loaded))
            {
                return loaded;
            }
            KeyValuePair<string, byte[]> entry;
            if (!m_Entries.TryGetValue(name, out entry))
            {
                return null;
            }
            string ext = entry.Key;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                loaded = Prefabs.Make(name);
            }
            else if (ext == ".png" || ext == ".jpg" || ext == ".jpeg" || type == typeof(Texture2D) || type == typeof(Texture))
            {
                Texture2D tex = new Texture2D(2, 2);
                tex.name = name;
                tex.LoadImage(entry.Value);
                loaded = tex;
            }
            else
            {
                loaded = new TextAsset(name, entry.Value);
            }
            if (!type.IsInstanceOfType(loaded))
            {
                return null;
            }
            m_Loaded[name] = loaded;
            return loaded;
        }

        public AssetBundleRequest LoadAsync(string name, Type type)
        {
            AssetBundleRequest request = new AssetBundleRequest();
            request.m_Asset = Load(name, type);
            return request;
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            return LoadAsync(name, type);
        }

        public Object[] LoadAll()
        {
            return LoadAll(typeof(Object));
        }

        public Object[] LoadAll(Type type)
        {
            List<Object> result = new List<Object>();
            foreach (string name in new List<string>(m_Entries.Keys))
            {
                Object o = Load(name, type);
                if ((object)o != null)
                {
                    result.Add(o);
                }
            }
            return result.ToArray();
        }

        public Object[] LoadAllAssets()
        {
            return LoadAll();
        }

        public string[] GetAllAssetNames()
        {
            return new List<string>(m_Entries.Keys).ToArray();
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            m_Unloaded = true;
            if (unloadAllLoadedObjects)
            {
                foreach (Object o in m_Loaded.Values)
                {
                    DestroyImmediate(o);
                }
            }
            m_Loaded.Clear();
        }
    }
}
