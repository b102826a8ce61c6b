/*
 * Drives one career race button on the map. ShowCurrentRaceInfo loads the race image and name,
 * then picks one of three panels (locked, open but unplayed, or played with stars) and sets
 * canEntry, which SetAudioClip turns into the click sound. A level that has just been unlocked
 * runs a timed sequence instead. The button collider and the grandparent scroll view are disabled
 * and a Mask child of the scroll view's parent is shown. DeleyUnlockLevel then waits, plays the
 * unlock effect and calls UnlockReady, which restores input, switches to the unplayed panel and
 * clears the user's unlock info. parentScrollView, mask and effectDuration are set in
 * ShowCurrentRaceInfo and read later by the coroutine and UnlockReady.
 */
using UnityEngine;
using System.Collections;
using zenvodor.app.unit;
using System.Collections.Generic;


/// <summary>
/// 赛事关卡按钮控制
/// </summary>
public class UIShowCareerRaceInfo : Controller
{
    /// <summary>
    /// 赛事锁定文本
    /// </summary>
    public GameObject panel_1;
    /// <summary>
    /// 赛事无记录文本
    /// </summary>
    public GameObject panel_2;
    /// <summary>
    /// 赛事星评文本
    /// </summary>
    public GameObject panel_3;
    /// <summary>
    /// 自己按钮判定
    /// </summary>
    public GameObject introSprite;
    /// <summary>
    /// 解锁光效
    /// </summary>
    public GameObject unlockEffect;
    /// <summary>
    /// 关卡等级说明
    /// </summary>
    public UILabel introLabel;
    /// <summary>
    /// 关卡名称
    /// </summary>
    public UILabel nameLabel;
    /// <summary>
    /// 关卡图片
    /// </summary>
    public UITexture raceTexture;

    /// <summary>
    /// 可进入赛事声音
    /// </summary>
    public AudioClip audioClip_1;
    /// <summary>
    /// 锁定和其他不可进入状态声音
    /// </summary>
    public AudioClip audioClip_2;
    /// <summary>
    /// 判定是否为能进入的状态
    /// </summary>
    public bool canEntry = false;


    /// <summary>
    /// 存储遮罩，不允许操作界面
    /// </summary>
    private GameObject mask;
    /// <summary>
    /// 解锁光效持续时间
    /// </summary>
    private float effectDuration;


    /// <summary>
    /// 存储父节点的_ScrollView组件引用
    /// </summary>
    private UIScrollView parentScrollView;



	// Use this for initialization
	void Awake () 
    {
        
    }

    void Start()
    {
        // The unlock effect stays hidden until DeleyUnlockLevel turns it on after its delay.
        unlockEffect.SetActive(false);
    }

    void Update()
    {

    }
	
    #region 显示当前赛事状态
    /// <summary>
    /// 把当前赛事地图节点摆放完毕
    /// </summary>
    /// <param name="curLevel"></param>
    public void ShowCurrentRaceInfo(LevelDataInfo curLevel, CarrerClientEle currentLevelInfo , int StarCount, bool isLevelOpen)
    {
        // A null level leaves the button untouched and skips SetAudioClip, so canEntry and the
        // click sound keep their previous values.
        if (curLevel == null)
        {
            LogManager.Log("当前关卡数据为空！");
            return;
        }

        //添加赛事图片
        Texture raceImage = ResourcesManager.Singleton().LoadRaceTextureIconInResources(curLevel.MapPrefab);
        // If no icon is found, the texture already assigned in the scene is kept.
        if (raceImage != null)
        {
            raceTexture.mainTexture = raceImage;
        }
        nameLabel.text = curLevel.Name;

        #region 判定显示状态
        // Locked: the lock panel shows the required star count from Unlock_Stars, the image is
        // greyed and the name is hidden.
        if (!isLevelOpen)//如果该赛事未开启
        {
            panel_1.SetActive(true);
            panel_2.SetActive(false);
            panel_3.SetActive(false);
            panel_1.GetComponentInChildren<UILabel>().text = string.Format(Localization.Get("UICareerRaceControl4"), curLevel.Unlock_Stars);
            this.raceTexture.gameObject.GetComponent<UIWidget>().m_IsGray = true;
            nameLabel.gameObject.SetActive(false);
            canEntry = false;
        }
        else
        {
            // A record with zero plays counts as no record, so such a race shows as unplayed
            // rather than with stars.
            if (currentLevelInfo == null || currentLevelInfo.times == 0)//如果服务器无记录数据
            {
                canEntry = false;
                // canEntry stays false for the whole unlock sequence, so the locked click sound is
                // used until UnlockReady sets it true.
                if (DataUserManager.Singleton().GetUserInstance().IsNewLevel(curLevel.ID))//该关卡是通过解开这一赛事而解锁的
                {
                    panel_1.transform.FindChild("Label").GetComponent<UILabel>().text = string.Format(Localization.Get("UICareerRaceControl4"), curLevel.Unlock_Stars);
                    GetComponent<BoxCollider>().enabled = false;

                    // The scroll view is expected two levels above this button. It and the mask
                    // are stored in fields because UnlockReady re-enables them after the coroutine
                    // ends.
                    parentScrollView = transform.parent.parent.GetComponent<UIScrollView>();
                    parentScrollView.enabled = false;
                    this.raceTexture.gameObject.GetComponent<UIWidget>().m_IsGray = true;
                    panel_1.SetActive(true);
                    panel_2.SetActive(false);
                    panel_3.SetActive(false);
                    nameLabel.gameObject.SetActive(false);
                    mask = OtherTool.GetChildWithName("Mask", parentScrollView.transform.parent).gameObject;
                    mask.SetActive(true);
                    effectDuration = EffectHelper.getDuration(unlockEffect);

                    LogManager.Log("effectDuration:" + effectDuration);

                    // Delay = unlock index × (effectDuration + 0.6) + 0.6, so several buttons
                    // unlocked together play one after another. Example: index 2 with a 1.0 s
                    // effect waits 2 × 1.6 + 0.6 = 3.8 s, while index 0 waits 0.6 s.
                    StartCoroutine(DeleyUnlockLevel(DataUserManager.Singleton().GetUserInstance().GetUnlockIndex(curLevel.ID) * (effectDuration + 0.6f) + 0.6f, curLevel.ID));
                }
                else
                {
                    panel_1.SetActive(false);
                    panel_2.SetActive(true);
                    panel_3.SetActive(false);
                    canEntry = true;
                }
            }
            else
            {
                panel_1.SetActive(false);
                panel_2.SetActive(false);
                panel_3.SetActive(true);
                nameLabel.gameObject.SetActive(true);
                // Stars are lit from Star_1 up to the earned count, capped at 5. For example, star
                // = 3 turns on the first child of Star_1 through Star_3. Stars beyond the count
                // are not switched off here.
                for (int i = 1; i <= currentLevelInfo.pass_info.star && i <= 5; i++)//添加star信息
                {
                    panel_3.transform.FindChild("Star_" + i).GetChild(0).gameObject.SetActive(true);
                }

                // Only a full 5-star result shows CupSprite; any lower count shows CupSprite2.
                if (currentLevelInfo.pass_info.star == 5)
                {
                    panel_3.transform.FindChild("CupSprite").gameObject.SetActive(true);
                    panel_3.transform.FindChild("CupSprite2").gameObject.SetActive(false);
                }
                else
                {
                    panel_3.transform.FindChild("CupSprite").gameObject.SetActive(false);
                    panel_3.transform.FindChild("CupSprite2").gameObject.SetActive(true);
                }

                canEntry = true;
            }
        }
        #endregion

        // Runs after every branch so the click sound matches the canEntry value just set.
        SetAudioClip();
    }
    #endregion

    #region 解锁
    System.Collections.IEnumerator DeleyUnlockLevel(float delayTime, uint raceID)
    {
        // The first wait is the staggered delay computed in ShowCurrentRaceInfo. The second wait
        // lasts effectDuration, so UnlockReady runs as the effect finishes.
        yield return new WaitForSeconds(delayTime);

        this.unlockEffect.SetActive(true);

        panel_1.transform.FindChild("LockSprite").gameObject.SetActive(false);

        SoundManager.Singleton().m_SoundEffect.Play("Sound_Unlock");

        yield return new WaitForSeconds(effectDuration);

        this.UnlockReady(raceID);
    }

    /// <summary>
    /// Undoes the new-level setup and relies on parentScrollView and mask having been assigned on
    /// that path. ClearLevelUnLockInfo is called on the user data only once the animation is done.
    /// </summary>
    void UnlockReady(uint raceID)
    {
        panel_1.SetActive(false);
        panel_2.SetActive(true);
        panel_3.SetActive(false);

        GetComponent<BoxCollider>().enabled = true;
        parentScrollView.enabled = true;
        this.raceTexture.gameObject.GetComponent<UIWidget>().m_IsGray = false;
        nameLabel.gameObject.SetActive(true);
        unlockEffect.SetActive(false);
        mask.SetActive(false);

        DataUserManager.Singleton().GetUserInstance().ClearLevelUnLockInfo();
        canEntry = true;
        SetAudioClip();
    }
    #endregion


    #region 设置赛事声音
    /// <summary>
    /// Assumes a UIPlaySound component on the same GameObject. The enterable clip is used when
    /// canEntry is true, the locked clip otherwise.
    /// </summary>
    void SetAudioClip()
    {
        UIPlaySound uiSound = gameObject.GetComponent<UIPlaySound>();
        if (canEntry)
        {
            uiSound.audioClip = this.audioClip_1;
        }
        else
        {
            uiSound.audioClip = this.audioClip_2;
        }
    }
    #endregion
}
