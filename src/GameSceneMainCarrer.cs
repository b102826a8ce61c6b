/*
 * Ends a career race. It stops rank refresh, recomputes ranks only in release builds and reads
 * success from pSender as a boxed bool. It then sends the car state report, followed by an
 * instance result with remaining HP times 100 and the No2 use count.
 */
using UnityEngine;

using ICSharpCode.SharpZipLib.Zip;
using static zenvodor.protocol.c2ss;
using zenvodor.app.scene;

public class GameSceneMainCarrer : GameSceneMainGame
{
    #region 遍历游戏结束存储战绩等
    protected override object OnListenGameOver(object pSender)
    {
        mIsRefreshRank = false;

        if (GlobalConst.IsRelease)
        {
            RefreshCarRanck();
            RefreshCarRanckBaseOnlyDistance();
        }
        mCacheIsSendResultToServer = true;
        mIsSuccess = (bool)pSender;

        ReqCalcInstanceResult noe = GetSendResultStruct();
        noe.result.unionCarrer = new InstanceResult.UnionCarrer();
        noe.result.unionCarrer.left_hp = (ushort)(m_GameCarPlayer.mCurrentMinHP * 100);
        noe.result.unionCarrer.total_N2_times = (ushort)m_GameCarPlayer.mCurrentNo2Times;

        SendReportCarState();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CALC_INSTANCE_RESULT, noe);
        return null;
    }
    #endregion
}
