/*
 * Shows a rotating set of reward icons, one per child TweenAlpha. Init loads a texture for each
 * reward type into the matching child and hides children beyond the reward list. When more than
 * one icon was filled, it starts a loop in Update that replays the next icon's alpha tween every
 * 2.85 seconds. The first icon starts fully visible and later ones start at alpha 0, so each tween
 * brings its icon up in turn. mIconCount, set by Init, is the count the loop index wraps on.
 */
using UnityEngine;

public class UICareerMapNode_IconManager : MonoBehaviour
{
    private void Awake()
    {
        // Collected once in Awake in hierarchy order, and that order decides which child shows
        // which reward.
        this.mIconList = base.transform.GetComponentsInChildren<TweenAlpha>();
    }

    public void Init(uint[] RewardType, uint[] RewardValue)
    {
        this.mIconCount = 0;
        for (int iIndex = 0; iIndex < this.mIconList.Length; iIndex++)
        {
            if (iIndex >= RewardType.Length)
            {
                this.mIconList[iIndex].gameObject.SetActive(false);
            }
            else
            {
                // RewardValue must have at least as many entries as RewardType because both are
                // read with the same index. IsHide is false only for the first slot, since
                // mIconCount is still 0 then. Example: with three rewards and four children, slots
                // 0 to 2 are filled, slot 3 is hidden, and mIconCount ends at 3.
                this.SetIconInfo(RewardType[iIndex], RewardValue[iIndex], this.mIconList[iIndex].GetComponent<UITexture>(), this.mIconCount > 0);
                this.mIconCount = iIndex + 1;
            }
        }
        this.StartAni();
    }

    private void SetIconInfo(uint RewardType, uint RewardValue, UITexture TargetIcon, bool IsHide)
    {
        // Type 5 takes its icon from the model config for RewardValue and moves this whole strip
        // to y 99, while the other listed types put it at y 64. The manager's own transform is
        // moved, not the child's, so the last slot that reaches this step decides the position.
        if (RewardType == 5u)
        {
            TargetIcon.mainTexture = ResourcesManager.Singleton().LoadIconGirlTexture(DataConfigModel.Singleton().GetModelConfigInfo(RewardValue).Icon, true);
            TargetIcon.width = 200;
            TargetIcon.height = 200;
            base.transform.localPosition = new Vector3(TargetIcon.transform.localRotation.x, 99f, 0f);
            TargetIcon.MakePixelPerfect();
        }
        else
        {
            TargetIcon.width = 200;
            TargetIcon.height = 200;
            if (RewardType == 1u)
            {
                TargetIcon.mainTexture = ResourcesManager.Singleton().LoadCarTextureIconInResources(DataConfigCar.Singleton().getCarConfigInfo(RewardValue).Icon);
                TargetIcon.width = 300;
                TargetIcon.height = 300;
            }
            else if (RewardType == 2u)
            {
                // For type 2, RewardValue is read as a JalvoLiaMainType, and Master and
                // ChallengeMaster share one texture. Any other value returns after the 200 by 200
                // size is set but before pixel-perfect sizing, position or alpha.
                switch ((JalvoLiaMainType)RewardValue)
                {
                    case JalvoLiaMainType.Master:
                        TargetIcon.mainTexture = ResourcesManager.Singleton().LoadCareerMapTextureIconInResources("Career_Map_Node_Race_Master");
                        break;
                    case JalvoLiaMainType.ChallengeMaster:
                        TargetIcon.mainTexture = ResourcesManager.Singleton().LoadCareerMapTextureIconInResources("Career_Map_Node_Race_Master");
                        break;
                    case JalvoLiaMainType.Golden:
                        TargetIcon.mainTexture = ResourcesManager.Singleton().LoadCareerMapTextureIconInResources("Career_Map_Node_Gold");
                        break;
                    case JalvoLiaMainType.PVP:
                        TargetIcon.mainTexture = ResourcesManager.Singleton().LoadCareerMapTextureIconInResources("Career_Map_Node_Race_PVP");
                        break;
                    case JalvoLiaMainType.Team:
                        TargetIcon.mainTexture = ResourcesManager.Singleton().LoadCareerMapTextureIconInResources("Career_Map_Node_Race_Team");
                        break;
                    case JalvoLiaMainType.Great:
                        TargetIcon.mainTexture = ResourcesManager.Singleton().LoadCareerMapTextureIconInResources("Career_Map_Node_Race_Great");
                        break;
                    case JalvoLiaMainType.Qualifying:
                        TargetIcon.mainTexture = ResourcesManager.Singleton().LoadCareerMapTextureIconInResources("Career_Map_Node_Race_World");
                        break;
                    default:
                        return;
                }
            }
            else if (RewardType == 3u)
            {
                TargetIcon.mainTexture = ResourcesManager.Singleton().LoadCareerMapTextureIconInResources("Career_Map_Node_Skill");
            }
            else if (RewardType == 6u)
            {
                TargetIcon.mainTexture = ResourcesManager.Singleton().LoadCareerMapTextureIconInResources("Career_Map_Node_Lottery");
            }
            else if (RewardType == 7u)
            {
                TargetIcon.mainTexture = ResourcesManager.Singleton().LoadCareerMapTextureIconInResources("Career_Map_Node_Update");
            }
            else if (RewardType == 10u)
            {
                TargetIcon.mainTexture = ResourcesManager.Singleton().LoadCareerMapTextureIconInResources("Career_Map_Node_Race_Boss");
            }
            else
            {
				// Unlisted types leave the icon's texture and alpha as they were.
				return;
            }
            TargetIcon.MakePixelPerfect();
            base.transform.localPosition = new Vector3(TargetIcon.transform.localRotation.x, 64f, 0f);
        }
        if (IsHide)
        {
            TargetIcon.alpha = 0f;
        }
        else
        {
            TargetIcon.alpha = 1f;
        }
    }

    private void StartAni()
    {
        // With one icon or none there is nothing to alternate, so no tween starts and the timer
        // never runs.
        if (this.mIconCount <= 1)
        {
            return;
        }
        this.SetNextAlpha();
    }

    private void SetNextAlpha()
    {
        // CurrentIndex keeps counting and is wrapped here, so with mIconCount 3 the calls play
        // slots 0, 1, 2, 0 and so on. Init does not reset it, so a new Init resumes from the old
        // count taken modulo the new mIconCount.
        this.mIconList[this.CurrentIndex % this.mIconCount].ResetToBeginning();
        this.mIconList[this.CurrentIndex % this.mIconCount].PlayForward();
        this.CurrentIndex++;
        // Each tween is replayed 2.85 seconds after the previous one started, and UpdateNextAlpha
        // counts this down with Time.deltaTime.
        this.mNextAlphaTimer = 2.85f;
        this.mIsPlayNextAlpha = true;
    }

    private void Update()
    {
        this.UpdateNextAlpha();
    }

    private void UpdateNextAlpha()
    {
        if (!this.mIsPlayNextAlpha)
        {
            return;
        }
        this.mNextAlphaTimer -= Time.deltaTime;
        // Nothing in this class clears mIsPlayNextAlpha, so once started the loop runs for as long
        // as the component updates.
        if (this.mNextAlphaTimer < 0f)
        {
            this.SetNextAlpha();
        }
    }

    private TweenAlpha[] mIconList;


    private int mIconCount;

    private int CurrentIndex;

    private bool mIsPlayNextAlpha;

    private float mNextAlphaTimer;
}
