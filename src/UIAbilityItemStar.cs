/*
 * Draws a level as power points in two sprite lists, each point covering two levels: lit points
 * carry odd levels and empty points even ones. The shown level decides which points are visible,
 * and the activation level decides which are left ungrayed.
 */
using UnityEngine;

/// <summary>
/// 动力系统图标控制模块
/// </summary>
public class UIAbilityItemStar : MonoBehaviour
{
    // 星星数组,FX  两个动力程度
    public UISprite[] mStarList;
    public UISprite[] mEmptyStarList;
    
    /// <summary>  动力power图片集合  </summary>
    public string StartSpriteName;
    /// <summary>  动力power图片集合  </summary>
    public string EmptySpriteName;

    /// <summary>
    /// 显示等级
    /// </summary>
    private uint show_num = 0;

    /// <summary>
    /// 显示的激活等级
    /// </summary>
    private uint activation_num = 0;

    private bool IsInit = false;

    /// <summary>
    /// Init draws with both counts at 0, hiding every point until SetLevel is called.
    /// </summary>
    void Awake()
    {
        Init();
    }

    /// <summary>
    /// 设置显示等级
    /// </summary>
    /// <param name="Level"></param>
    public void SetLevel(uint Level,uint activation)
    {
        show_num = Level;
        activation_num = activation;

        SetStarShow();
    }

    private void Init()
    {
        IsInit = true;

        this.SetStarShow();
    }

    /// <summary>
    /// 设置等级
    /// </summary>
    private void SetStarShow()
    {
        // Example: show 5 and activation 3 give 3 visible lit points (2 ungrayed) and 2 visible
        // empty points (1 ungrayed).
        int  showStarNum = Mathf.CeilToInt(show_num / 2.0f);
        uint starNum = (uint)Mathf.CeilToInt(activation_num / 2.0f);

        for (int i = 0; i < mStarList.Length; i++)
        {
            //对应每个光点处理现在激活
            mStarList[i].SetIsGray(starNum <= i);

            if (showStarNum > i)
            {
                mStarList[i].gameObject.SetActive(true);
            }
            else
            {
                mStarList[i].gameObject.SetActive(false);
            }

        }

        showStarNum = Mathf.FloorToInt(show_num / 2.0f);
        starNum = (uint)Mathf.FloorToInt(activation_num / 2.0f);

        for (int i = 0; i < mEmptyStarList.Length; i++)
        {
            mEmptyStarList[i].SetIsGray(starNum <= i);

            if (showStarNum > i)
            {
                mEmptyStarList[i].gameObject.SetActive(true);
            }
            else
            {
                mEmptyStarList[i].gameObject.SetActive(false);
            }

        }
    }

    /// <summary>
    /// Odd lv picks mStarList[lv/2], e.g. 5 gives index 2. Even lv picks mEmptyStarList[lv/2 - 1],
    /// e.g. 4 gives 1 and 0 gives 0. An index past the end falls back to the last entry.
    /// </summary>
    public UISprite GetSpriteByLv(uint lv)
    {
        int index = (int)lv/2;
        if (lv % 2 != 0)
        {
            return index >= mStarList.Length ? mStarList[mStarList.Length - 1] : mStarList[index];
        }
        else
        {
            return index >= mEmptyStarList.Length ? mEmptyStarList[mEmptyStarList.Length - 1] : mEmptyStarList[Mathf.Max(0,index-1)];
        }
    }

}
