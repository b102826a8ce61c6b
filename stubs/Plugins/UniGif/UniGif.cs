// Stand-in for the UniGif decoder: reads a GIF file (header, colour tables, graphic control extensions,
// LZW-compressed images, interlacing, frame disposal) and returns its frames as textures.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Decodes a GIF byte array into a list of Unity textures, one per decoded image block, painting
/// each image onto a shared canvas the size of the logical screen. GetTextureList walks the blocks
/// in order. A graphic control extension sets the delay, transparent index and disposal for the
/// next image. An image descriptor takes its local colour table or the global one, unpacks its
/// indices through Lzw, and orders its rows through RowOrder when interlaced. It then paints the
/// non-transparent pixels onto the canvas. After the texture is made, disposal 2 clears the image's
/// area, disposal 3 restores the canvas copied before drawing, and the control values reset. Images
/// past maxFrames still count in frameCount but are skipped without decoding.
/// </summary>
public static class UniGif
{
    public class GifTexture
    {
        public Texture2D texture2d;
        public float delaySec;

        public GifTexture(Texture2D texture2d, float delaySec)
        {
            this.texture2d = texture2d;
            this.delaySec = delaySec;
        }
    }

    /// <summary>
    /// Decodes up to maxFrames frames (all when maxFrames is 0 or less). width and height are the
    /// picture size and frameCount the number of frames in the file. Returns an empty list for data
    /// that is not a GIF.
    /// </summary>
    public static List<GifTexture> GetTextureList(byte[] bytes, int maxFrames, out int width, out int height, out int frameCount,
        FilterMode filterMode, TextureWrapMode wrapMode, bool debugLog)
    {
        List<GifTexture> frames = new List<GifTexture>();
        width = 0;
        height = 0;
        frameCount = 0;
        if (bytes == null || bytes.Length < 13 || bytes[0] != 'G' || bytes[1] != 'I' || bytes[2] != 'F')
        {
            if (debugLog)
            {
                Debug.LogWarning("UniGif: not a GIF");
            }
            return frames;
        }
        int pos = 6;
        width = bytes[pos] | (bytes[pos + 1] << 8);
        height = bytes[pos + 2] | (bytes[pos + 3] << 8);
        int flags = bytes[pos + 4];
        int background = bytes[pos + 5];
        pos += 7;
        Color32[] globalTable = null;
        if ((flags & 0x80) != 0)
        {
            globalTable = ReadColorTable(bytes, ref pos, 2 << (flags & 7));
        }
        Color32[] canvas = new Color32[width * height];
        Color32[] previous = null;
        int delay = 0;
        int transparent = -1;
        int disposal = 0;
        while (pos < bytes.Length)
        {
            int block = bytes[pos++];
            if (block == 0x3B)
            {
                break;
            }
            if (block == 0x21)
            {
                int label = bytes[pos++];
                if (label == 0xF9 && bytes[pos] >= 4)
                {
                    int gce = bytes[pos + 1];
                    disposal = (gce >> 2) & 7;
                    delay = bytes[pos + 2] | (bytes[pos + 3] << 8);
                    transparent = (gce & 1) != 0 ? bytes[pos + 4] : -1;
                }
                SkipSubBlocks(bytes, ref pos);
                continue;
            }
            if (block != 0x2C)
            {
                break;
            }
            int left = bytes[pos] | (bytes[pos + 1] << 8);
            int top = bytes[pos + 2] | (bytes[pos + 3] << 8);
            int w = bytes[pos + 4] | (bytes[pos + 5] << 8);
            int h = bytes[pos + 6] | (bytes[pos + 7] << 8);
            int imageFlags = bytes[pos + 8];
            pos += 9;
            Color32[] table = globalTable;
            if ((imageFlags & 0x80) != 0)
            {
                table = ReadColorTable(bytes, ref pos, 2 << (imageFlags & 7));
            }
            frameCount++;
            if (maxFrames > 0 && frames.Count >= maxFrames)
            {
                pos++;
                SkipSubBlocks(bytes, ref pos);
                continue;
            }
            int minCodeSize = bytes[pos++];
            byte[] data = ReadSubBlocks(bytes, ref pos);
            byte[] indices = Lzw(data, minCodeSize, w * h);
            if (disposal == 3)
            {
                previous = (Color32[])canvas.Clone();
            }
            bool interlaced = (imageFlags & 0x40) != 0;
            int[] rows = RowOrder(h, interlaced);
            for (int i = 0; i < h; ++i)
            {
                int y = top + rows[i];
                if (y >= height)
                {
                    continue;
                }
                for (int x = 0; x < w; ++x)
                {
                    int index = indices[i * w + x];
                    if (index == transparent || table == null || index >= table.Length || left + x >= width)
                    {
                        continue;
                    }
                    canvas[y * width + left + x] = table[index];
                }
            }
            Texture2D tex = new Texture2D(width, height, TextureFormat.ARGB32, false);
            tex.filterMode = filterMode;
            tex.wrapMode = wrapMode;
            Color[] pixels = new Color[width * height];
            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; ++x)
                {
                    // Textures count rows from the bottom, GIF rows from the top.
                    pixels[(height - 1 - y) * width + x] = canvas[y * width + x];
                }
            }
            tex.SetPixels(pixels);
            tex.Apply();
            frames.Add(new GifTexture(tex, delay / 100f));
            if (disposal == 2)
            {
                Color32 clear = new Color32(0, 0, 0, 0);
                if (transparent < 0 && globalTable != null && background < globalTable.Length)
                {
                    clear = globalTable[background];
                }
                for (int y = top; y < Math.Min(height, top + h); ++y)
                {
                    for (int x = left; x < Math.Min(width, left + w); ++x)
                    {
                        canvas[y * width + x] = clear;
                    }
                }
            }
            else if (disposal == 3 && previous != null)
            {
                canvas = previous;
            }
            delay = 0;
            transparent = -1;
            disposal = 0;
        }
        return frames;
    }

    static Color32[] ReadColorTable(byte[] bytes, ref int pos, int count)
    {
        Color32[] table = new Color32[count];
        for (int i = 0; i < count; ++i)
        {
            table[i] = new Color32(bytes[pos], bytes[pos + 1], bytes[pos + 2], 255);
            pos += 3;
        }
        return table;
    }

    static void SkipSubBlocks(byte[] bytes, ref int pos)
    {
        while (pos < bytes.Length)
        {
            int size = bytes[pos++];
            if (size == 0)
            {
                break;
            }
            pos += size;
        }
    }

    static byte[] ReadSubBlocks(byte[] bytes, ref int pos)
    {
        List<byte> data = new List<byte>();
        while (pos < bytes.Length)
        {
            int size = bytes[pos++];
            if (size == 0)
            {
                break;
            }
            for (int i = 0; i < size && pos < bytes.Length; ++i)
            {
                data.Add(bytes[pos++]);
            }
        }
        return data.ToArray();
    }

    static int[] RowOrder(int h, bool interlaced)
    {
        int[] rows = new int[h];
        if (!interlaced)
        {
            for (int i = 0; i < h; ++i)
            {
                rows[i] = i;
            }
            return rows;
        }
        int n = 0;
        int[] starts = { 0, 4, 2, 1 };
        int[] steps = { 8, 8, 4, 2 };
        for (int pass = 0; pass < 4; ++pass)
        {
            for (int y = starts[pass]; y < h; y += steps[pass])
            {
                rows[n++] = y;
            }
        }
        return rows;
    }

    /// <summary>
    /// GIF's variable-length LZW: returns 'count' colour indices.
    /// </summary>
    static byte[] Lzw(byte[] data, int minCodeSize, int count)
    {
        byte[] output = new byte[count];
        int clear = 1 << minCodeSize;
        int end = clear + 1;
        int[] prefix = new int[4096];
        byte[] suffix = new byte[4096];
        byte[] stack = new byte[4097];
        for (int i = 0; i < clear; ++i)
        {
            prefix[i] = -1;
            suffix[i] = (byte)i;
        }
        int codeSize = minCodeSize + 1;
        int next = end + 1;
        int old = -1;
        byte first = 0;
        int bits = 0;
        int bitCount = 0;
        int outPos = 0;
        int dataPos = 0;
        while (outPos < count)
        {
            while (bitCount < codeSize)
            {
                if (dataPos >= data.Length)
                {
                    return output;
                }
                bits |= data[dataPos++] << bitCount;
                bitCount += 8;
            }
            int code = bits & ((1 << codeSize) - 1);
            bits >>= codeSize;
            bitCount -= codeSize;
            if (code == clear)
            {
                codeSize = minCodeSize + 1;
                next = end + 1;
                old = -1;
                continue;
            }
            if (code == end)
            {
                break;
            }
            if (old == -1)
            {
                output[outPos++] = suffix[code];
                old = code;
                first = suffix[code];
                continue;
            }
            int inCode = code;
            int top = 0;
            if (code >= next)
            {
                stack[top++] = first;
                code = old;
            }
            while (code >= clear)
            {
                stack[top++] = suffix[code];
                code = prefix[code];
            }
            first = suffix[code];
            stack[top++] = first;
            if (next < 4096)
            {
                prefix[next] = old;
                suffix[next] = first;
                next++;
                if (next == (1 << codeSize) && codeSize < 12)
                {
                    codeSize++;
                }
            }
            old = inCode;
            while (top > 0 && outPos < count)
            {
                output[outPos++] = stack[--top];
            }
        }
        return output;
    }
}
