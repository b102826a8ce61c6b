/*
 * Launches a pickup missile from the player's car along a fixed curve of offsets and then keeps
 * steering it toward the car. InitWithPos reads the player car from the current level, builds the
 * path and starts an iTween move along it. iTween then calls AnimationEnd, which sets pathEnd.
 * From then on, Update and OnMoveEnd pass control back and forth through moveEnd, so a new 0.5 s
 * chase move starts each time the last one completes. On a hit, the mesh is hidden and the object
 * is handed back after a three-second wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class GameAtkMissile : GamePropsBase
{
	private EffectCarDestroy m_Effect;

	private MeshFilter m_Mesh;

	private GameObject m_Owner;

	private float m_carMoveSpeed;

	private Vector3 m_startPos;

	private bool m_IsDestroy;

	public List<Vector3> m_path;

	public List<Vector3> m_Localpath;

	/// <summary>
	/// The pathZ, pathX and pathY lists are read index by index in CreatePath, so they must hold
	/// the same number of entries; the loop count comes from pathZ.
	/// </summary>
	private List<float> pathZ;

	private List<float> pathX;

	private List<float> pathY;

	public float pathRate;

	private bool pathEnd;

	private bool moveEnd;

	private Vector3 Pos;

	public GameAtkMissile()
	{
		this.m_path = new List<Vector3>();
		this.m_Localpath = new List<Vector3>();
		List<float> list = new List<float>();
		list.Add(0f);
		list.Add(-205f);
		list.Add(-211f);
		list.Add(-169f);
		list.Add(-177f);
		list.Add(-273f);
		this.pathZ = list;
		list = new List<float>();
		list.Add(0f);
		list.Add(80f);
		list.Add(33f);
		list.Add(29f);
		list.Add(76f);
		list.Add(94f);
		this.pathX = list;
		list = new List<float>();
		list.Add(0f);
		list.Add(2f);
		list.Add(4f);
		list.Add(8f);
		list.Add(12f);
		list.Add(15f);
		this.pathY = list;
		this.pathRate = 1f;
		// moveEnd starts true so that the first Update after the path finishes can start a chase
		// move at once.
		this.moveEnd = true;
		this.Pos = Vector3.zero;
	}

	/// <summary>
	/// This override is empty, so the base class's Awake does not run for this type.
	/// </summary>
	protected override void Awake()
	{
	}

	/// <summary>
	/// iTween calls the named callbacks by method name. AnimationStart, AnimationUpdate and
	/// AnimationEnd receive 5f, true and "end", and only AnimationEnd changes any state. The path
	/// array is m_Localpath, so CreatePath must already have run.
	/// </summary>
	private void StartPath()
	{
		Hashtable hashtable = new Hashtable();
		hashtable.Add("speed", 500);
		hashtable.Add("easeType", iTween.EaseType.easeInOutSine);
		hashtable.Add("path", this.m_Localpath.ToArray());
		hashtable.Add("orienttopath", true);
		hashtable.Add("onstart", "AnimationStart");
		hashtable.Add("onstartparams", 5f);
		hashtable.Add("onupdate", "AnimationUpdate");
		hashtable.Add("onupdatetarget", base.gameObject);
		hashtable.Add("onupdateparams", true);
		hashtable.Add("oncomplete", "AnimationEnd");
		hashtable.Add("oncompleteparams", "end");
		hashtable.Add("oncompletetarget", base.gameObject);
		iTween.MoveTo(base.gameObject, hashtable);
	}

	/// <summary>
	/// The order matters here: m_Owner and m_startPos must be set before CreatePath reads them, and
	/// CreatePath must fill m_Localpath before StartPath hands it to iTween.
	/// </summary>
	public void InitWithPos()
	{
		GameSceneMainGame gameSceneMainGame = (GameSceneMainGame)GameSceneManager.Singleton().mCurrentLevel;
		GameCarPlayer m_GameCarPlayer = gameSceneMainGame.m_GameCarPlayer;
		this.m_carMoveSpeed = m_GameCarPlayer.mCurrenMoveSpeed;
		this.m_Owner = m_GameCarPlayer.gameObject;
		this.m_startPos = m_GameCarPlayer.transform.localPosition;
		base.transform.position = m_GameCarPlayer.transform.position;
		LogManager.Log("导弹初始的位置" + this.m_startPos);
		this.CreatePath();
		this.StartPath();
	}

	protected override void Update()
	{
		// Update does nothing until the path tween has ended and no chase tween is running. Each
		// chase aims at the car's current x and z at a fixed height of 7.
		if (!this.pathEnd || !this.moveEnd)
		{
			return;
		}
		GameSceneMainGame gameSceneMainGame = (GameSceneMainGame)GameSceneManager.Singleton().mCurrentLevel;
		GameCarPlayer m_GameCarPlayer = gameSceneMainGame.m_GameCarPlayer;
		Hashtable hashtable = new Hashtable();
		hashtable.Add("position", new Vector3(m_GameCarPlayer.transform.position.x, 7f, m_GameCarPlayer.transform.position.z));
		hashtable.Add("orienttopath", true);
		hashtable.Add("time", 0.5f);
		hashtable.Add("easeType", iTween.EaseType.easeInOutSine);
		hashtable.Add("oncomplete", "OnMoveEnd");
		hashtable.Add("oncompleteparams", "end");
		hashtable.Add("oncompletetarget", base.gameObject);
		iTween.MoveTo(base.gameObject, hashtable);
		LogManager.Log("车的位置" + this.m_Owner.transform.position);
		LogManager.Log("导弹位置" + base.transform.position);
		// This flag is cleared so that Update starts no second tween until OnMoveEnd sets it back.
		this.moveEnd = false;
	}

	private void OnMoveEnd(string s)
	{
		this.moveEnd = true;
	}

	/// <summary>
	/// Both lists are cleared first, so calling this again rebuilds the path instead of adding to
	/// it.
	/// </summary>
	private void CreatePath()
	{
		if (this.m_path.Count > 0)
		{
			this.m_path.Clear();
		}
		if (this.m_Localpath.Count > 0)
		{
			this.m_Localpath.Clear();
		}
		for (int i = 0; i < this.pathZ.Count; i++)
		{
			// Each point is the start position plus the offset times pathRate. For example, with
			// pathRate 1, index 1 gives m_startPos + (80, 2, -205).
			float num = this.m_startPos.x + this.pathX[i] * this.pathRate;
			float num2 = this.m_startPos.y + this.pathY[i] * this.pathRate;
			float num3 = this.m_startPos.z + this.pathZ[i] * this.pathRate;
			this.m_Localpath.Add(new Vector3(num, num2, num3));
			// m_path gets the same point passed through the owner's TransformPoint, while the raw
			// sum goes into m_Localpath.
			Vector3 vector = this.m_Owner.transform.TransformPoint(new Vector3(num, num2, num3));
			this.m_path.Add(vector);
		}
	}

	public void HitTrigger(GamePropsTrigger Target)
	{
		// The m_IsDestroy flag makes repeated hits during the three-second wait do nothing.
		if (this.m_IsDestroy)
		{
			return;
		}
		this.m_Effect.ShowDestroyEffect();
		this.m_Mesh.gameObject.SetActive(false);
		this.m_IsDestroy = true;
		base.StartCoroutine(this.WaitDestroy());
		base.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_ACTIVE_PROPS, this.m_CacheSendInfo);
	}

	private IEnumerator WaitDestroy()
	{
		yield return new WaitForSeconds(3f);
		this.DestroySelf();
		yield break;
	}

	/// <summary>
	/// Restores the flags and mesh before handing the object back, so a reused missile starts
	/// visible and hittable.
	/// </summary>
	private void DestroySelf()
	{
		this.m_IsDestroy = false;
		this.pathEnd = false;
		this.m_Mesh.gameObject.SetActive(true);
		GamePropsManager.Singleton().DestroyProps(this);
	}

	private void OnDrawGizmos()
	{
		if (this.m_Localpath.Count > 0)
		{
			iTween.DrawPath(this.m_Localpath.ToArray());
		}
	}

	private void AnimationUpdate(bool f)
	{
		LogManager.Log("update :" + f);
	}

	private void AnimationStart(float f)
	{
		LogManager.Log("start :" + f);
	}

	private void AnimationEnd(string f)
	{
		LogManager.Log("end : " + f);
		this.pathEnd = true;
	}
}
