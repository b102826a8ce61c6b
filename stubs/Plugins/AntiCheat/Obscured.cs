// Stand-in for the CodeStage anti-cheat toolkit's obscured value types: each keeps its value XOR-ed with a
// key in memory (so a memory scanner does not find the plain number) and converts implicitly to and from
// its plain type (ObscuredInt also explicitly to uint, ushort and byte). SetNewCryptoKey changes the key
// used by values created afterwards.
using System;

namespace CodeStage
{
    [Serializable]
    public struct ObscuredInt : IEquatable<ObscuredInt>, IComparable<ObscuredInt>
    {
        static int cryptoKey = 444444;

        int key;
        int hidden;
        bool inited;

        ObscuredInt(int value)
        {
            key = cryptoKey;
            hidden = Encrypt(value, key);
            inited = true;
        }

        public static void SetNewCryptoKey(int newKey)
        {
            cryptoKey = newKey;
        }

        public static int Encrypt(int value, int key)
        {
            return value ^ key;
        }

        static int Decrypt(int hidden, int key)
        {
            return hidden ^ key;
        }

        /// <summary>
        /// Reading only decrypts. The toolkit's obscured types also keep a plain decoy copy and
        /// report a mismatch to its cheating detector. This stub and the other types here keep no
        /// decoy and never report anything.
        /// </summary>
        int Value
        {
            get { return inited ? Decrypt(hidden, key) : default(int); }
        }

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt(value);
        }

        public static implicit operator int(ObscuredInt value)
        {
            return value.Value;
        }

        public static explicit operator uint(ObscuredInt value)
        {
            return (uint)value.Value;
        }

        public static explicit operator ushort(ObscuredInt value)
        {
            return (ushort)value.Value;
        }

        public static explicit operator byte(ObscuredInt value)
        {
            return (byte)value.Value;
        }

        public static ObscuredInt operator ++(ObscuredInt input)
        {
            return new ObscuredInt((int)(input.Value + 1));
        }

        public static ObscuredInt operator --(ObscuredInt input)
        {
            return new ObscuredInt((int)(input.Value - 1));
        }

        public bool Equals(ObscuredInt other)
        {
            return Value.Equals(other.Value);
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredInt && Equals((ObscuredInt)obj);
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public int CompareTo(ObscuredInt other)
        {
            return Value.CompareTo(other.Value);
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        public string ToString(string format)
        {
            return Value.ToString(format);
        }
    }

    [Serializable]
    public struct ObscuredUInt : IEquatable<ObscuredUInt>, IComparable<ObscuredUInt>
    {
        static uint cryptoKey = 240513;

        uint key;
        uint hidden;
        bool inited;

        ObscuredUInt(uint value)
        {
            key = cryptoKey;
            hidden = Encrypt(value, key);
            inited = true;
        }

        public static void SetNewCryptoKey(uint newKey)
        {
            cryptoKey = newKey;
        }

        public static uint Encrypt(uint value, uint key)
        {
            return value ^ key;
        }

        static uint Decrypt(uint hidden, uint key)
        {
            return hidden ^ key;
        }

        uint Value
        {
            get { return inited ? Decrypt(hidden, key) : default(uint); }
        }

        public static implicit operator ObscuredUInt(uint value)
        {
            return new ObscuredUInt(value);
        }

        public static implicit operator uint(ObscuredUInt value)
        {
            return value.Value;
        }

        public static ObscuredUInt operator ++(ObscuredUInt input)
        {
            return new ObscuredUInt((uint)(input.Value + 1));
        }

        public static ObscuredUInt operator --(ObscuredUInt input)
        {
            return new ObscuredUInt((uint)(input.Value - 1));
        }

        public bool Equals(ObscuredUInt other)
        {
            return Value.Equals(other.Value);
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredUInt && Equals((ObscuredUInt)obj);
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public int CompareTo(ObscuredUInt other)
        {
            return Value.CompareTo(other.Value);
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        public string ToString(string format)
        {
            return Value.ToString(format);
        }
    }

    [Serializable]
    public struct ObscuredLong : IEquatable<ObscuredLong>, IComparable<ObscuredLong>
    {
        static long cryptoKey = 444442;

        long key;
        long hidden;
        bool inited;

        ObscuredLong(long value)
        {
            key = cryptoKey;
            hidden = Encrypt(value, key);
            inited = true;
        }

        public static void SetNewCryptoKey(long newKey)
        {
            cryptoKey = newKey;
        }

        public static long Encrypt(long value, long key)
        {
            return value ^ key;
        }

        static long Decrypt(long hidden, long key)
        {
            return hidden ^ key;
        }

        long Value
        {
            get { return inited ? Decrypt(hidden, key) : default(long); }
        }

        public static implicit operator ObscuredLong(long value)
        {
            return new ObscuredLong(value);
        }

        public static implicit operator long(ObscuredLong value)
        {
            return value.Value;
        }

        public static ObscuredLong operator ++(ObscuredLong input)
        {
            return new ObscuredLong((long)(input.Value + 1));
        }

        public static ObscuredLong operator --(ObscuredLong input)
        {
            return new ObscuredLong((long)(input.Value - 1));
        }

        public bool Equals(ObscuredLong other)
        {
            return Value.Equals(other.Value);
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredLong && Equals((ObscuredLong)obj);
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public int CompareTo(ObscuredLong other)
        {
            return Value.CompareTo(other.Value);
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        public string ToString(string format)
        {
            return Value.ToString(format);
        }
    }

    [Serializable]
    public struct ObscuredULong : IEquatable<ObscuredULong>, IComparable<ObscuredULong>
    {
        static ulong cryptoKey = 444443;

        ulong key;
        ulong hidden;
        bool inited;

        ObscuredULong(ulong value)
        {
            key = cryptoKey;
            hidden = Encrypt(value, key);
            inited = true;
        }

        public static void SetNewCryptoKey(ulong newKey)
        {
            cryptoKey = newKey;
        }

        public static ulong Encrypt(ulong value, ulong key)
        {
            return value ^ key;
        }

        static ulong Decrypt(ulong hidden, ulong key)
        {
            return hidden ^ key;
        }

        ulong Value
        {
            get { return inited ? Decrypt(hidden, key) : default(ulong); }
        }

        public static implicit operator ObscuredULong(ulong value)
        {
            return new ObscuredULong(value);
        }

        public static implicit operator ulong(ObscuredULong value)
        {
            return value.Value;
        }

        public static ObscuredULong operator ++(ObscuredULong input)
        {
            return new ObscuredULong((ulong)(input.Value + 1));
        }

        public static ObscuredULong operator --(ObscuredULong input)
        {
            return new ObscuredULong((ulong)(input.Value - 1));
        }

        public bool Equals(ObscuredULong other)
        {
            return Value.Equals(other.Value);
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredULong && Equals((ObscuredULong)obj);
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public int CompareTo(ObscuredULong other)
        {
            return Value.CompareTo(other.Value);
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        public string ToString(string format)
        {
            return Value.ToString(format);
        }
    }

    [Serializable]
    public struct ObscuredByte : IEquatable<ObscuredByte>, IComparable<ObscuredByte>
    {
        static byte cryptoKey = 244;

        byte key;
        byte hidden;
        bool inited;

        ObscuredByte(byte value)
        {
            key = cryptoKey;
            hidden = Encrypt(value, key);
            inited = true;
        }

        public static void SetNewCryptoKey(byte newKey)
        {
            cryptoKey = newKey;
        }

        public static byte Encrypt(byte value, byte key)
        {
            return (byte)(value ^ key);
        }

        static byte Decrypt(byte hidden, byte key)
        {
            return (byte)(hidden ^ key);
        }

        byte Value
        {
            get { return inited ? Decrypt(hidden, key) : default(byte); }
        }

        public static implicit operator ObscuredByte(byte value)
        {
            return new ObscuredByte(value);
        }

        public static implicit operator byte(ObscuredByte value)
        {
            return value.Value;
        }

        public static ObscuredByte operator ++(ObscuredByte input)
        {
            return new ObscuredByte((byte)(input.Value + 1));
        }

        public static ObscuredByte operator --(ObscuredByte input)
        {
            return new ObscuredByte((byte)(input.Value - 1));
        }

        public bool Equals(ObscuredByte other)
        {
            return Value.Equals(other.Value);
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredByte && Equals((ObscuredByte)obj);
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public int CompareTo(ObscuredByte other)
        {
            return Value.CompareTo(other.Value);
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        public string ToString(string format)
        {
            return Value.ToString(format);
        }
    }

    [Serializable]
    public struct ObscuredFloat : IEquatable<ObscuredFloat>, IComparable<ObscuredFloat>
    {
        static int cryptoKey = 230887;

        int key;
        int hidden;
        bool inited;

        ObscuredFloat(float value)
        {
            key = cryptoKey;
            hidden = Encrypt(value, key);
            inited = true;
        }

        public static void SetNewCryptoKey(int newKey)
        {
            cryptoKey = newKey;
        }

        public static int Encrypt(float value, int key)
        {
            return BitConverter.SingleToInt32Bits(value) ^ key;
        }

        static float Decrypt(int hidden, int key)
        {
            return BitConverter.Int32BitsToSingle(hidden ^ key);
        }

        float Value
        {
            get { return inited ? Decrypt(hidden, key) : default(float); }
        }

        public static implicit operator ObscuredFloat(float value)
        {
            return new ObscuredFloat(value);
        }

        public static implicit operator float(ObscuredFloat value)
        {
            return value.Value;
        }

        public static ObscuredFloat operator ++(ObscuredFloat input)
        {
            return new ObscuredFloat((float)(input.Value + 1));
        }

        public static ObscuredFloat operator --(ObscuredFloat input)
        {
            return new ObscuredFloat((float)(input.Value - 1));
        }

        public bool Equals(ObscuredFloat other)
        {
            return Value.Equals(other.Value);
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredFloat && Equals((ObscuredFloat)obj);
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public int CompareTo(ObscuredFloat other)
        {
            return Value.CompareTo(other.Value);
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        public string ToString(string format)
        {
            return Value.ToString(format);
        }
    }

    [Serializable]
    public struct ObscuredBool : IEquatable<ObscuredBool>
    {
        static byte cryptoKey = 215;

        byte key;
        int hidden;
        bool inited;

        ObscuredBool(bool value)
        {
            key = cryptoKey;
            hidden = Encrypt(value, key);
            inited = true;
        }

        public static void SetNewCryptoKey(byte newKey)
        {
            cryptoKey = newKey;
        }

        public static int Encrypt(bool value, byte key)
        {
            return (value ? 213 : 181) ^ key;
        }

        bool Value
        {
            get { return inited && (hidden ^ key) == 213; }
        }

        public static implicit operator ObscuredBool(bool value)
        {
            return new ObscuredBool(value);
        }

        public static implicit operator bool(ObscuredBool value)
        {
            return value.Value;
        }

        public bool Equals(ObscuredBool other)
        {
            return Value == other.Value;
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredBool && Equals((ObscuredBool)obj);
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public override string ToString()
        {
            return Value.ToString();
        }
    }

    /// <summary>
    /// A string kept as characters XOR-ed with a key.
    /// </summary>
    [Serializable]
    public sealed class ObscuredString : IEquatable<ObscuredString>
    {
        static string cryptoKey = "4441";

        string key;
        char[] hidden;

        ObscuredString(string value)
        {
            key = cryptoKey;
            hidden = value != null ? Encrypt(value, key) : null;
        }

        public static void SetNewCryptoKey(string newKey)
        {
            cryptoKey = string.IsNullOrEmpty(newKey) ? cryptoKey : newKey;
        }

        static char[] Encrypt(string value, string key)
        {
            char[] result = new char[value.Length];
            for (int i = 0; i < value.Length; ++i)
            {
                result[i] = (char)(value[i] ^ key[i % key.Length]);
            }
            return result;
        }

        string Value
        {
            get
            {
                if (hidden == null)
                {
                    return null;
                }
                char[] result = new char[hidden.Length];
                for (int i = 0; i < hidden.Length; ++i)
                {
                    result[i] = (char)(hidden[i] ^ key[i % key.Length]);
                }
                return new string(result);
            }
        }

        public static implicit operator ObscuredString(string value)
        {
            return value == null ? null : new ObscuredString(value);
        }

        public static implicit operator string(ObscuredString value)
        {
            return ReferenceEquals(value, null) ? null : value.Value;
        }

        public static bool operator ==(ObscuredString a, ObscuredString b)
        {
            return (string)a == (string)b;
        }

        public static bool operator !=(ObscuredString a, ObscuredString b)
        {
            return !(a == b);
        }

        public bool Equals(ObscuredString other)
        {
            return (string)this == (string)other;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ObscuredString);
        }

        public override int GetHashCode()
        {
            string v = Value;
            return v != null ? v.GetHashCode() : 0;
        }

        public override string ToString()
        {
            return Value;
        }
    }
}
