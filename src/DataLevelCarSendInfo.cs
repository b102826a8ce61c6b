using System;
using System.Collections.Generic;

public class DataLevelCarSendInfo 
{
    public byte PictureId;                  //头像ID
    public uint CarID;                      //RaceCar ID
    public uint[] ModelID;                  //皮肤和配件
    public DataCarInfo UnitInfo;            //玩家汽车部件
    public uint ControlLevel;               //操控族 等级
    public uint DriveLevel;                 //动力族 等级
    public uint DriftLevel;                 //Drift族 等级
    public uint No2Level_2;                 //No2MaxSpeed族_2 等级
    public uint No2Level_3;                 //No2MaxSpeed族_3 等级
    public int Pos;
    public uint UserID;
    public JalvoLiaCarNetType ActiveNet;       //玩家类型枚举
    public float Acceleration;              //加速度
    public float AccelerationDecay;         //加速度衰减
    public float N2OAccelerationUp;         //N2加速度增益初始值
    public float N2OMaxSpeedUp;             //N20最大速度增益初始值
    public float Hp;                        //血量
    public float N2O;                       //N2O的值初始化后不能改变
    public int CharacterLevel;              //战役等级
    public double GoldRaceFactor;           //奖励加成
    public bool IsRecordPath;               //是否记录路线
    public string PlayRecordPath = String.Empty;//播放路线
    public List<FleetSkillConfigInfo> FleetSkill = new List<FleetSkillConfigInfo>();//当前技能状态
    public List<RuneCellInfo> mRuneList = new List<RuneCellInfo>(); //当前符石信息
}
