// Stand-in for the Unity engine's prefab assets, which are not in the repo: a prefab loaded by path is a
// GameObject named after the path's last part carrying the script of that name (or the script(s) that
// Resources/prefabs.txt names for it), with each serialized Component/GameObject field filled by a blank
// child named after the field, and the button children the table lists; a field child the table lists
// under "parents:" sits under a blank parent of its own (<field>Parent), as in a prefab where the script
// reaches a widget's parent. A "child:" line names a child object (path below the prefab) and the script(s) it
// carries, as a prefab holds sub-panels that its script finds with GetComponentInChildren or Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    internal static class Prefabs
    {
        static Dictionary<string, List<string>> s_Scripts;
        static Dictionary<string, List<string>> s_Buttons;
        static Dictionary<string, List<string>> s_Parents;
        static Dictionary<string, List<string[]>> s_Children;
        static string s_TableLoadedFrom;

        internal static void Reset()
        {
            s_Scripts = null;
            s_Buttons = null;
            s_Parents = null;
            s_Children = null;
            s_TableLoadedFrom = null;
        }

        // Table lines: "PrefabName Script [Script...]", "PrefabName buttons: Name Name ..." and
        // "PrefabName parents: field field ...", "PrefabName child: Path Script [Script...]". '#' starts a comment.
        static void LoadTable()
        {
            string path = Path.Combine(Resources.s_Root ?? "", "prefabs.txt");
            if (s_Scripts != null && s_TableLoadedFrom == path)
            {
                return;
            }
            s_TableLoadedFrom = path;
            s_Scripts = new Dictionary<string, List<string>>();
            s_Buttons = new Dictionary<string, List<string>>();
            s_Parents = new Dictionary<string, List<string>>();
            s_Children = new Dictionary<string, List<string[]>>();
            if (string.IsNullOrEmpty(Resources.s_Root) || !File.Exists(path))
            {
                return;
            }
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw;
                int hash = line.IndexOf('#');
                if (hash >= 0)
                {
                    line = line.Substring(0, hash);
                }
                string[] words = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length < 2)
                {
                    continue;
                }
                if (words[1] == "child:" && words.Length > 2)
                {
                    List<string[]> children;
                    if (!s_Children.TryGetValue(words[0], out children))
                    {
                        children = new List<string[]>();
                        s_Children[words[0]] = children;
                    }
                    children.Add(words);
                    continue;
                }
                bool buttons = words[1] == "buttons:";
                bool parents = words[1] == "parents:";
                Dictionary<string, List<string>> table = buttons ? s_Buttons : parents ? s_Parents : s_Scripts;
                List<string> list;
                if (!table.TryGetValue(words[0], out list))
                {
                    list = new List<string>();
                    table[words[0]] = list;
                }
                for (int i = buttons || parents ? 2 : 1; i < words.Length; i++)
                {
                    list.Add(words[i]);
                }
            }
        }

        internal static GameObject Make(string path)
        {
            LoadTable();
            int slash = path.LastIndexOf('/');
            string name = slash < 0 ? path : path.Substring(slash + 1);
            GameObject go = new GameObject(name, true);
            List<string> scripts;
            if (!s_Scripts.TryGetValue(name, out scripts))
            {
                scripts = new List<string> { name };
            }
            foreach (string script in scripts)
            {
                Type type = TypeFinder.Find(script);
                if (type != null && !type.IsAbstract && go.GetComponent(type) == null)
                {
                    go.AddComponent(type);
                }
            }
            List<string> buttons;
            if (s_Buttons.TryGetValue(name, out buttons))
            {
                foreach (string button in buttons)
                {
                    if ((object)go.transform.Find(button) == null)
                    {
                        GameObject child = new GameObject(button);
                        child.transform.SetParent(go.transform, false);
                        child.AddComponent<BoxCollider>();
                    }
                }
            }
            List<Component> filled = new List<Component>(go.m_Components);
            List<string[]> childLines;
            if (s_Children.TryGetValue(name, out childLines))
            {
                foreach (string[] words in childLines)
                {
                    Transform at = go.transform;
                    foreach (string part in words[2].Split('/'))
                    {
                        at = Child(at, part);
                    }
                    for (int i = 3; i < words.Length; i++)
                    {
                        Type type = TypeFinder.Find(words[i]);
                        if (type != null && !type.IsAbstract && at.gameObject.GetComponent(type) == null)
                        {
                            filled.Add(at.gameObject.AddComponent(type));
                        }
                    }
                }
            }
            foreach (Component c in filled)
            {
                if (!(c is Transform))
                {
                    FillReferences(c, 0);
                }
            }
            List<string> parented;
            if (s_Parents.TryGetValue(name, out parented))
            {
                foreach (string field in parented)
                {
                    Transform child = go.transform.Find(field);
                    if ((object)child != null)
                    {
                        GameObject parent = new GameObject(field + "Parent");
                        parent.transform.SetParent(go.transform, false);
                        child.SetParent(parent.transform, false);
                    }
                }
            }
            return go;
        }

        // Fills the serialized fields as the engine does when it reads an object: Component/GameObject
        // references get a blank child named after the field, strings "", arrays and lists empty.
        internal static void FillReferences(Component component, int depth)
        {
            for (Type type = component.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
            {
                if (type.Namespace == "UnityEngine")
                {
                    break;
                }
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Cloner.IsSerialized(field) || field.IsDefined(typeof(HideInInspector), true))
                    {
                        continue;
                    }
                    if (field.GetValue(component) != null)
                    {
                        continue;
                    }
                    Type ft = field.FieldType;
                    if (ft == typeof(string))
                    {
                        field.SetValue(component, "");
                    }
                    else if (ft.IsArray)
                    {
                        field.SetValue(component, Array.CreateInstance(ft.GetElementType(), 0));
                    }
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        field.SetValue(component, Activator.CreateInstance(ft));
                    }
                    else if (ft == typeof(GameObject))
                    {
                        field.SetValue(component, Child(component, field.Name).gameObject);
                    }
                    else if (ft == typeof(Transform))
                    {
                        field.SetValue(component, Child(component, field.Name));
                    }
                    else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && depth < 2)
                    {
                        Transform child = Child(component, field.Name);
                        Component added = child.gameObject.GetComponent(ft) ?? child.gameObject.AddComponent(ft);
                        field.SetValue(component, added);
                        if (added != null && !(added is Transform))
                        {
                            FillReferences(added, depth + 1);
                        }
                    }
                }
            }
        }

        static Transform Child(Component owner, string name)
        {
            Transform found = owner.transform.Find(name);
            if ((object)found != null)
            {
                return found;
            }
            GameObject child = new GameObject(name);
            child.transform.SetParent(owner.transform, false);
            return child.transform;
        }
    }
}
