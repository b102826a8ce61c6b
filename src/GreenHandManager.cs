/*
 * Sequences the guide steps. mGreenHandList holds them in order, exactly one index is active at a
 * time, and Start activates the first. A finished step calls ActiveGreenHand with its own
 * GameObject, which advances to the next index. Moving past the last entry deactivates all of them
 * and sends the finish event once. Stop and continue events pause a separate fixed-step finish
 * timer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GreenHandManager : Controller
{
    private bool IsStopGame;

    private bool IsStartTimer;

    private float mStartEndTimer;

    private bool IsFinishGreenHand;

    public List<GameObject> mGreenHandList = new List<GameObject>();

    private void Start()
    {
        this.ActiveGreenHand(0);
    }

    private void OnEnable()
    {
        base.RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_STOP, OnListenGameStop);
        base.RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_CONTINUE, OnListenGameContinue);
    }

    private void OnDisable()
    {
        base.UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_STOP, OnListenGameStop);
        base.UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_CONTINUE, OnListenGameContinue);
    }

    private object OnListenGameStop(object pSender)
    {
        // Stop and continue events only pause or resume the finish timer in Update.
        this.IsStopGame = true;
        return null;
    }

    private object OnListenGameContinue(object pSender)
    {
        this.IsStopGame = false;
        return null;
    }

    #region ActiveGreenHand
    public void ActiveGreenHand(GameObject Target)
    {
        if (Target == null)
        {
            this.ActiveGreenHand(0);
        }
        else
        {
            // IndexOf gives the next position. A step at index 2 activates index 3, and the last
            // step at Count - 1 passes Count. An object not in the list yields -1 + 1 = 0, which
            // restarts the first step.
            this.ActiveGreenHand(this.mGreenHandList.IndexOf(Target) + 1);
        }
    }

    public void ActiveGreenHand(int Index)
    {
        for (int i = 0; i < this.mGreenHandList.Count; i++)
        {
            if (i == Index)
            {
                this.mGreenHandList[i].SetActive(true);
            }
            else
            {
                this.mGreenHandList[i].SetActive(false);
            }
        }
        // Only an index equal to Count finishes the guide, and the flag keeps the finish event
        // from being sent twice. Any larger index simply leaves every step inactive.
        if (Index == this.mGreenHandList.Count && !IsFinishGreenHand)
        {
            this.IsStartTimer = false;
            IsFinishGreenHand = true;
            this.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_FINISH_GREENHAND);
        }
    }
    #endregion

    private void Update()
    {
        if(!IsStartTimer||IsStopGame)
        {
            return;
        }
        // Adds a fixed 0.033 per unpaused frame, so passing 2 takes 61 frames.
        this.mStartEndTimer += 0.033f;
        if(mStartEndTimer > 2f)
        {
            this.IsStartTimer = false;
            this.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_FINISH_GREENHAND);
        }
    }

}
