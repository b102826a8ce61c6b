using static zenvodor.protocol.ss2c;
using UnityEngine;

//结果信息
public class UIResultCareerInfo
{
    //第几关
    public StructResult_Info resultInfo;
    //当前玩家车
    public GameCarPlayer m_CarPlayer;
    //对手车
    public GameCarProps m_FirstCar;
    //服务器结算结果
    public RepInstanceResult m_RepResult;
}
