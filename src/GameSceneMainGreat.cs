/*
 * Runs the race normally while ACTIVITY_TYPE_BIG_AWARD is open, and otherwise replaces the normal
 * result flow with a cross-server transfer to a fixed level. UpdateInstanceResult shows a one-shot
 * tip after the race ends. ClickReturn sends the transfer request, and OnHandleEnterScene loads
 * the fixed level when the enter-scene reply arrives. Two flags carry the state across these
 * calls: mIsOpenTransferScene marks that the tip was shown, and mIsSendTransferScene marks that
 * the request was sent. OnHandleReLogin clears both if the connection drops after the tip opened.
 */
using zenvodor.app.scene;
using zenvodor.app.activity;
using UnityEngine;

public class GameSceneMainGreat : GameSceneMainGame
{
	/// <summary>
	/// Set when the return tip is shown; it keeps the tip from reopening and makes a relogin skip
	/// the base handler.
	/// </summary>
	private bool mIsOpenTransferScene = false;
	private bool  mIsSendTransferScene = false;
	
	public GameSceneMainGreat()
		: base() 
	{
	}
	
	protected override object OnListenGameOver(object pSender)
	{
        if( DataUserManager.Singleton().GetUserActivity().IsRaceOpen( ActivityType.ACTIVITY_TYPE_BIG_AWARD ) )
		{
			base.OnListenGameOver(pSender);
		}
		return null;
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
	
	protected override void UpdateInstanceResult()
	{
		// If either condition holds, the base settlement runs; only when both fail does the scene
		// take the standalone tip path below.
		if ( ka != null || DataUserManager.Singleton().GetUserActivity().IsRaceOpen( ActivityType.ACTIVITY_TYPE_BIG_AWARD ) )
		{
			base.UpdateInstanceResult() ;
		}
		else//单机场景
		{
			if ( mIsGameEnd && 
			 	!mIsOpenTransferScene && 
			 	!NetReLoginFlow.Singleton().GetIsRelogin() )
			{
				mIsOpenTransferScene = true ;
				SendEvent( GameEvent.UIEvent.EVENT_UI_SHOW_UITIP , new UITipShowInfo(

				Localization.Get( "RACE_CONTROL_12" , true )

				, Localization.Get( "MainGameHint_5" , true ) , new string[]{Localization.Get("COMMON_KNOW",true)}, 
				
				null , ClickReturn, null , true , true ) ) ;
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
	
	private object OnHandleEnterScene( object pSender )
	{
		// Enter-scene replies that arrive during a relogin, or that ClickReturn did not ask for,
		// are ignored.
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
		return null ;
	}

}
