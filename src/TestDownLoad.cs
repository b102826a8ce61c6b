/*
 * Test GUI that fires UI events through the Controller base. One button builds a seven-entry rank
 * list and asks for the rank animation UI. Two others show a tip dialog with a single confirm
 * button; the second is left-pivoted and has a two-line message. The download callbacks only store
 * progress and success in fields.
 */
using System.Collections.Generic;
using UnityEngine;


public class TestDownLoad : Controller
{
    public bool m_Gray;
    public GameObject m_Root;
    private string m_UserName;
    private uint m_Percent;
    private bool m_Done;
    // Use this for initialization
    void Start ()
    {
        
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
    void OnGUI()
    {
        if (GUILayout.Button("StartShowUp10->2"))
        {
            List<RankItemInfo> pNewList = new List<RankItemInfo>();
            // Entries get ids 0 to 6, scores 10 to 70 and names name:1 to name:7, in ascending
            // score order.
            for (int i = 0; i < 7; ++i)
            {
                RankItemInfo newInfo = new RankItemInfo(0, string.Empty, 0, 0);
                newInfo.char_idx = (uint) i;
                newInfo.score = (i + 1)*10;
                newInfo.name = "name:" + (i + 1);
                pNewList.Add(newInfo);
            }

            ShowUIInfo pNewInfo = new ShowUIInfo();
            pNewInfo.UIName = "UIResultRankAnimation_B";
            UIResultRankAnimationInfo pResultInfo = new UIResultRankAnimationInfo();
            pResultInfo.m_NewList = pNewList;
            // Old index 3 and a one-second move time are passed to the animation with the list.
            pResultInfo.m_OldIndex = 3;
            pResultInfo.m_MoveTime = 1f;
            pNewInfo.pSender = pResultInfo;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, pNewInfo);
        }
        if (GUILayout.Button("1"))
        {
            UITipShowInfo tSender = new UITipShowInfo("提示",
                      "11111111111111111111", new string[]
                                              {"确定"}, null, null, null, true, true);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, tSender);
        }
        if (GUILayout.Button("2"))
        {
            UITipShowInfo tSender = new UITipShowInfo("提示",
                      "22222222222222222222 \n 22222222222222", new string[]
                                              {"确定"}, null, null, null, true, true);
            // The pivot is set after construction but before sending, so the dialog receives it.
            tSender.m_Pivot = UIWidget.Pivot.Left;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, tSender);
        }
    }

    /// <summary>
    /// Keeps only the latest percent; the file name is ignored.
    /// </summary>
    void PerDownload(string file, uint percent)
    {
        m_Percent = percent;
    }

    /// <summary>
    /// Stores whether the download succeeded.
    /// </summary>
    void DoneDownload(bool success)
    {
        m_Done = success;
    }
}
