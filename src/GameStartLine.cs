using UnityEngine;

/// <summary>
/// The start line a race map holds (the class is not in the first commit, whose code listens for
/// EVENT_FIGHT_GAME_BEGIN but never sends it): a car's props trigger crossing it begins that car's
/// race, which puts the car in the rankings (GameCarPlayer, GameCarAI OnHandleListenGameBegin) and
/// for the player's car starts the race's rank refresh (GameSceneMainGame.OnListenStartUI). A car
/// begins its race once: crossed again (each lap, or driving on after the finish) it sends nothing,
/// so the refresh the game over stopped stays stopped.
/// </summary>
public class GameStartLine : Controller
{
    private System.Collections.Generic.List<GameObject> m_Begun = new System.Collections.Generic.List<GameObject>();

    public void HitTrigger(GamePropsTrigger Target)
    {
        if (m_Begun.Contains(Target.m_CurrentInfo.gameObject))
        {
            return;
        }
        m_Begun.Add(Target.m_CurrentInfo.gameObject);
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_BEGIN, Target.m_CurrentInfo.gameObject);
    }
}
