/*
 * Counts the stars earned in a career level against that level's five thresholds. Every other main
 * type gets all five stars.
 */
using UnityEngine;

public class GetStarsNumber
{

    public uint[] StarsContent_Value;



    void Start()
    {
        
    }

    public int GetStarsCount(uint iID,byte fire, ushort speed, ushort crash, byte rank)
    {
       
        
        int StarCount = 0;

        // Speed is scaled by 10 before the comparison, and the cast back to ushort wraps any
        // product above 65535.
        speed = (ushort)(speed * 10);
        uint mainType = GameSceneManager.Singleton().mCurrentLevel.m_MainType;
        LogManager.Log("mainType = " + mainType);
        if (mainType == (uint)GameMainType.MainType_0_Carrer)
        {
            LevelDataInfo level = DataConfigLevel.Singleton().GetLevelInfoByID(iID);
            // Index 0 is a minimum for fire and 1 a minimum for scaled speed; 2 is a maximum for
            // crashes, and 3 and 4 are both maximums for rank.
            uint[] mStarsContent_Value = level.StarsContent_Value;
            LogManager.Log("达成标准： 喷火" + mStarsContent_Value[0] + ", 极速" + mStarsContent_Value[1] + ", 碰撞" + mStarsContent_Value[2]
                          + ", 前" + mStarsContent_Value[3] + "名, 第" + mStarsContent_Value[4]);
            LogManager.Log("实际值： 喷火" + fire + ", 极速" + speed + ", 碰撞" + crash + ", 第" + rank + "名");
         
            if (mStarsContent_Value[0] <= fire)
            {
                LogManager.Log("喷火达成");
                ++StarCount;
            }

            if (mStarsContent_Value[1] <= speed)
            {
                LogManager.Log("极速达成");
                ++StarCount;
            }

            if (mStarsContent_Value[2] >= crash ) 
            {
                LogManager.Log("碰撞达成");
                ++StarCount;
            }

            // Example: thresholds {3, 1500, 2, 3, 1} with fire 4, speed 160 (1600 after scaling),
            // crash 1 and rank 2 pass every test except the last, giving 4 stars.
            if (mStarsContent_Value[3] >= rank)
            {
                LogManager.Log("前三达成");
                ++StarCount;
            }
            if (mStarsContent_Value[4] >= rank)
            {
                LogManager.Log("第一达成");
                ++StarCount;
            }
            LogManager.Log("获得星：" + StarCount);
        }
        else
        {
            StarCount = 5;
        }
        return StarCount;
    }
}
