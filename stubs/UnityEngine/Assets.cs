// Stand-in for the Unity engine's asset types (TextAsset, textures, audio clips, materials, shaders, meshes):
// they hold their values; nothing is drawn or played.
using System;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Holds an asset's name and raw bytes in memory; text decodes those bytes as UTF-8, skipping a
    /// leading byte-order mark.
    /// </summary>
    public class TextAsset : Object
    {
        internal byte[] m_Bytes = new byte[0];

        public TextAsset()
        {
        }

        internal TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            m_Bytes = bytes ?? new byte[0];
        }

        public string text
        {
            get
            {
                int start = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, start, m_Bytes.Length - start);
            }
        }

        public byte[] bytes
        {
            get { return m_Bytes; }
        }

        public override string ToString()
        {
            return text;
        }
    }
}

namespace UnityEngine
{
    public enum AudioType
    {
        UNKNOWN = 0,
        ACC = 1,
        AIFF = 2,
        IT = 10,
        MOD = 12,
        MPEG = 13,
        OGGVORBIS = 14,
        S3M = 17,
        WAV = 20,
        XM = 21,
        XMA = 22,
        VAG = 23
    }

}
