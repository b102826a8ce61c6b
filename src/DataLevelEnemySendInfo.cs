using System;

public class DataLevelEnemySendInfo 
{
    public byte PictureId;                  //头像ID
    public uint CarID;                      //RaceCar ID
    public uint ControlLevel;               //操控族 等级
    public uint DriveLevel;                 //动力族 等级
    public uint DriftLevel;                 //Drift族 等级
    public uint No2Level_2;                 //No2MaxSpeed族_2 等级
    public uint No2Level_3;                 //No2MaxSpeed族_3 等级
    public DataCarInfo UnitInfo;            //玩家汽车部件
    public float Acceleration;              //加速度
    public float AccelerationDecay;         //加速度衰减
    public float N2OAccelerationUp;         //N2加速度增益初始值
    public float N2OMaxSpeedUp;             //N20最大速度增益初始值
    public float Hp;                        //血量
    public float N2O;                       //N2O的值初始化后不能改变
    public uint color;                      //几号机
    public int Pos;
    public uint[] ModelID;                  //皮肤和配件
    public uint UserID;
    public uint ControlID;
    public string UserName;
    public JalvoLiaCarNetType ActiveNet;       //玩家类型枚举

    public float OverTakeTimeProbability;           //超车出现概率 100 / s
    public float OverTakeMin;       
    public float OverTakeMax;           //超车出现后随机的入弯点
    public float MinNo2Time;
    public float MaxNo2Time;        //说明开几次Nos
    public float MinWaitTime;
    public float MaxWaitTime;       //上次超车过后多少时间才将触发概率改变    
    public int CharacterLevel;      //战役等级
    public float OverTakeSpaceTime = 15;  //超车间隔时间    
    public float OverTakeProbability;   //超车产生概率
    public string PlayRecordPath = String.Empty;//播放路线

    public float PropertyFactorTime;            //ai属性变化时间相差
    public float PropertyFactorMin = 1;                 //ai属性随机变化的最小值
    public float PropertyFactorMax = 1;                 //ai属性随机变化的最大值
    public float PropertyFixFactor = 1;                 //ai固定属性修正参数
    public float mBossAttackTimer = 4f;                 //挑战赛Boss放技能cd

    public int AI_Mode;          // AI0反向追逐1背后追逐
}
