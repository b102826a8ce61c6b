/*
 * Holds the data for the classic-mode race result screen and starts its staged display. ShowUI
 * takes a ClassicResult_info, looks up the level record by the result's m_ID, calls the base
 * ShowUI, and then broadcasts an init message to child objects. The phase table built in Awake
 * names PhaseLeftShow for the first slot and PhaseRightShow for the last, with the three middle
 * slots empty. PhaseLeftShow packs the phase timing and the result into a UIResultClassicItemInfo
 * and broadcasts it to any child handler.
 */
using zenvodor.app.scene;

/// <summary>
/// Payload passed to ShowUI as pSender. resultInfo supplies the level ID and the rank table.
/// carPlayerInfo supplies the distance and gold shown in the panels.
/// </summary>
public class ClassicResult_info
{
    public StructResult_Info resultInfo;
    public GameCarPlayer carPlayerInfo;
    public zenvodor.protocol.ss2c.RepClassicalInstnaceResultList m_repResult;
    public zenvodor.protocol.ss2c.RepInstanceResult m_repInstanceResult;
    public int m_old_rank;
}

public class GoldenResult_info
{
    public StructResult_Info resultInfo;
    public GameCarPlayer carPlayerInfo;
    public GameCarProps m_FirstCar;
    public zenvodor.protocol.ss2c.RepInstanceResult m_repResult;
}

/// <summary>
/// Message payload broadcast to the left and right panel managers, carrying the base phase timing
/// plus the classic result.
/// </summary>
public class UIResultClassicItemInfo : PhaseInfomation
{
    public ClassicResult_info m_ClassicResultInfo;
}

public class UIResultClassic : UIResultBase
{
    public UILabel m_1stTitleLabel;
    public UILabel m_2ndTitleLabel;
    public ClassicResult_info m_Info;
    LevelDataInfo m_CurrentLevelInfo;


    void Awake()
    {
        m_PhaseFuncStringArray = new string[] { "PhaseLeftShow", string.Empty, string.Empty, string.Empty, "PhaseRightShow" };
    }

    void Start()
    {

    }

    public override void ShowUI(object pSender)
    {
        m_Info = pSender as ClassicResult_info;
        if (m_Info == null)
        {
            UnityEngine.Debug.LogError("m_Info == null, pSender:" + pSender);
        }
        if (m_Info.resultInfo == null)
        {
            UnityEngine.Debug.LogError("m_Info.resultInfo == null, pSender:" + pSender);
        }
        m_CurrentLevelInfo = DataConfigLevel.Singleton().GetLevelInfoByID(m_Info.resultInfo.m_ID);

        base.ShowUI(pSender);
        // The init broadcast reaches handlers such as
        // UIResultClassicLeftMgr.OnHandlePhaseInitShow, which shifts the grid rows right by
        // m_SlideDelta so the later slide-in can bring them back.
        PhaseInitShow();
    }

    void PhaseInitShow()
    {
        BroadcastMessage("OnHandlePhaseInitShow", UnityEngine.SendMessageOptions.DontRequireReceiver);//DontRequireReceiver
    }

    void PhaseLeftShow()
    {
        UIResultClassicItemInfo info = new UIResultClassicItemInfo();
        info.m_DurationPerPhase = m_DurationPerPhase;
        info.m_PhaseSpeed = m_PhaseSpeed;
        info.m_ClassicResultInfo = m_Info;

        // DontRequireReceiver stops BroadcastMessage from reporting an error when no child defines
        // the handler.
        BroadcastMessage("OnHandlePhaseLeftShow", info, UnityEngine.SendMessageOptions.DontRequireReceiver);

        LogManager.Log("左边显示");
    }

    void PhaseRightShow()
    {

    }
}
