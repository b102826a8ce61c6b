/*
 * Joins a PVP group when the panel wakes and leaves it when the player returns. Join and quit use
 * the same group-operator message, and its operator type picks which one. While enabled, the panel
 * listens for group-add and enter-scene replies. The enter-scene reply passes the stored user ID
 * list and position to the MainPVP component on the scene object named Main, which starts the
 * race. Starting is only a transfer request to a fixed scene type, so the race begins when the
 * server's enter-scene reply arrives.
 */
using UnityEngine;

using static zenvodor.protocol.c2ss;
using zenvodor.protocol;
using System.Collections.Generic;
using zenvodor.app.scene;
using static zenvodor.protocol.ss2c;

public class UIRacing_PVP_Room : UIBase {

	public UIButton mStartButton;
	public UILabel m_UserInfo;
	int PosID;
	List<uint> UserIDList = new List<uint>();

	public List<UILabel> mUserList = new List<UILabel>();
	void OnEnable()
	{
		RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_PVP_GROUP_ADD, OnHandleReceivePVPInfo);
		RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleRepEnterSceneBase);
	}
	void OnDisable()
	{
		UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_PVP_GROUP_ADD, OnHandleReceivePVPInfo);
		UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleRepEnterSceneBase);
	}
	void Awake()
	{
		// Awake runs once per instance, so the join request is sent only once, even if the panel
		// is later disabled and enabled again.
		SendJoin();
	}
	void OnClickReturn()
	{
		LogManager.Log("返回！");
		// The panel is hidden before the quit request goes out, and nothing waits for a reply to
		// the quit.
		SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI,"UIRacing_PVP_Room");
		SendQuit();
	}


	private object OnHandleReceivePVPInfo(object pSender)
	{
		return null;
	}

	int GetPosID(uint[] IdList,uint ID)
	{
		for (int i = 0; i < IdList.Length; i++) 
		{
			if(ID == IdList[i])
			{
				return i;
			}
		}
		return IdList.Length;
	}

	void RefreshList()
	{
		for (int i = 0; i < UserIDList.Count; i++) 
		{
			mUserList[i].text = UserIDList[i].ToString();
		}
		for (int i = UserIDList.Count; i < mUserList.Count; i++) 
		{
			mUserList[i].text = string.Empty;
		}
	}

	void ClickStartGame()
	{
		ReqTransferScene();
	}

	private object OnHandleRepEnterSceneBase(object pSender)
	{
		LogManager.Log(PosID);
		// Both values are passed as they stand when the reply arrives; this class's shown code
		// never refills UserIDList or sets PosID.
		GameObject.Find("Main").GetComponent<MainPVP>().StartGame(UserIDList, PosID);
		return null;
	}

	protected void ReqTransferScene()
	{
		ReqTransfer req = new ReqTransfer();
		req.dst_scene_type_idx = 600001;
		SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER, req);
	}

	private void SendQuit()
	{
		ReqGroupOperator req = new ReqGroupOperator();
		req.operator_type = GroupOPType.GROUP_QUIT;
		SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_GROUP_OPERATOR, req);
	}

	private void SendJoin()
	{
		ReqGroupOperator req = new ReqGroupOperator();
		req.operator_type = GroupOPType.GROUP_ADD;
		SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_GROUP_OPERATOR, req);
	}
}
