/*
 * Drives one node on the career map. ShowCurrentRaceInfo shows the portrait of the first friend
 * returned for this level, if any. It then chooses between a lock panel, a panel of up to five
 * stars and a full-score panel, and marks canEntry. When the node's record matches the race the
 * user just played (playedEleInfo), the stars or sprite animation replay and the played info is
 * cleared after 1.5 s. A newly unlocked node blocks the scroll view behind a Mask until the unlock
 * coroutine finishes. UnlockReady then restores input and passes the node position toPos to
 * readyCallBack. While the node is enabled, the portrait is refreshed whenever the loaded-portrait
 * event fires.
 */
using UnityEngine;
using System.Collections;
using zenvodor.app.unit;
using System.Collections.Generic;

public class UIShowMapNodeInfo : Controller 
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
    /// 显示玩家头像
    /// </summary>
    public GameObject iconPanel;
    public GameObject showPlayerButton;
    public UITexture iconTexture;
    /// <summary>
    /// 解锁光效
    /// </summary>
    public GameObject unlockEffect;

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
    /// ID of the friend whose portrait is shown. OnHandleLoadedPortrait reads it, and it keeps its
    /// last value when no friend is found.
    /// </summary>
    private uint playerID;

    /// <summary>
    /// 存储父节点的_ScrollView组件引用
    /// </summary>
    private UIScrollView parentScrollView;
    /// <summary>
    /// Race the user last played, compared by instance_id to decide whether this node replays its
    /// result animation; when it is null, the unlock wait drops to zero.
    /// </summary>
    private CarrerClientEle preEle;
    private Vector3 toPos;
    /// <summary>
    /// Called from UnlockReady with toPos, the map position of this node's level.
    /// </summary>
    public RegistFunction readyCallBack;
    /// <summary>
    /// 解锁光效持续时间
    /// </summary>
    private float effectDuration = 1f;

    // Use this for initialization
    void Awake()
    {
        
    }

    void Start()
    {

    }

    void Update()
    {

    }

    void OnEnable()
    {
        // Removing a freshly created delegate in OnDisable works because C# delegates compare
        // equal when their method and target match. Each enable therefore adds one handler and
        // each disable removes it.
        RegistEvent(GameEvent.EventTencent.Event_Tencent_REP_LoadedPortrait, new RegistFunction(OnHandleLoadedPortrait));
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.EventTencent.Event_Tencent_REP_LoadedPortrait, new RegistFunction(OnHandleLoadedPortrait));
    }

    #region 显示当前赛事状态
    /// <summary>
    /// 把当前赛事地图节点摆放完毕
    /// </summary>
    /// <param name="curLevel"></param>
    public void ShowCurrentRaceInfo(LevelDataInfo curLevel, CarrerClientEle ele, int StarCount, bool isLevelOpen)
    {
        if (curLevel == null)
        {
            LogManager.Log("当前关卡数据为空！");
            return;
        }

        // Only the first friend in the list is shown, and an empty list hides the portrait panel.
        List<FriendInfo> list = FriendsDataManager.Instance.GetSatisfyScenePlayer(curLevel.ID);

        if (list.Count > 0)
        {
            playerID = list[0].char_idx;

            iconPanel.SetActive(true);
            // A null result keeps the current texture; the image can still be set later through
            // OnHandleLoadedPortrait.
            Texture2D texture = LoadingPortraitToLocation.Singleton().LoadingPictureByUserIdWithReturn(playerID);
            if (texture != null)
            {
                iconTexture.mainTextureUnconvertedMaterial = texture;
            }
        }
        else
        {
            iconPanel.SetActive(false);
        }
        preEle = DataUserManager.Singleton().GetUserInstance().playedEleInfo;

        #region 判定显示状态
        // Locked: Lock icon on and Label off, with canEntry false. The audio clip is not changed
        // on this path.
        if (!isLevelOpen)//如果该赛事未开启
        {
            panel_1.SetActive(true);
            panel_2.SetActive(false);
            panel_3.SetActive(false);
            panel_1.transform.FindChild("Lock").gameObject.SetActive(true);
            panel_1.transform.FindChild("Label").gameObject.SetActive(false);
            this.canEntry = false;
        }
        else
        {
            if (ele == null || ele.times == 0)//如果服务器无记录数据
            {
                canEntry = false;
                if (DataUserManager.Singleton().GetUserInstance().IsNewLevel(curLevel.ID))//该关卡是通过解开这一赛事而解锁的
                {
                    GetComponent<BoxCollider>().enabled = false;
                    panel_1.SetActive(true);
                    panel_2.SetActive(false);
                    panel_3.SetActive(false);
                    panel_1.transform.FindChild("Lock").gameObject.SetActive(true);
                    panel_1.transform.FindChild("Label").gameObject.SetActive(false);
                    // The label is filled while hidden, so it already reads ExType when the unlock
                    // coroutine shows it.
                    panel_1.transform.FindChild("Label").GetComponent<UILabel>().text = curLevel.ExType.ToString();

                    // Here the scroll view is three levels up; UnlockReady looks it up the same
                    // way if this path did not run.
                    parentScrollView = transform.parent.parent.parent.GetComponent<UIScrollView>();
                    parentScrollView.enabled = false;

                    mask = OtherTool.GetChildWithName("Mask", parentScrollView.transform.parent).gameObject;
                    mask.SetActive(true);

                    toPos = curLevel.position;

					// Only ExType values with remainder 1 (1, 7, 13, ...) unlock at once. For any
					// other value the node stays locked behind the mask until UnLockLevelCallBack
					// is called.
					if (curLevel.ExType % 6 == 1)
                    {//非剧情关
                        UnLockLevelCallBack(null);
                    }
                }
                else
                {
                    // Open but unplayed uses the same lock panel, with the Lock icon hidden and
                    // the ExType label visible.
                    panel_1.SetActive(true);
                    panel_2.SetActive(false);
                    panel_3.SetActive(false);
                    panel_1.transform.FindChild("Lock").gameObject.SetActive(false);
                    panel_1.transform.FindChild("Label").gameObject.SetActive(true);
                    panel_1.transform.FindChild("Label").GetComponent<UILabel>().text = curLevel.ExType.ToString();
                    this.canEntry = true;
                }
            }
            else
            {
                panel_1.SetActive(false);

                // A perfect score uses panel_3 and its sprite; any lower count uses the numbered
                // children of panel_2.
                if (ele.pass_info.star == 5)
                {
                    panel_2.SetActive(false);
                    panel_3.SetActive(true);
                    panel_3.transform.FindChild("Label").GetComponent<UILabel>().text = curLevel.ExType.ToString();

                    // A matching instance_id means this record is the race just finished. The
                    // animated sprite replaces the static one and starts after 1.5 s.
                    if (preEle != null && ele.pass_info.instance_id == preEle.pass_info.instance_id)
                    {//刚播放完通关信息
                        GameObject item = panel_3.transform.FindChild("SpriteAni").gameObject;
                        item.SetActive(true);
                        panel_3.transform.FindChild("Sprite").gameObject.SetActive(false);

                        toPos = curLevel.position;

                        // toPos is set here and on the new-level unlock path before readyCallBack
                        // receives it.
                        StartCoroutine(DelayToShowPlayedInfo(1.5f, item));
                    }
                    else
                    {
                        panel_3.transform.FindChild("SpriteAni").gameObject.SetActive(false);
                        panel_3.transform.FindChild("Sprite").gameObject.SetActive(true);
                    }
                }
                else
                {
                    panel_2.SetActive(true);
                    panel_3.SetActive(false);

                    panel_2.transform.FindChild("Label").GetComponent<UILabel>().text = curLevel.ExType.ToString();
                    if (preEle != null && ele.pass_info.instance_id == preEle.pass_info.instance_id)
                    {//刚播放完通关信息
                        // Children "1" to "5" are shown up to the star count and hidden above it,
                        // so 3 stars shows 1, 2 and 3 and hides 4 and 5. In this branch the shown
                        // children also get their scale tween enabled.
                        for (int i = 1; i <= 5; i++)
                        {
                            if (i <= ele.pass_info.star)
                            {
                                GameObject item = panel_2.transform.FindChild("" + i).gameObject;
                                item.SetActive(true);
                                TweenScale_Extern tweenScale = item.GetComponent<TweenScale_Extern>();
                                tweenScale.enabled = true;
                            }
                            else
                            {
                                panel_2.transform.FindChild("" + i).gameObject.SetActive(false);
                            }
                        }
                    }
                    else
                    {
                        for (int i = 1; i <= 5; i++)
                        {
                            if (i <= ele.pass_info.star)
                            {
                                panel_2.transform.FindChild("" + i).gameObject.SetActive(true);
                            }
                            else
                            {
                                panel_2.transform.FindChild("" + i).gameObject.SetActive(false);
                            }
                        }
                    }
                    // Started for every result below five stars, so the user's played info is
                    // cleared after 1.5 s even when nothing animates.
                    StartCoroutine(DelayToShowPlayedInfo(1.5f, null));
                }
                // SetAudioClip is not called on these paths; the click sound is reassigned only in
                // UnlockReady.
                this.canEntry = true;
            }
        }
        #endregion
    }
    #endregion

    #region 解锁
    /// <summary>
    /// Has the same object-in, object-out shape as the RegistFunction handlers in this class. arg
    /// is ignored and null is returned.
    /// </summary>
    public object UnLockLevelCallBack(object arg)
    {
        LogManager.Log("解锁新赛事");
        StartCoroutine(DeleyUnlockLevel());

        return null;
    }

    System.Collections.IEnumerator DeleyUnlockLevel()
    {
        // No wait when no race was just played; otherwise 2 s pass before the effect starts.
        yield return new WaitForSeconds(preEle == null ? 0 : 2);

        this.unlockEffect.SetActive(true);
        EffectHelper.play(unlockEffect);

        panel_1.transform.FindChild("Lock").gameObject.SetActive(false);
        panel_1.transform.FindChild("Label").gameObject.SetActive(true);

        SoundManager.Singleton().m_SoundEffect.Play("Sound_Unlock");

        // The effect gets a fixed 2 s before the node is released, independent of the
        // effectDuration field.
        yield return new WaitForSeconds(2f);

        this.UnlockReady();
    }

    System.Collections.IEnumerator DelayToShowPlayedInfo(float delayTime, GameObject item)
    {
        yield return new WaitForSeconds(delayTime);

        // item is null for results below five stars, where only the played info is cleared.
        if (item != null)
        {
            item.GetComponent<UISpriteAnimation>().enabled = true;
        }

        DataUserManager.Singleton().GetUserInstance().ClearCareerPlayedInfo();
    }

    /// <summary>
    /// Unlike the other map button, panel_1 stays on here, now with the Lock hidden and the Label
    /// shown by DeleyUnlockLevel.
    /// </summary>
    void UnlockReady()
    {
        panel_1.SetActive(true);
        panel_2.SetActive(false);
        panel_3.SetActive(false);

        GetComponent<BoxCollider>().enabled = true;
        if (parentScrollView == null)
        {
            parentScrollView = transform.parent.parent.parent.GetComponent<UIScrollView>();
        }
        parentScrollView.enabled = true;

        unlockEffect.SetActive(false);
        // The mask may not have been found during setup, so it is looked up again here.
        if (mask == null)
        {
            mask = OtherTool.GetChildWithName("Mask", parentScrollView.transform.parent).gameObject;
        }
        mask.SetActive(false);

        // After the unlock info is cleared, setting canEntry true lets SetAudioClip switch to the
        // enterable clip.
        DataUserManager.Singleton().GetUserInstance().ClearLevelUnLockInfo();
        this.canEntry = true;
        SetAudioClip();

        // toPos is the level position saved when the unlock was set up. If this method runs
        // without that setup, toPos keeps its last value, which starts as the zero vector.
        if (readyCallBack != null)
        {
            readyCallBack(toPos);
        }
    }
    #endregion


    #region 设置赛事声音
    void SetAudioClip()
    {
        UIPlaySound uiSound = this.gameObject.GetComponent<UIPlaySound>();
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

    private object OnHandleLoadedPortrait(object vArg)
    {
        // Fetches by playerID and ignores the event argument, so every enabled node refreshes its
        // portrait on any portrait load.
        Texture2D texture = GetPortraitFile.Singleton().GetWithId(playerID);
        if (texture != null)
        {
            iconTexture.mainTextureUnconvertedMaterial = texture;
        }
        return null;
    }
}
