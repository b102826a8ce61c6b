// Stand-in for the Unity engine's SystemInfo: facts about this machine (no graphics card, one screen-less
// desktop); the device id is made once and kept under the persistent data folder.
using System;
using System.IO;

namespace UnityEngine
{
    public enum DeviceType
    {
        Unknown = 0,
        Handheld = 1,
        Console = 2,
        Desktop = 3
    }

    public sealed class SystemInfo
    {
        static string s_DeviceId;

        // A random id made on first use and kept in <persistent>/device_id.txt, as a device keeps its id.
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (s_DeviceId != null)
                {
                    return s_DeviceId;
                }
                // Here the id is random and stored in a file under persistentDataPath, so a
                // different or emptied data folder gives a new id. On desktop, Unity derives the
                // id from the machine itself.
                string dir = Application.persistentDataPath;
                string file = string.IsNullOrEmpty(dir) ? null : Path.Combine(dir, "device_id.txt");
                if (file != null && File.Exists(file))
                {
                    s_DeviceId = File.ReadAllText(file).Trim();
                }
                if (string.IsNullOrEmpty(s_DeviceId))
                {
                    s_DeviceId = Guid.NewGuid().ToString("N");
                    if (file != null)
                    {
                        File.WriteAllText(file, s_DeviceId);
                    }
                }
                return s_DeviceId;
            }
        }

        internal static void Reset()
        {
            s_DeviceId = null;
        }

        public static string deviceName { get { return Environment.MachineName; } }
        public static string deviceModel { get { return "PC"; } }
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static string processorType { get { return "x86_64"; } }
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
        public static int graphicsMemorySize { get { return 0; } }
        public static string graphicsDeviceName { get { return "Null Device"; } }
        public static string graphicsDeviceVendor { get { return ""; } }
        public static int graphicsDeviceID { get { return 0; } }
        public static int graphicsDeviceVendorID { get { return 0; } }
        public static string graphicsDeviceVersion { get { return "NULL 1.0"; } }
        public static int graphicsShaderLevel { get { return 0; } }
        public static bool supportsShadows { get { return false; } }
        public static bool supportsRenderTextures { get { return true; } }
        public static bool supportsImageEffects { get { return false; } }
        public static bool supportsAccelerometer { get { return false; } }
        public static bool supportsGyroscope { get { return false; } }
        public static bool supportsVibration { get { return false; } }
        public static bool supportsLocationService { get { return false; } }
        public static int maxTextureSize { get { return 4096; } }

        public static bool SupportsRenderTextureFormat(RenderTextureFormat format)
        {
            // Every format is reported as supported here, while Unity reports what the graphics
            // device really handles.
            return true;
        }
    }
}
