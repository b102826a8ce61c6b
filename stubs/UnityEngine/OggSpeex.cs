// Stand-in for the device plug-in com.belravel.oggspeex.OggSpeexController (the Android Java class behind
// altavex.VoiceDataAndroid, reached through AndroidJavaClass.CallStatic with --platform Android) on a machine
// with no microphone or speaker. A recording lasts from StartRecord to StopRecord in game time and is written
// to the app's VoiceRecord folder as a voice file holding its length (no sound); StartPlay plays such a file
// for the length it holds. Each ends as the plug-in's does, with a message to the object named by
// SetRevMsgU3DObjectName (OnRecordFinished / OnPlayFinished, with the file's path) on a later frame.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    internal class OggSpeexController : MonoBehaviour
    {
        internal const string ClassName = "com.belravel.oggspeex.OggSpeexController";
        const string Header = "OggSpeex stand-in voice, ms ";

        static OggSpeexController s_Device;
        static string s_Receiver;
        static float s_RecordStart = -1f;
        static string s_Recorded;
        static double s_RecordedSeconds;
        static string s_Playing;
        static int s_Count;
        static List<KeyValuePair<float, string[]>> s_Messages = new List<KeyValuePair<float, string[]>>();

        internal static object CallStatic(string method, object[] args)
        {
            if (s_Device == null)
            {
                GameObject go = new GameObject(ClassName);
                DontDestroyOnLoad(go);
                s_Device = go.AddComponent<OggSpeexController>();
                s_Messages.Clear();
                s_RecordStart = -1f;
                s_Playing = null;
            }
            switch (method)
            {
                case "SetRevMsgU3DObjectName":
                    s_Receiver = (string)args[0];
                    return true;
                case "StartRecord":
                    if (s_RecordStart >= 0f)
                    {
                        return false;
                    }
                    s_RecordStart = Time.time;
                    Debug.Log("[voice] recording");
                    return true;
                case "StopRecord":
                    if (s_RecordStart < 0f)
                    {
                        return false;
                    }
                    int ms = (int)((Time.time - s_RecordStart) * 1000f);
                    s_RecordStart = -1f;
                    string dir = Application.persistentDataPath + "/VoiceRecord/";
                    Directory.CreateDirectory(dir);
                    s_Recorded = dir + System.DateTime.UtcNow.ToString("yyyyMMddHHmmss") + "_" + (++s_Count) + ".spx";
                    File.WriteAllBytes(s_Recorded, Encoding.ASCII.GetBytes(Header + ms));
                    s_RecordedSeconds = ms / 1000.0;
                    Debug.Log("[voice] recorded " + s_Recorded + " (" + s_RecordedSeconds + " s)");
                    Post(0f, "OnRecordFinished", s_Recorded);
                    return true;
                case "NameOfTheRecordedVoice":
                    return s_Recorded;
                case "RecordedTimeInterval":
                    return s_RecordedSeconds;
                case "IsRecordingFinished":
                    return s_RecordStart < 0f;
                case "StartPlay":
                    string file = (string)args[0];
                    string text = File.Exists(file) ? Encoding.ASCII.GetString(File.ReadAllBytes(file)) : string.Empty;
                    int length;
                    if (!text.StartsWith(Header) || !int.TryParse(text.Substring(Header.Length), out length))
                    {
                        Debug.Log("[voice] cannot play " + file);
                        return false;
                    }
                    s_Playing = file;
                    Debug.Log("[voice] playing " + file + " (" + length / 1000.0 + " s)");
                    Post(length / 1000f, "OnPlayFinished", file);
                    return true;
                case "StopPlay":
                    if (s_Playing == null)
                    {
                        return false;
                    }
                    s_Messages.RemoveAll(m => m.Value[0] == "OnPlayFinished");
                    Debug.Log("[voice] stopped " + s_Playing);
                    Post(0f, "OnPlayFinished", s_Playing);
                    return true;
            }
            return null;
        }

        static void Post(float delay, string message, string file)
        {
            s_Messages.Add(new KeyValuePair<float, string[]>(Time.time + delay, new[] { message, file }));
        }

        void Update()
        {
            foreach (KeyValuePair<float, string[]> due in s_Messages.FindAll(m => m.Key <= Time.time))
            {
                s_Messages.Remove(due);
                if (due.Value[0] == "OnPlayFinished")
                {
                    s_Playing = null;
                }
                GameObject receiver = s_Receiver == null ? null : GameObject.Find(s_Receiver);
                if (receiver != null)
                {
                    receiver.SendMessage(due.Value[0], due.Value[1], SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }
}
