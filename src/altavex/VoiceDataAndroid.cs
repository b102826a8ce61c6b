/*
 * Static bridge to a Java voice controller class on Android. Each wrapper calls the static Java
 * method of the same name through CallStaticJavaMethod and returns its result. On any other
 * platform no Java class is created, a message is logged and callers get the type's default:
 * false, null or 0.
 */
using UnityEngine;

namespace altavex
{
    public class VoiceDataAndroid
    {
        private const string javaClassName = "com.belravel.oggspeex.OggSpeexController";
        /// <summary>
        /// Only Android creates the AndroidJavaClass; elsewhere androidJC stays null and the
        /// default is returned. A new class handle is created on every call, and a false result off
        /// Android looks the same as a false from Java.
        /// </summary>
        public static T CallStaticJavaMethod<T>(string methodName, params object[] args)
        {
            AndroidJavaClass androidJC = null;
            if (Application.platform == RuntimePlatform.Android)
            {
                androidJC = new AndroidJavaClass(javaClassName);
            }
            if (androidJC == null)
            {
                Debug.Log("No java class: " + javaClassName);
                return default(T);
            }

            return androidJC.CallStatic<T>(methodName, args);
        }

        public static bool SetRevMsgU3DObjectName(string objName)
        {
            return CallStaticJavaMethod<bool>("SetRevMsgU3DObjectName", new object[] { objName });
        }

        public static bool StartRecord()
        {
            return CallStaticJavaMethod<bool>("StartRecord");
        }

        public static bool StopRecord()
        {
            return CallStaticJavaMethod<bool>("StopRecord");
        }

        public static bool StartPlay(string voiceFileName)
        {
            return CallStaticJavaMethod<bool>("StartPlay", new object[] { voiceFileName });
        }

        public static bool StopPlay()
        {
            return CallStaticJavaMethod<bool>("StopPlay");
        }

        public static string NameOfTheRecordedVoice()
        {
            return CallStaticJavaMethod<string>("NameOfTheRecordedVoice");
        }

        public static double RecordedTimeInterval()
        {
            return CallStaticJavaMethod<double>("RecordedTimeInterval");
        }

        public static bool IsRecordingFinished()
        {
            return CallStaticJavaMethod<bool>("IsRecordingFinished");
        }
    }
}
