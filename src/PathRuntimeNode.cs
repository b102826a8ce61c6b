/*
 * One sample of a recorded drive: a state byte, wheel angle and speed stored as integers scaled by
 * 50, time, heading about Y, and position. They are written and read in the same fixed order.
 */
using UnityEngine;
using Net;

/// <summary>
/// 车辆运行路径
/// 
/// 车辆数据压缩为短
/// </summary>
public class PathRuntimeNode
{
    public byte CarState;                       // 用于确定车辆状态，状态压缩为一个字节表示

    public short CarWheelRotate;                // 用于车辆转动，个位代表作为小数，4位表示整数，\ 2的16次方【完成】
    public ushort CarSpeed;                       // 用于车辆行进速度，两个字符表示整数和小数。

    public float RealTime;

    public Vector3 CarRotate;
    public Vector3 CarPos;

    public PathRuntimeNode(byte State,float WheelRotate, float Speed, float CurrentTime, Vector3 Rotate, Vector3 Pos)
    {
        CarState = State;
        // Scaling by 50 keeps steps of 0.02; the cast drops the fraction, so 12.345 becomes 617
        // and reads back as 12.34.
        CarWheelRotate = (short)(WheelRotate * 50f);
        CarSpeed = (ushort)(Speed * 50f);
        RealTime = CurrentTime;
        CarRotate = Rotate;
        CarPos = Pos;
    }

    public PathRuntimeNode() { }

    public float GetCarSpeed()
    {
        return CarSpeed / 50f;
    }

    public float GetCarWheel()
    {
        return CarWheelRotate / 50f;
    }

    public void FromBin(ByteArray bin)
    {
        bin.Get_(out CarState);
        bin.Get_(out CarWheelRotate);
        bin.Get_(out CarSpeed);
        bin.Get_(out RealTime);
        float y;
        bin.Get_(out y);
        // Only the Y rotation is stored, so X and Z come back as zero.
        CarRotate = new Vector3(0, y, 0);
        float x, z;
        bin.Get_(out x);
        bin.Get_(out y);
        bin.Get_(out z);
        CarPos = new Vector3(x, y, z);
    }

    public byte[] ToBin(ByteArray bin)
    {
        bin.Put(CarState);
        bin.Put(CarWheelRotate);
        bin.Put(CarSpeed);
        bin.Put(RealTime);
        bin.Put(CarRotate.y);
        bin.Put(CarPos.x);
        bin.Put(CarPos.y);
        bin.Put(CarPos.z);
        // Returns the whole buffer, including anything written to it before this node.
        return bin.GetData();
    }
    
}
