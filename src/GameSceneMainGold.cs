/*
 * Builds the player car exactly as the base game scene does, then applies the level's gold race
 * factor to the car that was just built.
 */
using UnityEngine;

public class GameSceneMainGold : GameSceneMainGame
{
    public GameSceneMainGold()
        : base()
    { }
    /// <summary>
    /// InitMainCharacter 
    /// 描述：玩家车初始化
    /// </summary>
    /// <returns>void.</returns>
    /// <param name="Pos">车辆下标.</param>
    /// <param name="Info">车的具体属性信息.</param>
    /// <param name="LapLimit">现在轮数判定值.</param>
    /// <param name="IsAutoDrive">是否开启自动驾驶.</param>
    protected override void InitMainCharacter(int Pos, int Number, DataLevelCarSendInfo Info, uint LapLimit, float LapTime, bool IsAutoDrive, bool IsSupple, float FixRotateFactor,

        bool IsOverMove, int CharacterLevel)
    {
        base.InitMainCharacter(Pos, Number, Info, LapLimit, LapTime, IsAutoDrive, IsSupple, FixRotateFactor, IsOverMove, CharacterLevel);
        // Reads the last entry of m_UserCarList, so this depends on the base call having just
        // appended the new player car there.
        m_UserCarList[m_UserCarList.Count - 1].SetGoldRaceFactor(Info.GoldRaceFactor);
    }
}
