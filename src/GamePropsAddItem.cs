/*
 * An item reward that flies along a three-point arc and then homes in on a target before reporting
 * its item count. InitItemInfo sets up the arc and triggers activation. After that, Update runs
 * MoveToControlPos and then MoveToTargetPos while m_IsAction is set. DestroyProps sends the
 * TargetProps event and hands the object back to GamePropsManager.
 */
using CodeStage;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GamePropsAddItem : GamePropsBase
{
	public int m_AddValue;

	private ObscuredInt m_CacheAddValue;

	public GameObject m_EffectNode;

	private GameObject m_TargetMove;

	private List<Vector3> mMovePath = new List<Vector3>();

	private int m_MoveStep;

	private float m_MoveSpeed;

	public GamePropsAddItem()
	{
	}

	private int GetAddValue()
	{
		return (int)this.m_CacheAddValue;
	}

	protected override void Awake()
	{
		base.Awake();
		this.m_PropsType = EPropsType.AddGold;
		this.m_CacheAddValue = this.m_AddValue;
		// From here on, the motion and scaling move the parent of the original m_CurrentMoveMesh.
		this.m_CurrentMoveMesh = this.m_CurrentMoveMesh.parent;
	}

	public void HitTrigger()
	{
		if (!this.m_IsActive)
		{
			return;
		}
		this.m_TargetMove = ((GameSceneMainGame)GameSceneManager.Singleton().mCurrentLevel).m_GameCarPlayer.gameObject;
		this.ActiveProps(this.m_TargetMove.transform);
	}

	/// <summary>
	/// ItemCount replaces the value set in Awake. The middle point of the arc sits at the midpoint,
	/// raised by an integer from 15 to 24, because the upper bound of Random.Range for integers is
	/// exclusive.
	/// </summary>
	public void InitItemInfo(Vector3 TargetControlPos, int ItemCount)
	{
		this.m_CacheAddValue = ItemCount;
		this.m_MoveStep = 1;
		this.m_MoveTimer = 0f;
		this.mMovePath.Clear();
		this.mMovePath.Add(base.transform.position);
		this.mMovePath.Add((base.transform.position + TargetControlPos) / 2f + Vector3.up * (float)UnityEngine.Random.Range(15, 25));
		this.mMovePath.Add(TargetControlPos);
		this.HitTrigger();
	}

	private void OnDrawGizmos()
	{
		if (this.mMovePath.Count > 0)
		{
			iTween.DrawPath(this.mMovePath.ToArray());
		}
	}

	protected override void Update()
	{
		if (!this.m_IsAction)
		{
			return;
		}
		if (this.m_MoveStep == 1)
		{
			this.MoveToControlPos();
		}
		else if (this.m_MoveStep == 2)
		{
			this.MoveToTargetPos();
		}
		// The moving transform faces m_Target every frame in both steps.
		this.m_CurrentMoveMesh.LookAt(this.m_Target.position);
	}

	private void MoveToControlPos()
	{
		this.m_CurrentMoveMesh.position = iTween.PointOnPath(this.mMovePath.ToArray(), this.m_MoveTimer);
		// The timer advances at 1.5 per second, so the arc takes about 0.65 s. Scale grows from
		// 4.95 at timer 0 to about 9.36 at 0.98.
		this.m_CurrentMoveMesh.localScale = Vector3.one * (1.1f + this.m_MoveTimer) * 4.5f;
		this.m_MoveTimer += Time.deltaTime * 1.5f;
		if (this.m_MoveTimer > 0.98f)
		{
			this.m_MoveStep = 2;
			this.m_MoveTimer = 0f;
			// At the switch, the timer is reset and the local height is forced to 2 before the
			// homing step starts.
			this.m_CurrentMoveMesh.localPosition = new Vector3(this.m_CurrentMoveMesh.localPosition.x, 2f, this.m_CurrentMoveMesh.localPosition.z);
		}
	}

	private void MoveToTargetPos()
	{
		Vector3 a = this.m_Target.position + Vector3.up * 2f;
		// The speed factor is the squared distance divided by 40000, clamped to between 0.8 and 2.
		// At 100 units the squared distance is 10000, giving 0.25, which is raised to 0.8. At 250
		// units it is 62500, giving about 1.56.
		float t = Mathf.Clamp((this.m_CurrentMoveMesh.position - a).sqrMagnitude / 40000f, 0.8f, 2f);
		this.m_CurrentMoveMesh.position = Vector3.Lerp(this.m_CurrentMoveMesh.position, a, this.m_MoveTimer * t);
		this.m_CurrentMoveMesh.localScale = Vector3.one * (1.5f - this.m_MoveTimer) * 6f;
		this.m_MoveTimer += Time.deltaTime * t;
		// m_ActionDestroyDistance is compared with a squared distance. Either reaching that
		// distance or the timer passing 0.98 ends the flight and restores the original position
		// and scale.
		if ((this.m_CurrentMoveMesh.position - a).sqrMagnitude < this.m_ActionDestroyDistance || this.m_MoveTimer > 0.98f)
		{
			this.m_CurrentMoveMesh.localPosition = this.m_OriginPos;
			this.m_IsActive = true;
			this.m_IsAction = false;
			this.m_MoveStep = 0;
			this.m_CurrentMoveMesh.localScale = this.m_OriginScale;
			this.DestroyProps();
		}
	}

	public override void ActiveProps(Transform Target)
	{
		base.ActiveProps(Target);
	}

	protected virtual void DestroyProps()
	{
		// When m_IsDestroyWithActive is false, nothing is sent and the object is not handed back.
		if (!this.m_IsDestroyWithActive)
		{
			return;
		}
		if (this.m_Father != null)
		{
			this.m_Father.ActiveProps(this);
		}
		this.m_CacheSendInfo.m_Target = this.m_TargetMove;
		this.m_CacheSendInfo.m_PropsType = EPropsType.TargetProps;
		this.m_CacheSendInfo.pSubSender = 10021;
		this.m_CacheSendInfo.pSubSender1 = this.GetAddValue();
		base.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_ACTIVE_PROPS, this.m_CacheSendInfo);
		GamePropsManager.Singleton().DestroyProps(this);
	}
}
