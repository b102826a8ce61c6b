/*
 * A treasure-box pickup. When hit, it spawns m_GoldCount instances of m_Prefab around a point one
 * path segment ahead and starts each one's open animation. On Start it requests that many
 * instances from GamePropsManager and hands them straight back. HitTrigger opens the box and also
 * sends a Box event that carries the box's position.
 */
using System;
using UnityEngine;

public class GamePropsAddBox : GamePropsBase
{
	public GamePropsBase m_Prefab;

	public int m_GoldCount;

	public GameObject HideObject;

	public ParticleSystem[] mGlodBoxEffect;

	public GamePropsAddBox()
	{
	}

	protected override void Awake()
	{
		base.Awake();
		this.m_PropsType = EPropsType.Box;
	}

	private void Start()
	{
		this.CreateGoldObject();
	}

	/// <summary>
	/// This requests m_GoldCount props and then passes each one to DestroyProps. A null result ends
	/// the method at once.
	/// </summary>
	public void CreateGoldObject()
	{
		GamePropsBase[] array = new GamePropsBase[this.m_GoldCount];
		for (int i = 0; i < this.m_GoldCount; i++)
		{
			array[i] = GamePropsManager.Singleton().GetNewProps(this.m_Prefab);
			if (array[i] == null)
			{
				return;
			}
		}
		for (int j = 0; j < this.m_GoldCount; j++)
		{
			GamePropsManager.Singleton().DestroyProps(array[j]);
		}
	}

	public void HitTrigger(GamePropsTrigger Target)
	{
		if (!this.m_IsActive)
		{
			return;
		}
		this.ActiveProps(Target.m_CurrentInfo.gameObject.transform);
		this.OpenBox();
		this.m_CacheSendInfo.m_Target = Target.m_CurrentInfo.gameObject;
		this.m_CacheSendInfo.m_PropsType = EPropsType.Box;
		this.m_CacheSendInfo.pSubSender = base.transform.position;
		base.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_ACTIVE_PROPS, this.m_CacheSendInfo);
	}

	public void OpenBox()
	{
		// The spawn centre is the box position shifted by the vector from the nearest path node to
		// the next one. For example, with nodes at (0,0,0) and (0,0,10) and the box at (2,0,0),
		// the centre is (2,0,10).
		int closetNodeIndex = GameSceneCenterPathManager.Singleton().GetClosetNodeIndex(base.transform.position, 0, 0);
		Vector3 nodePosWithIndex = GameSceneCenterPathManager.Singleton().GetNodePosWithIndex(closetNodeIndex);
		Vector3 nodePosWithIndex2 = GameSceneCenterPathManager.Singleton().GetNodePosWithIndex(closetNodeIndex + 1);
		Vector3 vector = base.transform.position + (nodePosWithIndex2 - nodePosWithIndex);
		float distanceWithIndex = GameSceneCenterPathManager.Singleton().GetDistanceWithIndex(closetNodeIndex, closetNodeIndex + 1, base.transform.position);
		// A distance whose magnitude is 15 or less counts as zero before it is passed to each
		// spawned prop.
		distanceWithIndex = ((Mathf.Abs(distanceWithIndex) <= 15f) ? 0f : distanceWithIndex);
		float magnitude = ((GameSceneMainGame)GameSceneManager.Singleton().mCurrentLevel).m_GameCarPlayer.GetComponent<Rigidbody>().velocity.magnitude;
		for (int i = 0; i < this.m_GoldCount; i++)
		{
			GamePropsBase newProps = GamePropsManager.Singleton().GetNewProps(this.m_Prefab);
			if (newProps == null)
			{
				return;
			}
			GameObjectTool.AttachToFatherWithRestore(newProps.gameObject, base.gameObject.transform.parent.gameObject);
			// Each prop is scattered around the centre by up to ±1 vertically, ±1.5 sideways and
			// ±1 forward.
			Vector3 position = vector + Vector3.up * UnityEngine.Random.Range(-1f, 1f) + Vector3.right * UnityEngine.Random.Range(-1.5f, 1.5f) + Vector3.forward * UnityEngine.Random.Range(-1f, 1f);
			newProps.gameObject.transform.position = position;
			// Triggering is turned off before PlayBoxOpen receives the car's speed, the total
			// count and this prop's index.
			newProps.GetComponent<GamePropsBoxOpen>().SetCanTrigger(false);
			newProps.InitWithFather(this.m_Father);
			newProps.GetComponent<GamePropsBoxOpen>().PlayBoxOpen(Mathf.Abs(magnitude), this.m_GoldCount, i, closetNodeIndex, distanceWithIndex);
		}
	}

	public override void ActiveProps(Transform Target)
	{
		base.ActiveProps(Target);
	}

	/// <summary>
	/// Showing or hiding uses HideObject rather than any mesh handled by the base class.
	/// </summary>
	public override void SetIsShowMeshRender(bool IsShow)
	{
		this.IsShowMesh = IsShow;
		this.HideObject.SetActive(IsShow);
	}
}
