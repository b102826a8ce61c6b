/*
 * Uses the same transfer flow for the league race. While ACTIVITY_TYPE_BIG_LEAGUE is open, the
 * base game-over and settlement logic run unchanged; once it is closed, the end of the race shows
 * a single tip instead. Confirming the tip sends a transfer request and sets mIsSendTransferScene.
 * The later enter-scene reply then loads a fixed level and opens the main interface plus the
 * league panel. OnHandleReLogin treats a disconnect after the tip opened as part of the transfer,
 * clearing both flags rather than calling the base handler.
 */
using zenvodor.app.scene;
using zenvodor.app.activity;
using UnityEngine;

public class GameSceneMainLeague : GameSceneMainGame
{
	/// <summary>
	/// Set only in ClickReturn; OnHandleEnterScene acts on an enter-scene reply only while this is
	/// true.
	/// </summary>
	private bool mIsSendTransferScene = false;
	private bool mIsOpenTransferScene = false;
	
	public GameSceneMainLeague()
		: base() 
	{
	}
	
	protected override void OnEnable()
	{
		base.OnEnable() ;
		RegistEvent( GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene ) ;
	}
	
	protected override void OnDisable()
	{
		base.OnDisable() ;
		UnRegistEvent( GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE , OnHandleEnterScene ) ;
		
		return ;
	}
	/// <summary>
	/// Ons the handle re login.
	/// 说明: 在跨服过程中断开连接重新进入异步做处理，不跳异常
	/// </summary>
	/// <returns>The handle re login.</returns>
	/// <param name="pSender">P sender.</param>
	protected override object OnHandleReLogin(object pSender)
	{
		if ( !mIsOpenTransferScene )
		{
			return base.OnHandleReLogin( pSender );
		}
		
		mIsOpenTransferScene = false;
   		mIsSendTransferScene = false;//移动固定过程中断开的处理
   		
		return null ;
	}
	
	
	protected override object OnListenGameOver(object pSender)
	{
		if (DataUserManager.Singleton().GetUserActivity().IsRaceOpen(ActivityType.ACTIVITY_TYPE_BIG_LEAGUE))
		{
			base.OnListenGameOver(pSender);
		}
		// When the league is closed, the game-over event is swallowed, so the base result handling
		// does not run.
		return null;
	}

	protected override void UpdateInstanceResult()
	{
		if ( ka != null || DataUserManager.Singleton().GetUserActivity().IsRaceOpen( ActivityType.ACTIVITY_TYPE_BIG_LEAGUE ) )
		{
			base.UpdateInstanceResult();
		}
		//在跨服时候不弹出结算，倒计时，replay
		else
		{
			if (mIsGameEnd &&
			 	!mIsOpenTransferScene &&
			 	!NetReLoginFlow.Singleton().GetIsRelogin())
			{
				// Set before the tip is shown, so later calls that still see mIsGameEnd true do
				// not open another tip.
				mIsOpenTransferScene = true ;
				SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(

		                Localization.Get("RACE_CONTROL_12", true)

		                , Localization.Get("MainGameHint_5", true), new string[] { Localization.Get("COMMON_KNOW", true) },

		                null, ClickReturn, null, true, true));
			}
		}
	}
	
			
	private void ClickReturn( int index , object vObj )
	{
		mIsSendTransferScene = true ;
		//请求跨服传送
		zenvodor.protocol.c2ss.ReqTransfer tRepTransfer = new zenvodor.protocol.c2ss.ReqTransfer ( ) ;

		SendEvent( GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER , tRepTransfer ) ;
		return ;
	}
	
	private object OnHandleEnterScene( object pSender )
	{
		if( NetReLoginFlow.Singleton().GetIsRelogin() )
		{
			return null ;
		}
		
		if( !mIsSendTransferScene )
		{
			return null ;
		}

		DataLevelSendInfo lInfo = new DataLevelSendInfo() ;
		lInfo.ID = 1000 ;
		lInfo.MainType = 13 ;
		lInfo.SubType = 0 ;
		lInfo.MapPrefab = "Scene_0_1" ;
		SendEvent( GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL , lInfo );
		SendEvent( GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainInterface" );
		SendEvent( GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIBigLeague" );
		return null ;
	}

}
