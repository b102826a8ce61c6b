/*
 * Shows the description popup for one race. ShowUI takes the RaceDataInfo sent by a card's intro
 * button and titles the popup with the race name followed by 介绍. It then joins the Imfor lines
 * with blank lines between them, so [A, B] gives A, a blank line, then B. Both close buttons send
 * the same hide event for this screen.
 */
using UnityEngine;

/// <summary>
/// 对应预设体为UIShowRaceTips
/// 显示赛事信息界面
/// </summary>
public class UIShowRaceTips : UIBase {

    public UILabel titleLabel;													//标题栏上的赛事名称
    public UILabel tipsLabel;													//赛事的具体信息
    public GameObject closeButton;											    //左上角关闭按钮
    public GameObject cloaseButton_1;                                           //右下角关闭按钮
    RaceDataInfo currentRace;

	// Use this for initialization
	void Start () {
        UIEventListener.Get(closeButton).onClick = CloseButtonOnClick;
        UIEventListener.Get(cloaseButton_1).onClick = CloseButtonOnClick;
	}

    // Update is called once per frame
    void Update()
    {

    }

    void CloseButtonOnClick(GameObject arg)
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIShowRaceTips");
    }

    /// <summary>
    /// 根据传来的参数更改对应的显示界面
    /// </summary>
    /// <param name="pSender">传来的赛事相关信息</param>
    public override void ShowUI(object pSender)
    {
        // pSender must be a RaceDataInfo; any other object leaves currentRace null.
        currentRace = pSender as RaceDataInfo;
        titleLabel.text = currentRace.Name + "介绍";
        tipsLabel.text = string.Empty;
        for (int i = 0; i < currentRace.Imfor.Length; i++)
        {
            tipsLabel.text += currentRace.Imfor[i];
            if (i != currentRace.Imfor.Length - 1)
            {
                tipsLabel.text += "\n\n";
            }
        }
    }


}
