// Stand-in for the Unity engine's Android bridges (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy,
// AndroidJNI, AndroidJNIHelper) on a machine with no Android device: calls do nothing and return defaults,
// except the static methods of the game's own Java classes that the device answers (StaticReply) and the voice
// plug-in's class, answered by its stand-in (OggSpeex.cs).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Android bridge types whose only state is the class name an AndroidJavaObject keeps for
    /// CallStatic. Every other call returns zero, null, false or an empty value, so code that reads
    /// a device reply must cope with those defaults.
    /// </summary>
    public struct jvalue
    {
        public bool z;
        public byte b;
        public char c;
        public short s;
        public int i;
        public long j;
        public float f;
        public double d;
        public IntPtr l;
    }

    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message)
        {
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        string m_ClassName;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
        }

        internal AndroidJavaObject()
        {
        }

        public string ClassName
        {
            get { return m_ClassName; }
        }

        public void Call(string methodName, params object[] args) { }
        /// <summary>
        /// Returns the type's default, unlike Unity, which calls the Java method and converts its
        /// result.
        /// </summary>
        public ReturnType Call<ReturnType>(string methodName, params object[] args) { return default(ReturnType); }
        public void CallStatic(string methodName, params object[] args) { }
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            // The reply is cast only when it already has the requested type; otherwise the default
            // is returned. For example, asking GetIsExistsAPK for an int gives 0 rather than a
            // converted value.
            object reply = m_ClassName == OggSpeexController.ClassName ? OggSpeexController.CallStatic(methodName, args) : StaticReply(m_ClassName + "." + methodName);
            return reply is ReturnType ? (ReturnType)reply : default(ReturnType);
        }

        /// <summary>
        /// What a device answers to a static method of the game's Java classes: the diff-update
        /// installer's GetIsExistsAPK is "flag|path|md5", flag 0 when no downloaded package is kept.
        /// </summary>
        private static object StaticReply(string method)
        {
            switch (method)
            {
                case "com.belravel.diffupdate.U3DInstaller.GetIsExistsAPK":
                    return "0||";
            }
            return null;
        }
        public FieldType Get<FieldType>(string fieldName) { return default(FieldType); }
        public void Set<FieldType>(string fieldName, FieldType val) { }
        public FieldType GetStatic<FieldType>(string fieldName) { return default(FieldType); }
        public void SetStatic<FieldType>(string fieldName, FieldType val) { }
        /// <summary>
        /// Always IntPtr.Zero, unlike Unity, which returns the live JNI reference, so passing it on
        /// to AndroidJNI has no effect.
        /// </summary>
        public IntPtr GetRawObject() { return IntPtr.Zero; }
        public IntPtr GetRawClass() { return IntPtr.Zero; }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    public class AndroidJavaProxy
    {
        public readonly AndroidJavaClass javaInterface;

        public AndroidJavaProxy(string javaInterface)
        {
            this.javaInterface = new AndroidJavaClass(javaInterface);
        }

        public AndroidJavaProxy(AndroidJavaClass javaInterface)
        {
            this.javaInterface = javaInterface;
        }

        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            return null;
        }
    }

    public sealed class AndroidJNIHelper
    {
        public static bool debug { get; set; }

        public static IntPtr GetMethodID(IntPtr javaClass, string methodName) { return IntPtr.Zero; }
        public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature) { return IntPtr.Zero; }
        public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature, bool isStatic) { return IntPtr.Zero; }
        public static IntPtr GetFieldID(IntPtr javaClass, string fieldName) { return IntPtr.Zero; }
        public static jvalue[] CreateJNIArgArray(object[] args) { return new jvalue[args == null ? 0 : args.Length]; }
        public static void DeleteJNIArgArray(object[] args, jvalue[] jniArgs) { }
        public static IntPtr ConvertToJNIArray(Array array) { return IntPtr.Zero; }
        public static string GetSignature(object obj) { return ""; }
        public static string GetSignature(object[] args) { return ""; }
    }

    public sealed class AndroidJNI
    {
        public static int AttachCurrentThread() { return 0; }
        public static int DetachCurrentThread() { return 0; }
        public static int GetVersion() { return 0; }
        public static IntPtr FindClass(string name) { return IntPtr.Zero; }
        public static IntPtr NewStringUTF(string bytes) { return IntPtr.Zero; }
        public static string GetStringUTFChars(IntPtr str) { return null; }
        public static IntPtr NewGlobalRef(IntPtr obj) { return IntPtr.Zero; }
        public static void DeleteGlobalRef(IntPtr obj) { }
        public static void DeleteLocalRef(IntPtr obj) { }
        public static IntPtr ExceptionOccurred() { return IntPtr.Zero; }
        public static void ExceptionClear() { }
        public static IntPtr GetMethodID(IntPtr clazz, string name, string sig) { return IntPtr.Zero; }
        public static IntPtr GetStaticMethodID(IntPtr clazz, string name, string sig) { return IntPtr.Zero; }
        public static IntPtr GetFieldID(IntPtr clazz, string name, string sig) { return IntPtr.Zero; }
        public static IntPtr GetStaticFieldID(IntPtr clazz, string name, string sig) { return IntPtr.Zero; }
        public static IntPtr NewObject(IntPtr clazz, IntPtr methodID, jvalue[] args) { return IntPtr.Zero; }
        public static void CallVoidMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { }
        public static void CallStaticVoidMethod(IntPtr clazz, IntPtr methodID, jvalue[] args) { }
        public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { return IntPtr.Zero; }
        public static IntPtr CallStaticObjectMethod(IntPtr clazz, IntPtr methodID, jvalue[] args) { return IntPtr.Zero; }
        public static string CallStringMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { return null; }
        public static string CallStaticStringMethod(IntPtr clazz, IntPtr methodID, jvalue[] args) { return null; }
        public static int CallIntMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { return 0; }
        public static int CallStaticIntMethod(IntPtr clazz, IntPtr methodID, jvalue[] args) { return 0; }
        public static bool CallBooleanMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { return false; }
        public static bool CallStaticBooleanMethod(IntPtr clazz, IntPtr methodID, jvalue[] args) { return false; }
        public static long CallLongMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { return 0L; }
        public static long CallStaticLongMethod(IntPtr clazz, IntPtr methodID, jvalue[] args) { return 0L; }
        public static byte[] FromByteArray(IntPtr array) { return new byte[0]; }
        public static IntPtr ToByteArray(byte[] array) { return IntPtr.Zero; }
        public static int GetArrayLength(IntPtr array) { return 0; }
    }

    public sealed class AndroidInput
    {
        public static int touchCountSecondary { get { return 0; } }
        public static bool secondaryTouchEnabled { get { return false; } }
    }

    public sealed class Handheld
    {
        public static bool use32BitDisplayBuffer { get; set; } = true;

        public static void Vibrate() { }
        public static void StartActivityIndicator() { }
        public static void StopActivityIndicator() { }
        public static bool PlayFullScreenMovie(string path) { return false; }
        public static bool PlayFullScreenMovie(string path, Color bgColor) { return false; }
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) { return false; }
    }

    public enum FullScreenMovieControlMode
    {
        Full = 0,
        Minimal = 1,
        CancelOnInput = 2,
        Hidden = 3
    }

    public sealed class TouchScreenKeyboard
    {
        public static bool isSupported { get { return false; } }
        public static bool hideInput { get; set; }
        public static bool visible { get { return false; } }
        public static Rect area { get { return new Rect(); } }

        public string text { get; set; } = "";
        public bool active { get; set; }
        /// <summary>
        /// Always true and the text never changes, unlike Unity, where done turns true only when
        /// the user closes the keyboard. Code that polls it finishes at once with the opening text.
        /// </summary>
        public bool done { get { return true; } }
        public bool wasCanceled { get { return false; } }

        public static TouchScreenKeyboard Open(string text)
        {
            TouchScreenKeyboard k = new TouchScreenKeyboard();
            k.text = text ?? "";
            return k;
        }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType)
        {
            return Open(text);
        }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure)
        {
            return Open(text);
        }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
        {
            return Open(text);
        }
    }

    public enum TouchScreenKeyboardType
    {
        Default = 0,
        ASCIICapable = 1,
        NumbersAndPunctuation = 2,
        URL = 3,
        NumberPad = 4,
        PhonePad = 5,
        NamePhonePad = 6,
        EmailAddress = 7
    }
}

namespace UnityEngine.UI
{
    // The engine's own UI library is imported by two files but none of its types is used.
    public static class LayoutUtility
    {
    }
}
