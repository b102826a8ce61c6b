/*
 * Ranking panel fed by the RankLast request for the player's character id. Each reply chunk is
 * added to the base class's accumulating list. The player's rank is shown only when a nonzero
 * distance was recorded for them.
 */
using UnityEngine;
using static zenvodor.protocol.ss2c;
using static zenvodor.protocol.c2ss;

public class UIBigLeagueLastTop : UIBigLeagueTopBase
{
    void Start()
    {
        ReqTop();
        ShowList();
    }
    void Update()
    {
    }
    void OnEnable()
    {
        RegistEvent(GameEvent.WebEvent.KMSGIDX_REP_BIG_LEAGUE_RANK_LAST, OnBigLeagueRankLast);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.WebEvent.KMSGIDX_REP_BIG_LEAGUE_RANK_LAST, OnBigLeagueRankLast);
    }
    private void ReqTop()
    {
        ReqBigLeagueRankLast req = new ReqBigLeagueRankLast();
        req.char_id = DataUserManager.Singleton().GetUserInfo().ID;
        req.ToBin();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_BIG_LEAGUE_RANK_LAST, req);
    }
    private object OnBigLeagueRankLast(object pSender)
    {
        RepBigLeagueRankListLast rep = (RepBigLeagueRankListLast)pSender;
        if (rep != null)
        {
            OnHandleRankList(rep.amount, rep.itemList, rep.is_finish);
            // selfScore is set only when the player's id appears among the rows, so a zero or
            // unset score gives rank 0, which the row displays as a localized text instead of a
            // number.
            selfRank = selfScore == 0 ? 0 : rep.self_ranking;
            selfItem.gameObject.SetActive(rep.amount != 0);
            ShowSelfInfo();
        }
        return null;
    }
}
