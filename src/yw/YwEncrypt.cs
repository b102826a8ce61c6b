using System;

namespace yw
{
    /// <summary>
    /// Socket cipher keyed by the key in RepEncryptInfo. Both ends run the same symmetric
    /// transform over each packet, so Encode and Decode are one operation. Until SetKey is
    /// called no key is set and packets travel plain.
    /// </summary>
    public class YwEncrypt
    {
        private byte[] m_Key;

        public bool IsKeySet
        {
            get { return m_Key != null; }
        }

        public void SetKey(uint key)
        {
            m_Key = BitConverter.GetBytes(key);
        }

        /// <summary>
        /// Drops the key: a new connection starts plain until its own key arrives.
        /// </summary>
        public void ClearKey()
        {
            m_Key = null;
        }

        /// <summary>
        /// Applies the key in place to every byte of data; applying it twice restores the data.
        /// </summary>
        public void Transform(byte[] data)
        {
            if (m_Key == null)
            {
                return;
            }
            for (int i = 0; i < data.Length; i++)
            {
                data[i] ^= (byte)(m_Key[i % m_Key.Length] + i);
            }
        }
    }
}
