/*
 * Rotates activity banners through a fixed set of sprite slots using position tweens. Start hides
 * the parent when activity ads are off, schedules NextShow for one second later and caches each
 * slot's TweenPosition. NextShow removes banners whose activity is finished and hides the parent
 * when none remain. Otherwise it advances the index, gives the next name to the next slot and
 * restarts every tween. OnAniOver schedules the next show for seven seconds later and
 * ResetNextShow for one second later. ResetNextShow parks the upcoming slot at y 262 to slide down
 * to 0, while the current slot slides from 0 to -262.
 */
using UnityEngine;
using System.Collections.Generic;

public class UICareerMapActivityAni : MonoBehaviour {
	public string[] SpriteName;
	public UISprite[] SpriteList;

	private List<string> mSpriteName;
	
	private List<TweenPosition> mAniList = new List<TweenPosition>();
	// Use this for initialization
	private int mCurrentIndex = -1;
	void Start () {
		if (!DataConfigGame.IsOpenActivityAD){
			base.transform.parent.gameObject.SetActive(false);
		}
		// The invoke fires one second later, after the rest of Start has filled mSpriteName and
		// mAniList.
		Invoke("NextShow",1);
		mSpriteName = new List<string>(SpriteName);
		for (int i = 0 ; i < SpriteList.Length ; i++){
			mAniList.Add(SpriteList[i].GetComponent<TweenPosition>());
		}
	}
	public void OnAniOver(){
		Invoke("NextShow",7);
		Invoke("ResetNextShow",1);
	}

	void ResetNextShow(){
		// With 2 slots and mCurrentIndex 0, slot 1 is moved above the view and tweens from 262 to
		// 0, while slot 0 tweens from 0 down to -262.
		SpriteList[(mCurrentIndex + 1)%SpriteList.Length].transform.localPosition = new Vector3(0,262,0);
		mAniList[(mCurrentIndex + 1)%mAniList.Count].from = new Vector3(0,262,0);
		mAniList[(mCurrentIndex + 1)%mAniList.Count].to = new Vector3(0,0,0);
		mAniList[mCurrentIndex%mAniList.Count].from = new Vector3(0,0,0);
		mAniList[mCurrentIndex%mAniList.Count].to = new Vector3(0,-262,0);
	}
	void NextShow () {
		InitSpriteName();
		if (mSpriteName.Count <= 0){
			base.transform.parent.gameObject.SetActive(false);
			return;
		}
		mCurrentIndex++;

		// Slots and names wrap independently. With 2 slots and 3 names, index 3 uses slot 1 and
		// name 0.
		SpriteList[mCurrentIndex%SpriteList.Length].spriteName = mSpriteName[mCurrentIndex%mSpriteName.Count];
		SpriteList[mCurrentIndex%SpriteList.Length].enabled = true;
		for (int j = 0 ; j < mAniList.Count; j++){
			mAniList[j ].ResetToBeginning();
			mAniList[j ].PlayForward();
		}
	}
	public string GetCurrentSprite()
	{
		return mSpriteName[mCurrentIndex%mSpriteName.Count];
	}

	void InitSpriteName()
	{
		// Each finished activity's banner is removed once. The Contains check makes repeated calls
		// do nothing further.
		if (mSpriteName.Contains("CarrerMap_Activity_0") && ActivityDataManager.Instance.GetRechargeFinished()){
			mSpriteName.Remove("CarrerMap_Activity_0");
		}

		if (mSpriteName.Contains("CarrerMap_Activity_1") && ActivityDataManager.Instance.GetGoodCarFinished()){
			mSpriteName.Remove("CarrerMap_Activity_1");
		}

		if (mSpriteName.Contains("CarrerMap_Activity_2") && ActivityDataManager.Instance.GetGoldFinished()){
			mSpriteName.Remove("CarrerMap_Activity_2");
		}

		if (mSpriteName.Contains("CarrerMap_Activity_3") && ActivityDataManager.Instance.GetLimitedBuyingFinished()){
			mSpriteName.Remove("CarrerMap_Activity_3");
		}

		if (mSpriteName.Contains("CarrerMap_Activity_4") && ActivityDataManager.Instance.GetPaintFinished()){
			mSpriteName.Remove("CarrerMap_Activity_4");
		}
	}
}
