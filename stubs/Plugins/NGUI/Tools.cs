// Stand-in for the NGUI plug-in's helpers: NGUITools (layers, cameras, sounds, parent search, and the
// project's SetLayerWithAttach), RealTime, BetterList, UICamera's shared touch state, and Localization
// (the language table the game's UILanguage loads, with the project's Get(key, warnIfMissing)).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
    public static float soundVolume = 1f;

    static AudioSource mSoundSource;

    /// <summary>
    /// Puts go and everything under it on the layer.
    /// </summary>
    public static void SetLayer(GameObject go, int layer)
    {
        go.layer = layer;
        Transform t = go.transform;
        for (int i = 0, imax = t.childCount; i < imax; ++i)
        {
            SetLayer(t.GetChild(i).gameObject, layer);
        }
    }

    /// <summary>
    /// Project addition: puts go under parent at localPosition (scale one) on the parent's layer.
    /// </summary>
    public static void SetLayerWithAttach(GameObject go, GameObject parent, Vector3 localPosition)
    {
        if (go == null)
        {
            return;
        }
        if (parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = localPosition;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            SetLayer(go, parent.layer);
        }
        else
        {
            go.transform.localPosition = localPosition;
        }
    }

    /// <summary>
    /// The first camera whose culling mask draws the layer.
    /// </summary>
    public static Camera FindCameraForLayer(int layer)
    {
        int layerMask = 1 << layer;
        Camera cam = Camera.main;
        if (cam != null && (cam.cullingMask & layerMask) != 0)
        {
            return cam;
        }
        foreach (Camera c in Camera.allCameras)
        {
            if (c != null && (c.cullingMask & layerMask) != 0)
            {
                return c;
            }
        }
        return null;
    }

    /// <summary>
    /// The component T on go or on the nearest object above it.
    /// </summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null)
        {
            return null;
        }
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null)
            {
                return comp;
            }
        }
        return null;
    }

    public static T FindInParents<T>(Transform trans) where T : Component
    {
        return trans != null ? FindInParents<T>(trans.gameObject) : null;
    }

    public static AudioSource PlaySound(AudioClip clip)
    {
        return PlaySound(clip, 1f, 1f);
    }

    public static AudioSource PlaySound(AudioClip clip, float volume)
    {
        return PlaySound(clip, volume, 1f);
    }

    /// <summary>
    /// Plays the clip once at volume x soundVolume from the listener's object.
    /// </summary>
    public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
    {
        volume *= soundVolume;
        if (clip == null || volume <= 0.01f)
        {
            return null;
        }
        if (mSoundSource == null)
        {
            Camera cam = Camera.main;
            GameObject host = cam != null ? cam.gameObject : new GameObject("NGUI Sound");
            mSoundSource = host.GetComponent<AudioSource>();
            if (mSoundSource == null)
            {
                mSoundSource = host.AddComponent<AudioSource>();
            }
        }
        mSoundSource.pitch = pitch;
        mSoundSource.PlayOneShot(clip, volume);
        return mSoundSource;
    }
}

/// <summary>
/// Time that ignores Time.timeScale (pauses and slow motion).
/// </summary>
public class RealTime : MonoBehaviour
{
    public static float time
    {
        get { return Time.unscaledTime; }
    }

    public static float deltaTime
    {
        get { return Time.unscaledDeltaTime; }
    }
}

/// <summary>
/// NGUI's growable list: 'size' items in 'buffer'.
/// </summary>
public class BetterList<T> : IEnumerable<T>
{
    public delegate int CompareFunc(T left, T right);

    public T[] buffer = new T[0];
    public int size = 0;

    public T this[int i]
    {
        get { return buffer[i]; }
        set { buffer[i] = value; }
    }

    public IEnumerator<T> GetEnumerator()
    {
        for (int i = 0; i < size; ++i)
        {
            yield return buffer[i];
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public void Clear()
    {
        size = 0;
    }

    public void Add(T item)
    {
        if (size == buffer.Length)
        {
            Array.Resize(ref buffer, Math.Max(size * 2, 32));
        }
        buffer[size++] = item;
    }

    public bool Contains(T item)
    {
        return IndexOf(item) >= 0;
    }

    public int IndexOf(T item)
    {
        EqualityComparer<T> comp = EqualityComparer<T>.Default;
        for (int i = 0; i < size; ++i)
        {
            if (comp.Equals(buffer[i], item))
            {
                return i;
            }
        }
        return -1;
    }

    public bool Remove(T item)
    {
        int index = IndexOf(item);
        if (index < 0)
        {
            return false;
        }
        RemoveAt(index);
        return true;
    }

    public void RemoveAt(int index)
    {
        if (index < 0 || index >= size)
        {
            return;
        }
        --size;
        Array.Copy(buffer, index + 1, buffer, index, size - index);
        buffer[size] = default(T);
    }

    public T[] ToArray()
    {
        T[] arr = new T[size];
        Array.Copy(buffer, arr, size);
        return arr;
    }

    /// <summary>
    /// Stable sort (items that compare equal keep their order).
    /// </summary>
    public void Sort(CompareFunc comparer)
    {
        List<T> items = new List<T>(ToArray());
        List<int> order = new List<int>();
        for (int i = 0; i < size; ++i)
        {
            order.Add(i);
        }
        order.Sort(delegate(int a, int b)
        {
            int c = comparer(items[a], items[b]);
            return c != 0 ? c : a.CompareTo(b);
        });
        for (int i = 0; i < size; ++i)
        {
            buffer[i] = items[order[i]];
        }
    }
}

/// <summary>
/// The UI camera's shared input state. The UI camera turns touches into "OnPress"(bool) and "OnClick"
/// messages sent to the touched object; these statics hold the last touch.
/// </summary>
public class UICamera : MonoBehaviour
{
    public enum ControlScheme
    {
        Mouse,
        Touch,
        Controller,
    }

    public static BetterList<UICamera> list = new BetterList<UICamera>();
    public static UICamera current;
    public static ControlScheme currentScheme = ControlScheme.Mouse;
    public static Vector2 lastTouchPosition = Vector2.zero;
    public static Vector3 lastWorldPosition = Vector3.zero;

    public bool allowMultiTouch = true;

    protected virtual void Awake()
    {
        list.Add(this);
    }

    protected virtual void OnDestroy()
    {
        list.Remove(this);
    }
}

/// <summary>
/// The current language table. UILanguage loads it from the Config folder and hands it over with Set;
/// until then the first lookup loads the "Language" text asset ("KEY = text" lines) itself, as NGUI
/// loads its table on first use. Get returns the text for a key, or the key itself when the table lacks it.
/// </summary>
public static class Localization
{
    static string mLanguage = "";
    static Dictionary<string, string> mDictionary = new Dictionary<string, string>();

    static void LoadOnFirstUse()
    {
        if (mDictionary.Count > 0)
        {
            return;
        }
        TextAsset asset = Resources.Load("Config/Language", typeof(TextAsset)) as TextAsset;
        if (asset == null)
        {
            return;
        }
        foreach (string raw in asset.text.Replace("\r\n", "\n").Split('\n'))
        {
            string line = raw.Trim();
            int eq = line.IndexOf('=');
            if (line.StartsWith("//") || eq <= 0)
            {
                continue;
            }
            mDictionary[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
        }
        mLanguage = "Language";
    }

    public static string language
    {
        get { return mLanguage; }
    }

    public static void Set(string languageName, Dictionary<string, string> dictionary)
    {
        mLanguage = languageName ?? "";
        mDictionary = dictionary != null ? new Dictionary<string, string>(dictionary) : new Dictionary<string, string>();
    }

    public static bool Exists(string key)
    {
        LoadOnFirstUse();
        return key != null && mDictionary.ContainsKey(key);
    }

    public static string Get(string key)
    {
        return Get(key, true);
    }

    /// <summary>
    /// Project addition: warnIfMissing false looks up texts that may well be absent (the code passes
    /// plain text as the key there) without logging a warning.
    /// </summary>
    public static string Get(string key, bool warnIfMissing)
    {
        if (string.IsNullOrEmpty(key))
        {
            return key;
        }
        LoadOnFirstUse();
        string val;
        if (mDictionary.TryGetValue(key, out val))
        {
            return val;
        }
        if (warnIfMissing)
        {
            Debug.LogWarning("Localization key not found: '" + key + "'");
        }
        return key;
    }
}
