/*
 * Defines UI event codes as public uint instance fields, so each EventUI object carries its own
 * writable copy and code needs an instance to read them. Values run from 0 to 260 with gaps, such
 * as 12, 18, 19 and 25 to 31 left unassigned, and no value repeats.
 */
using UnityEngine;
public class EventUI
{
	public uint EVENT_UI_SHOW_UI = 0;
	public uint EVENT_UI_HIDE_UI = 1;
	public uint EVENT_UI_COULD_TOUCH = 2;
	public uint EVENT_UI_COULD_NOT_TOUCH = 3;
	public uint EVENT_UI_ALL_COULD_TOUCH = 4;
	public uint EVENT_UI_ALL_COULD_NOT_TOUCH = 5;
	public uint EVENT_UI_DESTROY_ALL_UI = 6;
	public uint EVENT_UI_LOADING_LOAD_STATE_CHANGE = 7;
	public uint EVENT_UI_LOADING_LOAD_PROGRESS_CHANGE = 8;
	public uint EVENT_UI_SHOW_LOADING_BLOCK = 9;
	public uint EVENT_UI_HIDE_LOADING_BLOCK = 10;
	public uint EVENT_UI_SHOW_LOADING_GAMESTATE_CHANGE = 11;
	public uint EVENT_UI_SHOW_UITIP = 13;
	public uint EVENT_UI_HIDE_UITIP_BY_TAG = 14;
	public uint EVENT_UI_SHOW_UITIPTEXT = 15;
	public uint EVENT_UI_HIDE_UITIPTEXT = 16;
	public uint EVENT_UI_SHOW_UITIPTEXTPOS = 17;
	public uint EVENT_UI_SHOW_LOADING_GAME = 20;
	public uint EVENT_UI_HIDE_LOADING_GAME = 21;
	public uint EVENT_UI_CLICK_BUTTON = 22;
	public uint EVENT_UI_SHOW_LOADING_TRANSPARENT = 23;
	public uint EVENT_UI_HIDE_LOADING_TRANSPARENT = 24;
	public uint EVENT_UI_SHOW_GAME_PRE_CONTINUE = 32;
	public uint SCROLL_VIEW_DRAGED = 33;
	public uint EVENT_UI_CHANGE_PROFILE_TAG = 34;
	public uint EVENT_UI_TYPEWRITER_FINISH = 80;
	public uint EVENT_UI_ENABLE_UI_EVENT = 81;
	public uint EVENT_UI_DISABLE_UI_EVENT = 82;
	/// <summary>
	/// 153 and the 256 to 260 group sit far above the rest, but every code here stays below 2001,
	/// the smallest value in EventWeb, so the two classes never share a number.
	/// </summary>
	public uint EVENT_UI_SHOW_UI_SCENE = 153;
	public uint EVENT_UI_CHANGE_IOSACCOUNT_LOGIN_PAGE = 256;
	public uint EVENT_UI_SHOW_UIWebView = 257;
	public uint EVENT_UI_REFRESH_CAR_CHALLENGE = 259;
	public uint EVENT_UI_CHANGE_HONGKONG_ACCOUNT_PAGE = 260;
}
