using System;
using System.Collections.Generic;
using System.Text;

namespace Net
{
    /// <summary>
    /// Growable byte buffer for the wire format. Put appends at the end; Get_ reads from mRP and
    /// moves it on. Numbers use BitConverter in both directions (machine order, as
    /// PacketBase.ToBin writes the header), strings are UTF-8 in fixed-width, zero-padded slots.
    /// </summary>
    public class ByteArray
    {
        private List<byte> m_Data;

        /// <summary>
        /// Read position: the index of the next byte Get_ returns.
        /// </summary>
        public int mRP;

        public ByteArray()
        {
            m_Data = new List<byte>();
            mRP = 0;
        }

        public ByteArray(byte[] data)
        {
            m_Data = new List<byte>(data);
            mRP = 0;
        }

        /// <summary>
        /// Number of bytes held, read or not.
        /// </summary>
        public int Length
        {
            get { return m_Data.Count; }
        }

        public byte[] GetData()
        {
            return m_Data.ToArray();
        }

        #region Put
        public void Put(byte value)
        {
            m_Data.Add(value);
        }

        public void Put(bool value)
        {
            m_Data.Add((byte)(value ? 1 : 0));
        }

        public void Put(ushort value)
        {
            m_Data.AddRange(BitConverter.GetBytes(value));
        }

        public void Put(short value)
        {
            m_Data.AddRange(BitConverter.GetBytes(value));
        }

        public void Put(uint value)
        {
            m_Data.AddRange(BitConverter.GetBytes(value));
        }

        public void Put(int value)
        {
            m_Data.AddRange(BitConverter.GetBytes(value));
        }

        public void Put(ulong value)
        {
            m_Data.AddRange(BitConverter.GetBytes(value));
        }

        public void Put(long value)
        {
            m_Data.AddRange(BitConverter.GetBytes(value));
        }

        public void Put(float value)
        {
            m_Data.AddRange(BitConverter.GetBytes(value));
        }

        public void Put(double value)
        {
            m_Data.AddRange(BitConverter.GetBytes(value));
        }

        public void Put(byte[] value)
        {
            m_Data.AddRange(value);
        }

        /// <summary>
        /// Writes exactly len bytes: the start of value, then zeros.
        /// </summary>
        public void Put(byte[] value, int len)
        {
            int count = value == null ? 0 : Math.Min(value.Length, len);
            for (int i = 0; i < count; i++)
            {
                m_Data.Add(value[i]);
            }
            appendMargin(len - count);
        }

        /// <summary>
        /// Writes the string as UTF-8 in a slot of exactly len bytes, cut or zero-padded.
        /// </summary>
        public void Put(string value, int len)
        {
            Put(TextEncode.Convert.UTFString2ServerBin(value, len), len);
        }

        /// <summary>
        /// Appends n zero bytes.
        /// </summary>
        public void appendMargin(int n)
        {
            for (int i = 0; i < n; i++)
            {
                m_Data.Add(0);
            }
        }
        #endregion

        #region Get
        private byte[] Take(int n)
        {
            if (mRP + n > m_Data.Count)
            {
                throw new IndexOutOfRangeException("ByteArray: read of " + n + " bytes at " + mRP + " past " + m_Data.Count);
            }
            byte[] result = m_Data.GetRange(mRP, n).ToArray();
            mRP += n;
            return result;
        }

        public void Get_(out byte value)
        {
            value = Take(1)[0];
        }

        public void Get_(out bool value)
        {
            value = Take(1)[0] != 0;
        }

        public void Get_(out ushort value)
        {
            value = BitConverter.ToUInt16(Take(2), 0);
        }

        public void Get_(out short value)
        {
            value = BitConverter.ToInt16(Take(2), 0);
        }

        public void Get_(out uint value)
        {
            value = BitConverter.ToUInt32(Take(4), 0);
        }

        public void Get_(out int value)
        {
            value = BitConverter.ToInt32(Take(4), 0);
        }

        public void Get_(out ulong value)
        {
            value = BitConverter.ToUInt64(Take(8), 0);
        }

        public void Get_(out long value)
        {
            value = BitConverter.ToInt64(Take(8), 0);
        }

        public void Get_(out float value)
        {
            value = BitConverter.ToSingle(Take(4), 0);
        }

        public void Get_(out double value)
        {
            value = BitConverter.ToDouble(Take(8), 0);
        }

        /// <summary>
        /// Reads a fixed slot of len bytes as UTF-8, up to the first zero, with the surrounding
        /// whitespace removed.
        /// </summary>
        public string GetStringData(int len)
        {
            byte[] slot = Take(len);
            int end = Array.IndexOf(slot, (byte)0);
            if (end < 0)
            {
                end = slot.Length;
            }
            return Encoding.UTF8.GetString(slot, 0, end).Trim();
        }

        public byte[] GetByteArray_(int len)
        {
            return Take(len);
        }

        /// <summary>
        /// Reads count integers of type T into array, making the array when it is missing or too
        /// short.
        /// </summary>
        public void GetIntergerArray_<T>(ref T[] array, int count)
        {
            if (array == null || array.Length < count)
            {
                array = new T[count];
            }
            for (int i = 0; i < count; i++)
            {
                array[i] = (T)GetInteger(typeof(T));
            }
        }

        private object GetInteger(Type type)
        {
            if (type == typeof(byte)) { byte v; Get_(out v); return v; }
            if (type == typeof(ushort)) { ushort v; Get_(out v); return v; }
            if (type == typeof(short)) { short v; Get_(out v); return v; }
            if (type == typeof(uint)) { uint v; Get_(out v); return v; }
            if (type == typeof(int)) { int v; Get_(out v); return v; }
            if (type == typeof(ulong)) { ulong v; Get_(out v); return v; }
            if (type == typeof(long)) { long v; Get_(out v); return v; }
            throw new ArgumentException("ByteArray: not an integer type: " + type);
        }

        /// <summary>
        /// Skips n bytes.
        /// </summary>
        public void Move(byte n)
        {
            Take(n);
        }
        #endregion
    }
}
