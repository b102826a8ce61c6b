/*
 * Drives one node on the career map. ShowStar fills the race name and unlock text, decides whether
 * the reward icon strip replaces some labels, and, by node type and play count, activates either
 * the star display or the unlock display. It also records in m_CanEnter whether the node can be
 * entered. ClickLevelButton passes that flag to the parent page manager, and SetAudioClip uses it
 * to pick the click sound.
 */
using UnityEngine;

public class UICareerMapNodeControl : MonoBehaviour
{
    private void Start()
    {
        // Start takes the first UICareerMapNode_IconManager on this object or its children,
        // replacing any value set in the inspector. InitCarIcon relies on this field.
        this.mIconManager = base.gameObject.GetComponentInChildren<UICareerMapNode_IconManager>();
    }

    private void SetIsEnableCarIcon(bool IsEnable)
    {
        // Labels listed in mDisableObjectWithCar are switched off while the car icon shows and
        // back on when it hides, so the two never appear together.
        for (int i = 0; i < this.mDisableObjectWithCar.Length; i++)
        {
            this.mDisableObjectWithCar[i].enabled = !IsEnable;
        }
        this.mCarIcon.SetActive(IsEnable);
    }

    private void InitCarIcon(LevelDataInfo CurrentLevelData, int StarCount)
    {
        // Stars is unsigned, and widening it to long compares it with the int StarCount without
        // wraparound. For example, with Stars 3, a StarCount of 2 shows the reward icons, while a
        // StarCount of 3 or an empty RewardParam_Type hides them.
        if (StarCount < (long)((ulong)CurrentLevelData.Stars) && CurrentLevelData.RewardParam_Type != null && CurrentLevelData.RewardParam_Type.Length > 0)
        {
            this.SetIsEnableCarIcon(true);
            this.mIconManager.Init(CurrentLevelData.RewardParam_Type, CurrentLevelData.RewardParam_Value);
        }
        else
        {
            this.SetIsEnableCarIcon(false);
        }
    }

    public void ShowStar(UICareerMapPageManager Father, LevelDataInfo CurrentLevelData, ECareerMapNodeType NodeType, int StarCount, int PlayCount, RegistFunction Callbcak = null)
    {
        this.raceNameLabel.text = CurrentLevelData.Name;
        this.LevelIndexID = CurrentLevelData.ID;
        this.m_Father = Father;
        this.unlockIntroLabel.text = CurrentLevelData.RewardParam_Info;
        this.InitCarIcon(CurrentLevelData, StarCount);
        // Only Lock leaves the node closed. None and LastLevel show stars once played (PlayCount
        // above 0) and the unlock display otherwise; the fourth argument to ShowStarAni is true
        // only for LastLevel. A NodeType outside these four cases keeps whatever m_CanEnter held
        // before.
        switch (NodeType)
        {
            case ECareerMapNodeType.None:
                if (PlayCount > 0)
                {
                    this.m_StarControl.gameObject.SetActive(true);
                    this.m_StarControl.ShowStarAni((int)CurrentLevelData.ExType, StarCount, (int)CurrentLevelData.Stars, false, Callbcak);
                }
                else
                {
                    this.m_UnlockControl.gameObject.SetActive(true);
                    this.m_UnlockControl.SetShowAni((int)CurrentLevelData.ExType, (int)CurrentLevelData.Stars, NodeType, CurrentLevelData.ID);
                }
                this.m_CanEnter = true;
                break;
            case ECareerMapNodeType.LastLevel:
                if (PlayCount > 0)
                {
                    this.m_StarControl.gameObject.SetActive(true);
                    this.m_StarControl.ShowStarAni((int)CurrentLevelData.ExType, StarCount, (int)CurrentLevelData.Stars, true, Callbcak);
                }
                else
                {
                    this.m_UnlockControl.gameObject.SetActive(true);
                    this.m_UnlockControl.SetShowAni((int)CurrentLevelData.ExType, (int)CurrentLevelData.Stars, NodeType, CurrentLevelData.ID);
                }
                this.m_CanEnter = true;
                break;
            case ECareerMapNodeType.Lock:
                this.m_UnlockControl.gameObject.SetActive(true);
                this.m_UnlockControl.SetShowAni((int)CurrentLevelData.ExType, (int)CurrentLevelData.Stars, NodeType, CurrentLevelData.ID);
                this.m_CanEnter = false;
                break;
            case ECareerMapNodeType.UnLock:
                this.m_UnlockControl.gameObject.SetActive(true);
                this.m_UnlockControl.SetShowAni((int)CurrentLevelData.ExType, (int)CurrentLevelData.Stars, NodeType, CurrentLevelData.ID);
                this.m_CanEnter = true;
                break;
        }
        // Portraits are requested only when SubType is above 1, and the showAllPlayers callback
        // routes back to the parent's InitPlayersInfo.
        this.m_portraitControl.SetShowPortiait(CurrentLevelData.SubType > 1u, this.LevelIndexID);
        this.m_portraitControl.showAllPlayers = new UICareerMapNode_Portrait.CallBackFunction(Father.InitPlayersInfo);
        // This must run after the switch because the clip follows m_CanEnter: audioClip_1 when the
        // node is enterable, audioClip_2 when it is locked.
        this.SetAudioClip();
    }

    public void ClickLevelButton()
    {
        // Locked nodes still forward the click; the parent receives m_CanEnter together with the
        // level id.
        this.m_Father.ClickNodeItem(this.LevelIndexID, this.m_CanEnter);
    }

    private void SetAudioClip()
    {
        UIPlaySound uiSound = base.gameObject.GetComponent<UIPlaySound>();
        if (this.m_CanEnter)
        {
            uiSound.audioClip = this.audioClip_1;
        }
        else
        {
            uiSound.audioClip = this.audioClip_2;
        }
    }


    public void ShowIsRotation(bool IsRotate)
    {
        for (int i = 0; i < mRotationList.Length; i++)
        {
            if (IsRotate)
            {
                mRotationList[i].PlayForward();
            }
            else
            {
                // Stopping only disables each tween, which leaves the node at the angle it had
                // reached instead of rewinding it.
                mRotationList[i].enabled = false;
            }
        }

    }

    public AudioClip audioClip_1;
    public AudioClip audioClip_2;

    public UILabel raceNameLabel;

    public UILabel unlockIntroLabel;

    public UICareerMapNode_Star m_StarControl;

    public UICareerMapNode_UnLock m_UnlockControl;

    public UICareerMapNode_Portrait m_portraitControl;

    public uint LevelIndexID;

    private UICareerMapPageManager m_Father;

    /// <summary>
    /// Starts true, so a node counts as enterable until ShowStar sets it.
    /// </summary>
    private bool m_CanEnter = true;

    public TweenRotation[] mRotationList;
    public GameObject mCarIcon;
    public UILabel[] mDisableObjectWithCar;

    public UICareerMapNode_IconManager mIconManager;
}
