/*
 * Shows the current big league ranking. On start it hides the empty-list tip, draws whatever list
 * the base class already holds, and requests the ranking for the player's character id. Each reply
 * chunk goes to the base's OnHandleRankList, which accumulates rows and redraws on the final
 * chunk. The reply's own rank and distance then overwrite the player's row.
 */
using UnityEngine;
using zenvodor.protocol;
using static zenvodor.protocol.ss2c;
using static zenvodor.protocol.c2ss;

public class UIBigLeagueCurTop : UIBigLeagueTopBase
{
    public UILabel txt_tip;
    void Start()
    {
        txt_tip.text = Localization.Get("BIG_LEAGUE_19");
        txt_tip.gameObject.SetActive(false);
        ShowList();
        ReqTop();
    }
    void Update()
    {

    }
    void OnEnable()
    {
        RegistEvent(GameEvent.WebEvent.KMSGIDX_REP_BIG_LEAGUE_RANK, OnHandleRepRankList);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.WebEvent.KMSGIDX_REP_BIG_LEAGUE_RANK, OnHandleRepRankList);
    }
    private void ReqTop()
    {
        ReqBigLeagueRank req = new ReqBigLeagueRank();
        req.char_id = DataUserManager.Singleton().GetUserInfo().ID;
        req.ToBin();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_BIG_LEAGUE_RANK, req);
    }
    private object OnHandleRepRankList(object pSender)
    {
        RepBigLeagueRankList rep = pSender as RepBigLeagueRankList;
        if (rep != null)
        {
            OnHandleRankList(rep.amount, rep.itemList, rep.is_finish);
            selfRank = rep.self_ranking;
            selfScore = rep.selfDistance;
            // Visibility follows the amount in the latest chunk, not the size of the accumulated
            // list.
            txt_tip.gameObject.SetActive(rep.amount == 0);
            selfItem.gameObject.SetActive(rep.amount != 0);
            ShowSelfInfo();
        }
        return null;
    }
}
