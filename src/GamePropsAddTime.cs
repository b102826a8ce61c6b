/*
 * A timer checkpoint that is not a GamePropsBase. It is a Controller that keeps its own active
 * flag and send payload. GameSceneTimerManager sets it up through InitWithFather. HitTrigger asks
 * that manager whether this position may fire, then sends time and reward as one string.
 */
using CodeStage;
using UnityEngine;

public class GamePropsAddTime : Controller
{
	public float m_CurrentDistance;

	public float m_AddTimeValue;

	private ObscuredFloat m_CacheAddTimeValue;

	public int m_AddRewardValue;

	private EPropsType m_PropsType;

	protected StructPropsSendInfo m_CacheSendInfo = new StructPropsSendInfo();

	public int m_PathNodeIndex;

	private bool m_IsActive = true;

	private GameSceneTimerManager m_Father;

	private int m_PosID;

	public GamePropsFont_3D mTimeFont;

	public GamePropsFont_3D mGoldFont;

	public GamePropsAddTime()
	{
	}

	private float GetAddValue()
	{
		return (float)this.m_CacheAddTimeValue;
	}

	public void SetAddValue(float TimeValue)
	{
		this.m_CacheAddTimeValue = TimeValue;
		// Both the obscured copy and the public field are updated, because InitWithFather reads
		// the public one for the font.
		this.m_AddTimeValue = TimeValue;
	}

	private void Awake()
	{
		this.m_PropsType = EPropsType.AddTime;
		this.m_CacheAddTimeValue = this.m_AddTimeValue;
	}

	public void InitWithFather(GameSceneTimerManager Father, int NodeIndex, float CurrentDistance, float CurrentTime, int CurrentReward, int Pos)
	{
		this.m_Father = Father;
		this.m_PosID = Pos;
		this.m_CurrentDistance = CurrentDistance;
		this.SetAddValue(CurrentTime);
		this.m_AddRewardValue = CurrentReward;
		this.m_PathNodeIndex = NodeIndex;
		// The time font shows the value cut to an int, so 12.7 is shown as 12.
		this.mTimeFont.InitWithNumber((int)this.m_AddTimeValue);
		this.mGoldFont.InitWithNumber(this.m_AddRewardValue);
	}

	public void SetIsActiveTime(bool IsActive)
	{
		this.mTimeFont.gameObject.SetActive(IsActive);
	}

	public void HitTrigger(GamePropsTrigger Target)
	{
		if (!this.m_IsActive)
		{
			return;
		}
		// Both this object's own flag and the father's per-position check must pass.
		if (!this.m_Father.GetIsCouldActiveWithPos(this.m_PosID))
		{
			return;
		}
		this.ActiveProps(Target.transform);
		this.m_CacheSendInfo.m_Target = Target.m_CurrentInfo.gameObject;
		this.m_CacheSendInfo.m_PropsType = EPropsType.AddTime;
		// The payload is a comma-joined string, such as "5,100" for 5 seconds and a reward of 100.
		this.m_CacheSendInfo.pSender = this.GetAddValue() + "," + this.m_AddRewardValue;
		base.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_ACTIVE_PROPS, this.m_CacheSendInfo);
	}

	private void ActiveProps(Transform Target)
	{
		// Clearing the flag makes this checkpoint fire only once until something sets it back.
		this.m_IsActive = false;
		this.m_Father.ActiveTimerWithPos(this.m_PosID);
		this.SetIsActiveTime(false);
	}
}
