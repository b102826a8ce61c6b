/*
 * Scales the road material's texture along V from the main car's speed once the init event
 * supplies the car, and resets the scale on destroy.
 */
using UnityEngine;

public class TestRoadUV : Controller
{
    public Material RoadMat;
    private GameCarPlayer m_CarPlayer;

    void OnEnable()
    {
        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_MAINCHARACTER, OnHandleInitPlayer);
    }
    void OnDisable()
    {
        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_MAINCHARACTER, OnHandleInitPlayer);
    }
    void OnDestroy()
    {
        // Restores the scale so the material does not keep the speed-based value after this
        // component is gone.
        RoadMat.mainTextureScale = Vector3.one;
    }
    private object OnHandleInitPlayer(object pSender)
    {
        m_CarPlayer = (GameCarPlayer)pSender;
        return null;
    }

	// Update is called once per frame
	void Update () 
    {
        if (m_CarPlayer != null)
	    {
	        // A speed of 0 clamps to 1, 150 gives 1, and 285 gives 0.1; the next line truncates to
	        // tenths, so 0.57 becomes 0.5.
	        float scale = Mathf.Clamp((300 - m_CarPlayer.mCurrenMoveSpeed)/150f, 0.1f, 1f);
            scale = 0.1f * (int)(scale * 10);
	        // Results below 0.11 are forced to 0.1, so the scale never falls under that step.
	        if (scale < 0.11f)
	        {
	            scale = 0.1f;
	        }
            
            RoadMat.mainTextureScale = new Vector2(RoadMat.mainTextureScale.x, scale);
	    }
	}
}
