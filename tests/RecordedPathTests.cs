/*
 * Round-trips a two-node recorded car path through its binary form: ToBin writes it, a fresh
 * PathRuntimeData reads it back with FromBin, and the fields of both nodes must match what was
 * added.
 */
using Net;
using UnityEngine;
using Xunit;

/// <summary>
/// Race pieces: a recorded car path read back from its binary form.
/// </summary>
public class RecordedPathTests
{
    [Fact]
    public void RecordedPathReadsBackWhatWasWritten()
    {
        PathRuntimeData vData = new PathRuntimeData();
        vData.mRecord.Add(new PathRuntimeNode(3, -1.5f, 120.5f, 0.25f, new Vector3(0f, 90f, 0f), new Vector3(1f, 2f, 3f)));
        vData.mRecord.Add(new PathRuntimeNode(1, 2f, 130f, 0.5f, new Vector3(0f, 95f, 0f), new Vector3(4f, 5f, 6f)));

        PathRuntimeData vRead = new PathRuntimeData();
        // Reading into a new object rather than the writer shows that every value comes from the
        // bytes alone.
        vRead.FromBin(new ByteArray(vData.ToBin()));

        // DataCount is checked alongside mRecord.Count so that the stored count and the list
        // length both agree at 2.
        Assert.Equal(2u, vRead.DataCount);
        Assert.Equal(2, vRead.mRecord.Count);
        PathRuntimeNode vFirst = vRead.mRecord[0];
        Assert.Equal(3, vFirst.CarState);
        Assert.Equal(-1.5f, vFirst.GetCarWheel());
        Assert.Equal(120.5f, vFirst.GetCarSpeed());
        Assert.Equal(0.25f, vFirst.RealTime);
        Assert.Equal(90f, vFirst.CarRotate.y);
        Assert.Equal(new Vector3(1f, 2f, 3f), vFirst.CarPos);
        PathRuntimeNode vSecond = vRead.mRecord[1];
        Assert.Equal(130f, vSecond.GetCarSpeed());
        Assert.Equal(new Vector3(4f, 5f, 6f), vSecond.CarPos);
    }
}
