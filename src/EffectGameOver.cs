/*
 * Shows finish effects when the player's car ends the race. Awake turns each child into a hidden
 * anchor and attaches a copy of the effect prefab to it. The listeners track the current main
 * character, and the game-over handler shows all anchors only if that car has completed its lap
 * limit.
 */
using UnityEngine;
using System.Collections.Generic;
using static GameEvent;

public class EffectGameOver : Controller {
    //特效预制体
    public  GameObject mOverEffect;

    //玩家赛车信息
    private GameCarPlayer m_Target;

    //控制数据组
    private List<GameObject> mEffectArray = new List<GameObject>();

    //挂点初始化
    void Awake()
    {
        for (int i = 0; i < transform.childCount; ++i)
        {
            mEffectArray.Add(transform.GetChild(i).gameObject);
            mEffectArray[mEffectArray.Count - 1].SetActive(false);

            //创建特效
            GameObject p_EffectGo = (GameObject.Instantiate(mOverEffect) as GameObject);
            // The new effect instance and its anchor are handed to OtherTool.FixTransformParent.
            // The anchor is already hidden, so the effect stays unseen until game over.
            OtherTool.FixTransformParent(mEffectArray[mEffectArray.Count - 1].transform, p_EffectGo.transform);
        }
    }

    void OnEnable()
    {
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_MAINCHARACTER, OnListenInitMainCharacter);
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_SWITCH_MAINACHARACTER, OnListenInitMainCharacter);
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER, OnListenGameOver);
    }

    void OnDisable()
    {
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_MAINCHARACTER, OnListenInitMainCharacter);
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_SWITCH_MAINACHARACTER, OnListenInitMainCharacter);
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER, OnListenGameOver);
    }

    object  OnListenInitMainCharacter(object pSender)
    {
        // Both the init and the switch events land here, so the most recent main character is the
        // one checked at game over.
        m_Target    =   (GameCarPlayer)pSender;
        return  null;
    }

    object  OnListenGameOver(object pSender)
    {
        if (m_Target == null)
        {
            return  null;
        }

        // If no main character was received, or its lap count is below the limit, nothing is
        // shown.
        if (m_Target.GetCurrentLap() >= m_Target.mCurrentLimitLap)
        {
            for(int i = 0; i < mEffectArray.Count; ++i)
            {
                mEffectArray[i].SetActive(true);
            }
        }
            
        return  null;
    }
}
