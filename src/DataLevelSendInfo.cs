/*
 * Carries a level's setup into a scene: map identity and types, lap and time limits, weather
 * levels, AI and NPC switches, and the player and AI car lists. Parm and Parm_B start as a boxed
 * int 0, so a reader that casts them to int gets 0 when nothing was set.
 */
using System.Collections.Generic;


/// <summary>
/// 向场景传递数据，控制场景内怎么初始化
/// </summary>
public class DataLevelSendInfo
{
    public uint ID;                         //!< 地图索引ID
    public int levelIndex;                  //地图等级Index
    public uint SceneType;                  //地图类型
    public uint MainType;                   //地图主类型
    public uint SubType;                    //地图子类型
    public object Parm = (object)(0);       //地图额外参数
    public object Parm_B = (object)(0);     //地图额外参数_B
    public ulong SceneID;                   //Server场景ID（默认-1为不参与）
    public bool IsAutoDrive;                //初始化的时候，开启自动驾驶
    public bool IsSupple = false;            //是否保存体力
    public bool IsCouldOverTake;            //是否产生超车
    public float FixRotateCarFactor;        //过弯修正系数
    public string MapPrefab;                //地图名称
    public float LimitTime;                 //拉力赛刷新时间
    public uint LimitLap;                   //拉力赛总圈数
    public bool IsActiveAI = true;          //是否激活AI
    public bool IsActiveNPC = true;          //是否激活NPC
    public int RainLevel;                   //雨量
    public int SnowLevel;                   //雪量
    public int level;                        //挑战赛层数
    public float maxDistance;               //挑战赛最大距离    
    public bool IsStartSupple;              //新手引导是否回复体力
    public List<DataLevelCarSendInfo> mMainCharacterInfo = new List<DataLevelCarSendInfo>(); //引导玩家显示的信息
    /// <summary>
    /// Has no initializer, so it stays null unless a caller assigns a list.
    /// </summary>
    public List<DataLevelEnemySendInfo> mEnemyInfo;        //引导AI显示的信息
    /// <summary>
    /// GameSceneMainUI reads this list from the cached last level info and sends each entry as a
    /// show-UI event once its load finishes.
    /// </summary>
    public List<object> mCacheShowUIInfo = new List<object>();
    public LevelRankInfo rankInfo = null;
}
