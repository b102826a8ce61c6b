// Stand-in for the Unity engine's prefab assets, which are not in the repo: a prefab loaded by path is a
// GameObject named after the path's last part carrying the script of that name (or the script(s) that
// Resources/prefabs.txt names for it), with each serialized Component/GameObject field filled by a blank
// child named after the field, and the button children the table lists (under a script's name: under each object
// carrying that script, as a list cell holds its buttons); a field child the table lists
// under "parents:" sits under a blank parent of its own (<field>Parent), as in a prefab where the script
// reaches a widget's parent. A "child:" line names a child object (path below the prefab) and the script(s) it
// carries, as a prefab holds sub-panels that its script finds with GetComponentInChildren or Find; the line's
// first word is the prefab or a script it carries, or a base class of one (then every prefab with that script gets
// the child; "set:" lines likewise). A list or
// array field holds the children of the child named after it. A "set:" line gives a serialized value the
// prefab holds (a class entry of an array, a material, a transform's local position): "Prefab set: Path member
// value", Path "." for the prefab itself; a list entry of NGUI's EventDelegate takes "Path:Method" (the script at
// Path with that method, as an inspector-wired onChange holds it).
// Click handlers: a prefab's button sent its click to a method of a script by UIButtonMessage (target +
// functionName). Each method of the game's scripts in the prefab whose name holds "Click" (but is not the engine's
// OnClick message), that the code neither
// calls, registers (as a delegate) nor names in a string, returning nothing and taking nothing or the clicked
// GameObject (or an object), gets a clickable child named after it (under the object carrying the script) wired that way;
// "Prefab clicks: Method ..." names handlers the rule can't tell ("Prefab" may be a script).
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
        static Dictionary<string, List<string>> s_Clicks;
        static Dictionary<string, List<string[]>> s_Children;
        static Dictionary<string, List<string[]>> s_Sets;
        static string s_TableLoadedFrom;

        internal static void Reset()
        {
            s_Scripts = null;
            s_Buttons = null;
            s_Parents = null;
            s_Clicks = null;
            s_Children = null;
            s_Sets = null;
            s_TableLoadedFrom = null;
        }

        // Table lines: "PrefabName Script [Script...]", "PrefabName buttons: Name Name ...",
        // "PrefabName parents: field field ...", "PrefabName clicks: Method ..." and "PrefabName child: Path Script
        // [Script...]". '#' starts a comment.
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
            s_Clicks = new Dictionary<string, List<string>>();
            s_Children = new Dictionary<string, List<string[]>>();
            s_Sets = new Dictionary<string, List<string[]>>();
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
                if ((words[1] == "child:" && words.Length > 2) || (words[1] == "set:" && words.Length > 4))
                {
                    Dictionary<string, List<string[]>> lines = words[1] == "set:" ? s_Sets : s_Children;
                    List<string[]> children;
                    if (!lines.TryGetValue(words[0], out children))
                    {
                        children = new List<string[]>();
                        lines[words[0]] = children;
                    }
                    children.Add(words);
                    continue;
                }
                bool buttons = words[1] == "buttons:";
                bool parents = words[1] == "parents:" || words[1] == "clicks:";
                Dictionary<string, List<string>> table = buttons ? s_Buttons : words[1] == "clicks:" ? s_Clicks : parents ? s_Parents : s_Scripts;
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
            // Child and set lines are kept under the prefab's name or under a script it carries (or a base class of one).
            List<string> owners = new List<string> { name };
            foreach (Component c in go.m_Components)
            {
                for (Type type = c.GetType(); type != null && type != typeof(MonoBehaviour) && !(c is Transform); type = type.BaseType)
                {
                    if (!owners.Contains(type.Name))
                    {
                        owners.Add(type.Name);
                    }
                }
            }
            List<string[]> childLines = new List<string[]>();
            List<string[]> setLines = new List<string[]>();
            List<string[]> found;
            foreach (string owner in owners)
            {
                if (s_Children.TryGetValue(owner, out found))
                {
                    childLines.AddRange(found);
                }
                if (s_Sets.TryGetValue(owner, out found))
                {
                    setLines.AddRange(found);
                }
            }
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
                        Component added = at.gameObject.AddComponent(type);
                        if (added is Renderer)
                        {
                            // Missing art: the renderer's material is blank.
                            ((Renderer)added).sharedMaterial = new Material();
                        }
                        filled.Add(added);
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
            foreach (string[] words in setLines)
            {
                Set(go.transform, words[2], words[3], words[4]);
            }
            List<string> parented;
            if (s_Parents.TryGetValue(name, out parented))
            {
                foreach (string field in parented)
                {
                    Transform child = go.transform.Find(field);
                    if ((object)child != null)
                    {
                        // A "child:" line may have made the parent already, with its scripts.
                        Transform parent = go.transform.Find(field + "Parent");
                        if ((object)parent == null)
                        {
                            parent = new GameObject(field + "Parent").transform;
                            parent.SetParent(go.transform, false);
                        }
                        child.SetParent(parent, false);
                    }
                }
            }
            foreach (MonoBehaviour script in go.GetComponentsInChildren<MonoBehaviour>(true))
            {
                // Buttons listed under a script's name sit under each object carrying it (a list cell's buttons).
                if (s_Buttons.TryGetValue(script.GetType().Name, out buttons) && script.GetType().Name != name)
                {
                    foreach (string button in buttons)
                    {
                        if ((object)script.transform.Find(button) == null)
                        {
                            GameObject child = new GameObject(button);
                            child.transform.SetParent(script.transform, false);
                            child.AddComponent<BoxCollider>();
                        }
                    }
                }
                AddClickHandlers(script, name);
            }
            return go;
        }

        static Dictionary<Module, HashSet<int>> s_Called = new Dictionary<Module, HashSet<int>>();
        static Dictionary<Module, HashSet<string>> s_Strings = new Dictionary<Module, HashSet<string>>();

        // Whether the code of the method's assembly calls it, makes a delegate of it (a registered handler) or names
        // it in a string (SendMessage, Invoke): then no prefab button was its only caller.
        static bool Called(MethodInfo method)
        {
            Module module = method.Module;
            if (!s_Called.ContainsKey(module))
            {
                ScanCalls(module);
            }
            return s_Called[module].Contains(method.MetadataToken) || s_Strings[module].Contains(method.Name);
        }

        // Reads the IL of every method of the module for the methods it calls or takes (call, callvirt, newobj,
        // ldftn, ldvirtftn) and the strings it loads.
        static void ScanCalls(Module module)
        {
            Dictionary<short, System.Reflection.Emit.OpCode> codes = new Dictionary<short, System.Reflection.Emit.OpCode>();
            foreach (FieldInfo field in typeof(System.Reflection.Emit.OpCodes).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                System.Reflection.Emit.OpCode code = (System.Reflection.Emit.OpCode)field.GetValue(null);
                codes[code.Value] = code;
            }
            HashSet<int> called = new HashSet<int>();
            HashSet<string> strings = new HashSet<string>();
            Type[] types;
            try
            {
                types = module.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = Array.FindAll(e.Types, t => t != null);
            }
            foreach (Type type in types)
            {
                BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                List<MethodBase> bodies = new List<MethodBase>(type.GetMethods(flags));
                bodies.AddRange(type.GetConstructors(flags));
                foreach (MethodBase body in bodies)
                {
                    MethodBody code = body.GetMethodBody();
                    byte[] il = code == null ? null : code.GetILAsByteArray();
                    string loaded = null;
                    for (int at = 0; il != null && at < il.Length; )
                    {
                        short value = il[at] == 0xFE && at + 1 < il.Length ? (short)(0xFE00 | il[at + 1]) : il[at];
                        at += value > 0xFF || value < 0 ? 2 : 1;
                        System.Reflection.Emit.OpCode op;
                        if (!codes.TryGetValue(value, out op))
                        {
                            break;
                        }
                        int token = at + 4 <= il.Length ? BitConverter.ToInt32(il, at) : 0;
                        if (op.OperandType == System.Reflection.Emit.OperandType.InlineMethod)
                        {
                            try
                            {
                                MethodBase target = module.ResolveMethod(token);
                                if (target.Module == module)
                                {
                                    called.Add(target.MetadataToken);
                                }
                                // A string handed to a log line names no method.
                                if (loaded != null && !target.Name.StartsWith("Log"))
                                {
                                    strings.Add(loaded);
                                }
                            }
                            catch (ArgumentException)
                            {
                            }
                            loaded = null;
                        }
                        else if (op.OperandType == System.Reflection.Emit.OperandType.InlineString)
                        {
                            if (loaded != null)
                            {
                                strings.Add(loaded);
                            }
                            loaded = module.ResolveString(token);
                        }
                        at += OperandSize(op.OperandType, token);
                    }
                    if (loaded != null)
                    {
                        strings.Add(loaded);
                    }
                }
            }
            s_Called[module] = called;
            s_Strings[module] = strings;
        }

        static int OperandSize(System.Reflection.Emit.OperandType type, int next)
        {
            switch (type)
            {
                case System.Reflection.Emit.OperandType.InlineNone:
                    return 0;
                case System.Reflection.Emit.OperandType.ShortInlineBrTarget:
                case System.Reflection.Emit.OperandType.ShortInlineI:
                case System.Reflection.Emit.OperandType.ShortInlineVar:
                    return 1;
                case System.Reflection.Emit.OperandType.InlineVar:
                    return 2;
                case System.Reflection.Emit.OperandType.InlineI8:
                case System.Reflection.Emit.OperandType.InlineR:
                    return 8;
                case System.Reflection.Emit.OperandType.InlineSwitch:
                    return 4 + 4 * next;
                default:
                    return 4;
            }
        }

        // The handler buttons of one script (see the top of the file).
        static void AddClickHandlers(MonoBehaviour script, string prefab)
        {
            string assembly = script.GetType().Assembly.GetName().Name;
            if (assembly == "UnityEngine" || assembly == "Plugins")
            {
                return;
            }
            List<string> listed = new List<string>();
            List<string> found;
            foreach (string owner in new[] { prefab, script.GetType().Name })
            {
                if (s_Clicks.TryGetValue(owner, out found))
                {
                    listed.AddRange(found);
                }
            }
            for (Type type = script.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    ParameterInfo[] parameters = method.GetParameters();
                    bool named = method.Name.IndexOf("Click", StringComparison.OrdinalIgnoreCase) >= 0 && method.Name != "OnClick" && method.Name != "OnDoubleClick" && !Called(method);
                    if ((!named && !listed.Contains(method.Name)) || method.ReturnType != typeof(void) || method.IsSpecialName || method.IsGenericMethodDefinition
                        || parameters.Length > 1 || (parameters.Length == 1 && !parameters[0].ParameterType.IsAssignableFrom(typeof(GameObject)))
                        || (object)script.transform.Find(method.Name) != null)
                    {
                        continue;
                    }
                    GameObject button = new GameObject(method.Name);
                    button.transform.SetParent(script.transform, false);
                    button.AddComponent<BoxCollider>();
                    Component message = button.AddComponent(TypeFinder.Find("UIButtonMessage"));
                    message.GetType().GetField("target").SetValue(message, script.gameObject);
                    message.GetType().GetField("functionName").SetValue(message, method.Name);
                }
            }
        }

        // Fills the serialized fields as the engine does when it reads an object: Component/GameObject
        // references get a blank child named after the field (a script there gets its own fields filled the same
        // way, six levels down), materials blank, strings "", arrays and lists empty.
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
                    Type ft = field.FieldType;
                    bool isList = ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>);
                    if (ft.IsArray || isList)
                    {
                        // A list or array field (empty, or an array of empty places) whose child (made by a "child:"
                        // line) has children holds them, in order.
                        IList current = (IList)field.GetValue(component);
                        bool empty = current == null || current.Count == 0 || (ft.IsArray && !ft.GetElementType().IsValueType && Array.TrueForAll((object[])current, e => e == null));
                        List<object> listed = empty ? ListedChildren(component, field.Name, ft.IsArray ? ft.GetElementType() : ft.GetGenericArguments()[0]) : null;
                        if (listed != null)
                        {
                            IList items = ft.IsArray ? (IList)Array.CreateInstance(ft.GetElementType(), listed.Count) : (IList)Activator.CreateInstance(ft);
                            for (int i = 0; i < listed.Count; i++)
                            {
                                if (ft.IsArray)
                                {
                                    items[i] = listed[i];
                                }
                                else
                                {
                                    items.Add(listed[i]);
                                }
                            }
                            field.SetValue(component, items);
                            continue;
                        }
                    }
                    if (field.GetValue(component) != null)
                    {
                        continue;
                    }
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
                    else if (ft == typeof(Object) && (object)component.transform.Find(field.Name) != null)
                    {
                        // A prefab reference typed Object: the child a "child:" line made for it.
                        field.SetValue(component, component.transform.Find(field.Name).gameObject);
                    }
                    else if (ft == typeof(GameObject))
                    {
                        field.SetValue(component, Child(component, field.Name).gameObject);
                    }
                    else if (ft == typeof(Transform))
                    {
                        field.SetValue(component, Child(component, field.Name));
                    }
                    else if (ft == typeof(Material))
                    {
                        // Missing art: a blank material.
                        field.SetValue(component, new Material());
                    }
                    else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && depth < 6)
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

        // The children of the owner's child of that name as list elements (the GameObject, Transform or
        // component of the element type), or null when there is no such child or it has none.
        static List<object> ListedChildren(Component owner, string name, Type element)
        {
            Transform holder = owner.transform.Find(name);
            if ((object)holder == null || holder.childCount == 0)
            {
                return null;
            }
            List<object> listed = new List<object>();
            for (int i = 0; i < holder.childCount; i++)
            {
                Transform child = holder.GetChild(i);
                object item = element == typeof(GameObject) ? child.gameObject : element == typeof(Transform) ? child : (object)child.GetComponent(element);
                if (item != null)
                {
                    listed.Add(item);
                }
            }
            return listed;
        }

        // One "set:" line: the member path (fields or properties, "name[index]" for an array or list
        // entry, which grows it) on the first script of the object at path that has the first member.
        static void Set(Transform root, string path, string members, string value)
        {
            Transform at = Walk(root, path);
            string[] names = members.Split('.');
            object owner = at.gameObject.m_Components.Find(c => Member(c.GetType(), Name(names[0])) != null);
            if (owner == null)
            {
                throw new ArgumentException("prefab " + root.name + ": no script at " + path + " has " + names[0]);
            }
            for (int i = 0; i < names.Length; i++)
            {
                MemberInfo member = Member(owner.GetType(), Name(names[i]));
                Type type = member is FieldInfo ? ((FieldInfo)member).FieldType : ((PropertyInfo)member).PropertyType;
                object current = member is FieldInfo ? ((FieldInfo)member).GetValue(owner) : ((PropertyInfo)member).GetValue(owner);
                int bracket = names[i].IndexOf('[');
                if (bracket >= 0)
                {
                    int index = int.Parse(names[i].Substring(bracket + 1, names[i].Length - bracket - 2));
                    Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                    IList list = (IList)current;
                    if (type.IsArray && (list == null || list.Count <= index))
                    {
                        Array grown = Array.CreateInstance(element, index + 1);
                        if (list != null)
                        {
                            ((Array)list).CopyTo(grown, 0);
                        }
                        list = grown;
                    }
                    else if (list == null)
                    {
                        list = (IList)Activator.CreateInstance(type);
                    }
                    for (int n = 0; n <= index; n++)
                    {
                        if (n == list.Count)
                        {
                            list.Add(NewEntry(element));
                        }
                        if (list[n] == null)
                        {
                            list[n] = NewEntry(element);
                        }
                    }
                    SetMember(member, owner, list);
                    if (i == names.Length - 1)
                    {
                        list[index] = Value(root, element, value);
                    }
                    owner = list[index];
                }
                else if (i == names.Length - 1)
                {
                    SetMember(member, owner, Value(root, type, value));
                }
                else
                {
                    if (current == null)
                    {
                        current = NewEntry(type);
                        SetMember(member, owner, current);
                    }
                    owner = current;
                }
            }
        }

        static Transform Walk(Transform root, string path)
        {
            Transform at = root;
            if (path != ".")
            {
                foreach (string part in path.Split('/'))
                {
                    at = Child(at, part);
                }
            }
            return at;
        }

        static string Name(string member)
        {
            int bracket = member.IndexOf('[');
            return bracket < 0 ? member : member.Substring(0, bracket);
        }

        static MemberInfo Member(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                MemberInfo member = (MemberInfo)type.GetField(name, flags) ?? type.GetProperty(name, flags);
                if (member != null)
                {
                    return member;
                }
            }
            return null;
        }

        static void SetMember(MemberInfo member, object owner, object value)
        {
            if (member is FieldInfo)
            {
                ((FieldInfo)member).SetValue(owner, value);
            }
            else
            {
                ((PropertyInfo)member).SetValue(owner, value);
            }
        }

        // A class entry of a serialized array or list is made as the engine reads it (never null).
        static object NewEntry(Type type)
        {
            if (type.IsValueType)
            {
                return Activator.CreateInstance(type);
            }
            if (typeof(Object).IsAssignableFrom(type) || type == typeof(string))
            {
                return null;
            }
            return Activator.CreateInstance(type, true);
        }

        // Values: a child path for a Transform, GameObject (also as an Object) or script (made if missing), a shader name for
        // a material, "x,y,z" for a vector, else the text converted to the member's type.
        static object Value(Transform root, Type type, string text)
        {
            System.Globalization.CultureInfo invariant = System.Globalization.CultureInfo.InvariantCulture;
            if (type == typeof(Transform) || type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type))
            {
                Transform at = Walk(root, text);
                if (type == typeof(Transform))
                {
                    return at;
                }
                if (type == typeof(GameObject) || type == typeof(Object))
                {
                    return at.gameObject;
                }
                return at.gameObject.GetComponent(type) ?? at.gameObject.AddComponent(type);
            }
            if (text.IndexOf(':') > 0 && type.GetConstructor(new Type[] { typeof(MonoBehaviour), typeof(string) }) != null)
            {
                // An EventDelegate: "Path:Method".
                string method = text.Substring(text.IndexOf(':') + 1);
                Transform at = Walk(root, text.Substring(0, text.IndexOf(':')));
                MonoBehaviour target = (MonoBehaviour)at.gameObject.m_Components.Find(c => c is MonoBehaviour && Messages.Has(c.GetType(), method));
                return Activator.CreateInstance(type, target, method);
            }
            if (type == typeof(Material))
            {
                return new Material(Shader.Find(text));
            }
            if (type == typeof(Vector3))
            {
                string[] parts = text.Split(',');
                return new Vector3(float.Parse(parts[0], invariant), float.Parse(parts[1], invariant), float.Parse(parts[2], invariant));
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text);
            }
            return Convert.ChangeType(text, type, invariant);
        }

        // A field's object that a "child:" line put deeper (under a panel of the prefab), as a prefab's
        // field may reach any object below it.
        static Transform Descendant(Transform at, string name)
        {
            for (int i = 0; i < at.childCount; i++)
            {
                Transform child = at.GetChild(i);
                Transform found = child.name == name ? child : Descendant(child, name);
                if ((object)found != null)
                {
                    return found;
                }
            }
            return null;
        }

        static Transform Child(Component owner, string name)
        {
            Transform found = owner.transform.Find(name) ?? Descendant(owner.transform, name);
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
