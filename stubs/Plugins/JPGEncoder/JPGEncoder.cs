// Stand-in for the JPGEncoder script: encodes a texture as a baseline JPEG (YCbCr, 8x8 DCT, the standard
// quantisation and Huffman tables of the JPEG specification, quality 1-100).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class JPGEncoder
{
    static readonly int[] ZigZag =
    {
        0, 1, 5, 6, 14, 15, 27, 28, 2, 4, 7, 13, 16, 26, 29, 42, 3, 8, 12, 17, 25, 30, 41, 43, 9, 11, 18, 24, 31, 40, 44, 53,
        10, 19, 23, 32, 39, 45, 52, 54, 20, 22, 33, 38, 46, 51, 55, 60, 21, 34, 37, 47, 50, 56, 59, 61, 35, 36, 48, 49, 57, 58, 62, 63,
    };

    static readonly int[] LumQuant =
    {
        16, 11, 10, 16, 24, 40, 51, 61, 12, 12, 14, 19, 26, 58, 60, 55, 14, 13, 16, 24, 40, 57, 69, 56, 14, 17, 22, 29, 51, 87, 80, 62,
        18, 22, 37, 56, 68, 109, 103, 77, 24, 35, 55, 64, 81, 104, 113, 92, 49, 64, 78, 87, 103, 121, 120, 101, 72, 92, 95, 98, 112, 100, 103, 99,
    };

    static readonly int[] ChromQuant =
    {
        17, 18, 24, 47, 99, 99, 99, 99, 18, 21, 26, 66, 99, 99, 99, 99, 24, 26, 56, 99, 99, 99, 99, 99, 47, 66, 99, 99, 99, 99, 99, 99,
        99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99,
    };

    static readonly byte[] DcLumBits = { 0, 1, 5, 1, 1, 1, 1, 1, 1, 0, 0, 0, 0, 0, 0, 0 };
    static readonly byte[] DcLumVals = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 };
    static readonly byte[] DcChromBits = { 0, 3, 1, 1, 1, 1, 1, 1, 1, 1, 1, 0, 0, 0, 0, 0 };
    static readonly byte[] DcChromVals = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 };
    static readonly byte[] AcLumBits = { 0, 2, 1, 3, 3, 2, 4, 3, 5, 5, 4, 4, 0, 0, 1, 0x7d };
    static readonly byte[] AcLumVals =
    {
        0x01, 0x02, 0x03, 0x00, 0x04, 0x11, 0x05, 0x12, 0x21, 0x31, 0x41, 0x06, 0x13, 0x51, 0x61, 0x07, 0x22, 0x71, 0x14, 0x32, 0x81, 0x91, 0xa1, 0x08,
        0x23, 0x42, 0xb1, 0xc1, 0x15, 0x52, 0xd1, 0xf0, 0x24, 0x33, 0x62, 0x72, 0x82, 0x09, 0x0a, 0x16, 0x17, 0x18, 0x19, 0x1a, 0x25, 0x26, 0x27, 0x28,
        0x29, 0x2a, 0x34, 0x35, 0x36, 0x37, 0x38, 0x39, 0x3a, 0x43, 0x44, 0x45, 0x46, 0x47, 0x48, 0x49, 0x4a, 0x53, 0x54, 0x55, 0x56, 0x57, 0x58, 0x59,
        0x5a, 0x63, 0x64, 0x65, 0x66, 0x67, 0x68, 0x69, 0x6a, 0x73, 0x74, 0x75, 0x76, 0x77, 0x78, 0x79, 0x7a, 0x83, 0x84, 0x85, 0x86, 0x87, 0x88, 0x89,
        0x8a, 0x92, 0x93, 0x94, 0x95, 0x96, 0x97, 0x98, 0x99, 0x9a, 0xa2, 0xa3, 0xa4, 0xa5, 0xa6, 0xa7, 0xa8, 0xa9, 0xaa, 0xb2, 0xb3, 0xb4, 0xb5, 0xb6,
        0xb7, 0xb8, 0xb9, 0xba, 0xc2, 0xc3, 0xc4, 0xc5, 0xc6, 0xc7, 0xc8, 0xc9, 0xca, 0xd2, 0xd3, 0xd4, 0xd5, 0xd6, 0xd7, 0xd8, 0xd9, 0xda, 0xe1, 0xe2,
        0xe3, 0xe4, 0xe5, 0xe6, 0xe7, 0xe8, 0xe9, 0xea, 0xf1, 0xf2, 0xf3, 0xf4, 0xf5, 0xf6, 0xf7, 0xf8, 0xf9, 0xfa,
    };
    static readonly byte[] AcChromBits = { 0, 2, 1, 2, 4, 4, 3, 4, 7, 5, 4, 4, 0, 1, 2, 0x77 };
    static readonly byte[] AcChromVals =
    {
        0x00, 0x01, 0x02, 0x03, 0x11, 0x04, 0x05, 0x21, 0x31, 0x06, 0x12, 0x41, 0x51, 0x07, 0x61, 0x71, 0x13, 0x22, 0x32, 0x81, 0x08, 0x14, 0x42, 0x91,
        0xa1, 0xb1, 0xc1, 0x09, 0x23, 0x33, 0x52, 0xf0, 0x15, 0x62, 0x72, 0xd1, 0x0a, 0x16, 0x24, 0x34, 0xe1, 0x25, 0xf1, 0x17, 0x18, 0x19, 0x1a, 0x26,
        0x27, 0x28, 0x29, 0x2a, 0x35, 0x36, 0x37, 0x38, 0x39, 0x3a, 0x43, 0x44, 0x45, 0x46, 0x47, 0x48, 0x49, 0x4a, 0x53, 0x54, 0x55, 0x56, 0x57, 0x58,
        0x59, 0x5a, 0x63, 0x64, 0x65, 0x66, 0x67, 0x68, 0x69, 0x6a, 0x73, 0x74, 0x75, 0x76, 0x77, 0x78, 0x79, 0x7a, 0x82, 0x83, 0x84, 0x85, 0x86, 0x87,
        0x88, 0x89, 0x8a, 0x92, 0x93, 0x94, 0x95, 0x96, 0x97, 0x98, 0x99, 0x9a, 0xa2, 0xa3, 0xa4, 0xa5, 0xa6, 0xa7, 0xa8, 0xa9, 0xaa, 0xb2, 0xb3, 0xb4,
        0xb5, 0xb6, 0xb7, 0xb8, 0xb9, 0xba, 0xc2, 0xc3, 0xc4, 0xc5, 0xc6, 0xc7, 0xc8, 0xc9, 0xca, 0xd2, 0xd3, 0xd4, 0xd5, 0xd6, 0xd7, 0xd8, 0xd9, 0xda,
        0xe2, 0xe3, 0xe4, 0xe5, 0xe6, 0xe7, 0xe8, 0xe9, 0xea, 0xf2, 0xf3, 0xf4, 0xf5, 0xf6, 0xf7, 0xf8, 0xf9, 0xfa,
    };

    public bool isDone = false;

    Color[] m_Pixels;
    int m_Width;
    int m_Height;
    int[] m_YTable = new int[64];
    int[] m_CTable = new int[64];
    MemoryStream m_Out = new MemoryStream();
    int m_BitBuffer;
    int m_BitCount;

    public JPGEncoder(Texture2D texture, float quality)
    {
        m_Pixels = texture.GetPixels();
        m_Width = texture.width;
        m_Height = texture.height;
        int q = Mathf.Clamp(Mathf.RoundToInt(quality), 1, 100);
        int scale = q < 50 ? 5000 / q : 200 - q * 2;
        for (int i = 0; i < 64; ++i)
        {
            m_YTable[i] = Mathf.Clamp((LumQuant[i] * scale + 50) / 100, 1, 255);
            m_CTable[i] = Mathf.Clamp((ChromQuant[i] * scale + 50) / 100, 1, 255);
        }
    }

    /// <summary>
    /// Encodes the picture; isDone is set when the bytes are ready.
    /// </summary>
    public void doEncoding()
    {
        m_Out.SetLength(0);
        WriteHeaders();
        Dictionary<int, int[]> dcY = BuildCodes(DcLumBits, DcLumVals);
        Dictionary<int, int[]> acY = BuildCodes(AcLumBits, AcLumVals);
        Dictionary<int, int[]> dcC = BuildCodes(DcChromBits, DcChromVals);
        Dictionary<int, int[]> acC = BuildCodes(AcChromBits, AcChromVals);
        float[] y = new float[64];
        float[] cb = new float[64];
        float[] cr = new float[64];
        int dcy = 0;
        int dccb = 0;
        int dccr = 0;
        for (int by = 0; by < m_Height; by += 8)
        {
            for (int bx = 0; bx < m_Width; bx += 8)
            {
                for (int i = 0; i < 64; ++i)
                {
                    int px = Math.Min(bx + (i & 7), m_Width - 1);
                    int py = Math.Min(by + (i >> 3), m_Height - 1);
                    // Texture rows start at the bottom; JPEG rows at the top.
                    Color c = m_Pixels[(m_Height - 1 - py) * m_Width + px];
                    float r = c.r * 255f;
                    float g = c.g * 255f;
                    float b = c.b * 255f;
                    y[i] = 0.299f * r + 0.587f * g + 0.114f * b - 128f;
                    cb[i] = -0.16874f * r - 0.33126f * g + 0.5f * b;
                    cr[i] = 0.5f * r - 0.41869f * g - 0.08131f * b;
                }
                dcy = EncodeBlock(y, m_YTable, dcy, dcY, acY);
                dccb = EncodeBlock(cb, m_CTable, dccb, dcC, acC);
                dccr = EncodeBlock(cr, m_CTable, dccr, dcC, acC);
            }
        }
        if (m_BitCount > 0)
        {
            WriteBits((1 << (8 - m_BitCount)) - 1, 8 - m_BitCount);
        }
        m_Out.WriteByte(0xFF);
        m_Out.WriteByte(0xD9);
        isDone = true;
    }

    public byte[] GetBytes()
    {
        return isDone ? m_Out.ToArray() : null;
    }

    void WriteWord(int value)
    {
        m_Out.WriteByte((byte)(value >> 8));
        m_Out.WriteByte((byte)value);
    }

    void WriteHeaders()
    {
        WriteWord(0xFFD8);
        WriteWord(0xFFE0);
        WriteWord(16);
        foreach (byte b in new byte[] { (byte)'J', (byte)'F', (byte)'I', (byte)'F', 0, 1, 1, 0, 0, 1, 0, 1, 0, 0 })
        {
            m_Out.WriteByte(b);
        }
        WriteWord(0xFFDB);
        WriteWord(132);
        WriteQuantTable(0, m_YTable);
        WriteQuantTable(1, m_CTable);
        WriteWord(0xFFC0);
        WriteWord(17);
        m_Out.WriteByte(8);
        WriteWord(m_Height);
        WriteWord(m_Width);
        m_Out.WriteByte(3);
        foreach (byte b in new byte[] { 1, 0x11, 0, 2, 0x11, 1, 3, 0x11, 1 })
        {
            m_Out.WriteByte(b);
        }
        WriteWord(0xFFC4);
        WriteWord(2 + 4 * 17 + DcLumVals.Length + AcLumVals.Length + DcChromVals.Length + AcChromVals.Length);
        WriteTable(0x00, DcLumBits, DcLumVals);
        WriteTable(0x10, AcLumBits, AcLumVals);
        WriteTable(0x01, DcChromBits, DcChromVals);
        WriteTable(0x11, AcChromBits, AcChromVals);
        WriteWord(0xFFDA);
        WriteWord(12);
        foreach (byte b in new byte[] { 3, 1, 0x00, 2, 0x11, 3, 0x11, 0, 63, 0 })
        {
            m_Out.WriteByte(b);
        }
    }

    void WriteQuantTable(int id, int[] table)
    {
        byte[] zz = new byte[64];
        for (int i = 0; i < 64; ++i)
        {
            zz[ZigZag[i]] = (byte)table[i];
        }
        m_Out.WriteByte((byte)id);
        m_Out.Write(zz, 0, 64);
    }

    void WriteTable(int id, byte[] bits, byte[] vals)
    {
        m_Out.WriteByte((byte)id);
        m_Out.Write(bits, 0, bits.Length);
        m_Out.Write(vals, 0, vals.Length);
    }

    /// <summary>
    /// Canonical Huffman codes: symbol -> {code, length}.
    /// </summary>
    static Dictionary<int, int[]> BuildCodes(byte[] bits, byte[] vals)
    {
        Dictionary<int, int[]> codes = new Dictionary<int, int[]>();
        int code = 0;
        int k = 0;
        for (int len = 1; len <= 16; ++len)
        {
            for (int i = 0; i < bits[len - 1]; ++i)
            {
                codes[vals[k++]] = new int[] { code, len };
                code++;
            }
            code <<= 1;
        }
        return codes;
    }

    void WriteBits(int value, int count)
    {
        for (int i = count - 1; i >= 0; --i)
        {
            m_BitBuffer = (m_BitBuffer << 1) | ((value >> i) & 1);
            if (++m_BitCount == 8)
            {
                m_Out.WriteByte((byte)m_BitBuffer);
                if (m_BitBuffer == 0xFF)
                {
                    m_Out.WriteByte(0);
                }
                m_BitBuffer = 0;
                m_BitCount = 0;
            }
        }
    }

    void WriteCode(Dictionary<int, int[]> table, int symbol)
    {
        int[] c = table[symbol];
        WriteBits(c[0], c[1]);
    }

    static int Category(int value)
    {
        int v = Math.Abs(value);
        int n = 0;
        while (v > 0)
        {
            n++;
            v >>= 1;
        }
        return n;
    }

    void WriteValue(int value, int size)
    {
        WriteBits(value < 0 ? value + (1 << size) - 1 : value, size);
    }

    int EncodeBlock(float[] block, int[] quant, int previousDc, Dictionary<int, int[]> dc, Dictionary<int, int[]> ac)
    {
        int[] coeffs = new int[64];
        for (int v = 0; v < 8; ++v)
        {
            for (int u = 0; u < 8; ++u)
            {
                double sum = 0;
                for (int y = 0; y < 8; ++y)
                {
                    for (int x = 0; x < 8; ++x)
                    {
                        sum += block[y * 8 + x] * Math.Cos((2 * x + 1) * u * Math.PI / 16) * Math.Cos((2 * y + 1) * v * Math.PI / 16);
                    }
                }
                double cu = u == 0 ? Math.Sqrt(0.5) : 1.0;
                double cv = v == 0 ? Math.Sqrt(0.5) : 1.0;
                int index = v * 8 + u;
                coeffs[index] = (int)Math.Round(0.25 * cu * cv * sum / quant[index]);
            }
        }
        int[] zz = new int[64];
        for (int i = 0; i < 64; ++i)
        {
            zz[ZigZag[i]] = coeffs[i];
        }
        int diff = zz[0] - previousDc;
        int size = Category(diff);
        WriteCode(dc, size);
        if (size > 0)
        {
            WriteValue(diff, size);
        }
        int run = 0;
        for (int i = 1; i < 64; ++i)
        {
            if (zz[i] == 0)
            {
                run++;
                continue;
            }
            while (run > 15)
            {
                WriteCode(ac, 0xF0);
                run -= 16;
            }
            size = Category(zz[i]);
            WriteCode(ac, (run << 4) | size);
            WriteValue(zz[i], size);
            run = 0;
        }
        if (run > 0)
        {
            WriteCode(ac, 0x00);
        }
        return zz[0];
    }
}
