// Stand-in for the Unity engine's object copying (Instantiate): copies a GameObject tree with its components
// and their serialized field values; references to objects inside the copied tree point at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            GameObject sourceGo = original as GameObject;
            Component sourceComponent = original as Component;
            if ((object)sourceComponent != null)
            {
                sourceGo = sourceComponent.gameObject;
            }
            if ((object)sourceGo == null)
            {
                return original.CloneAsset();
            }
            return CloneTree(sourceGo, sourceComponent, position, rotation, parent);
        }

        static Object CloneTree(GameObject source, Component sourceComponent, Vector3? position, Quaternion? rotation, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
            GameObject copy = CopyObjects(source, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            copy.name = source.name + "(Clone)";
            Transform t = copy.transform;
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            if ((object)parent != null)
            {
                t.SetParentQuiet(parent);
            }
            if (position.HasValue)
            {
                t.position = position.Value;
            }
            if (rotation.HasValue)
            {
                t.rotation = rotation.Value;
            }
            if (copy.activeInHierarchy)
            {
                Scene.OnHierarchyActivation(copy, true);
            }
            if ((object)sourceComponent != null)
            {
                return map[sourceComponent];
            }
            return copy;
        }

        // Makes the objects and empty components of the tree, inactive in the scene until all are filled.
        static GameObject CopyObjects(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.m_ActiveSelf = source.m_ActiveSelf;
            copy.tag = source.tag;
            copy.layer = source.layer;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed)
                {
                    continue;
                }
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.AttachComponent(cc);
                Scene.Track(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.m_Children)
            {
                GameObject childCopy = CopyObjects(child.gameObject, map);
                Transform ct = childCopy.transform;
                ct.m_Parent = copy.transform;
                copy.transform.m_Children.Add(ct);
                ct.localPosition = child.localPosition;
                ct.localRotation = child.localRotation;
                ct.localScale = child.localScale;
            }
            return copy;
        }

        internal static bool IsSerialized(FieldInfo field)
        {
            if (field.IsStatic || field.IsInitOnly || field.IsLiteral || field.IsDefined(typeof(NonSerializedAttribute), false))
            {
                return false;
            }
            return field.IsPublic || field.IsDefined(typeof(SerializeField), true);
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            for (Type type = source.GetType(); type != null && type != typeof(Component) && type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(field))
                    {
                        continue;
                    }
                    object value = field.GetValue(source);
                    object copied;
                    if (CopyValue(value, field.FieldType, map, out copied))
                    {
                        field.SetValue(target, copied);
                    }
                }
            }
        }

        // Copies one serialized value; false when the engine would not serialize it (the target keeps its own).
        static bool CopyValue(object value, Type declared, Dictionary<Object, Object> map, out object copied)
        {
            copied = value;
            // A null reference stays null in the copy, while Unity fills a null field whose type
            // is a Serializable class with a new instance.
            if (value == null)
            {
                return !declared.IsValueType;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || value is decimal)
            {
                return true;
            }
            Object obj = value as Object;
            if ((object)obj != null)
            {
                Object mapped;
                if (map.TryGetValue(obj, out mapped))
                {
                    copied = mapped;
                }
                return true;
            }
            if (type.IsArray)
            {
                Array source = (Array)value;
                Type element = type.GetElementType();
                Array array = Array.CreateInstance(element, source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    object item;
                    if (CopyValue(source.GetValue(i), element, map, out item))
                    {
                        array.SetValue(item, i);
                    }
                }
                copied = array;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object entry in (IList)value)
                {
                    object item;
                    if (CopyValue(entry, element, map, out item))
                    {
                        list.Add(item);
                    }
                }
                copied = list;
                return true;
            }
            if (type.IsValueType)
            {
                // A user struct without [Serializable] is copied whole here, while Unity skips it
                // and the copy keeps its default.
                if (type.Namespace == "UnityEngine" || !type.IsDefined(typeof(SerializableAttribute), false))
                {
                    return true;
                }
                object boxed = Activator.CreateInstance(type);
                CopyFields(value, boxed, map);
                copied = boxed;
                return true;
            }
            // The copy is made with the value's runtime type, so a subclass instance stays a
            // subclass, while Unity serializes a plain class by its declared field type.
            if (type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                object instance = Activator.CreateInstance(type, true);
                CopyFields(value, instance, map);
                copied = instance;
                return true;
            }
            return false;
        }

        sealed class ReferenceComparer : IEqualityComparer<Object>
        {
            internal static readonly ReferenceComparer Instance = new ReferenceComparer();

            public bool Equals(Object x, Object y)
            {
                return ReferenceEquals(x, y);
            }

            public int GetHashCode(Object obj)
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
            }
        }
    }
}
