using UnityEngine;

/// <summary>
/// The start line a race map holds (the class is not in the first commit, whose code listens for
/// EVENT_FIGHT_GAME_BEGIN but never sends it): a car's props trigger crossing it begins that car's
/// race, which puts the car in the rankings (GameCarPlayer, GameCarAI OnHandleListenGameBegin) and
/// for the player's car starts the race's rank refresh (GameSceneMainGame.OnListenStartUI).
/// </summary>
public class GameStartLine : Controller
{
    public void HitTrigger(GamePropsTrigger Target)
    {
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_BEGIN, Target.m_CurrentInfo.gameObject);
    }
}
