/*
 * Collects bytes written one at a time into a memory stream and returns them as an array.
 */
using System.IO;

public class ByteArrayTool{
    private MemoryStream stream;
    private BinaryWriter writer;

    public ByteArrayTool()
    {
        stream = new MemoryStream();
        writer = new BinaryWriter(stream);
    }
    public void writeByte(byte value)
    {
        writer.Write(value);
    }
    public byte[] GetAllBytes()
    {
        byte[] bts = new byte[stream.Length];
        // GetAllBytes rewinds the stream to read from the start. The read leaves the position at
        // the end, so later writes append.
        stream.Position = 0;
        stream.Read(bts, 0, bts.Length); 
        return bts;
    }
}
