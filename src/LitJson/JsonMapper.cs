/*
 * Declares LitJson callback types for custom export, import and wrapper creation, a Condition
 * enum, and PropertyMetadata, which pairs a reflected member and its type with whether it is a
 * field.
 */
using System;
using System.Reflection;

namespace LitJson
{
    internal enum Condition
    {
        InArray,
        InObject,
        NotAProperty,
        Property,
        Value
    }

    internal delegate void ExporterFunc (object obj, JsonWriter writer);
    public  delegate void ExporterFunc<T> (T obj, JsonWriter writer);

    internal delegate object ImporterFunc(object input);
    public  delegate TValue ImporterFunc<TJson, TValue> (TJson input);

    internal struct PropertyMetadata {
        public System.Reflection.MemberInfo Info;
        public bool IsField;
        public System.Type Type;
    }

    public delegate IJsonWrapper WrapperFactory();
}
