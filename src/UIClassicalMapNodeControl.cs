/*
 * Sets up a classical map node: it records the node's level, builds its name from a localized
 * format plus the scene name, clones the one icon that matches the level type under m_InitPos, and
 * fills a six-star row, animated if requested. Clicks go back to the owning page manager as an
 * enterable level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class UIClassicalMapNodeControl : MonoBehaviour 
{
    public UIClassicalMapNode_Star m_StarControl;

    public UIClassicalMapNode_Icon[] m_IconList;

    public uint LevelIndexID;

    private UIClassicalMapPageManager m_Father;

    public UILabel m_NameLabel;

    public Transform m_InitPos;
	void Start () 
    {
	}
    public void ShowStar(uint ExType, int IndexID, UIClassicalMapPageManager Father, LevelDataInfo CurrentLevelData , int StarCount , bool IsPlayAni   )
    {
        LevelIndexID = CurrentLevelData.ID;
        m_Father = Father;
        m_StarControl.gameObject.SetActive(true);
        m_NameLabel.text = string.Format(Localization.Get("UICareerRaceControl1", true), IndexID) + DataConfigScene.Singleton().GetTargetSceneName(CurrentLevelData.MapPrefab); 
        // The icon index is ExType minus 10, so ExType 12 selects icon 2. Because the value is
        // unsigned, an ExType below 10 wraps around and matches no icon.
        SetIconIsShow(StarCount > 0 ,ExType - 10 , IsPlayAni);
        // For animation the row is first shown with zero stars, and WaitShowStarAni redraws it
        // with StarCount animated after 1.1 s.
        if (StarCount > 0 && IsPlayAni)
        {

            StartCoroutine(WaitShowStarAni(ExType, StarCount));
            m_StarControl.ShowStarAni((int)CurrentLevelData.ExType, 0, 6, false);
        }
        else
        {
            m_StarControl.ShowStarAni((int)CurrentLevelData.ExType, StarCount, 6);
        }
    }
    void SetIconIsShow(bool IsEnable , uint TargetType,bool IsAni)
    {
        for (int index = 0; index < m_IconList.Length; index ++ )
        {
            if (TargetType == index)
            {
                // A new copy of the icon is created under m_InitPos on each call, so repeated
                // calls add further copies.
                UIClassicalMapNode_Icon temp = ((GameObject)GameObject.Instantiate(m_IconList[index].gameObject)).GetComponent<UIClassicalMapNode_Icon>();
                OtherTool.FixTransformParent(m_InitPos, temp.transform);
                temp.SetIsEnableIcon(IsEnable , IsAni );

            }
        }
    }
    public void ClickButton()
    {
        // Always reports the level as enterable.
        m_Father.ClickNodeItem(LevelIndexID ,true);
    }
    IEnumerator WaitShowStarAni(uint ExType,int StarCount)
    {
        yield return new WaitForSeconds(1.1f);
        m_StarControl.ShowStarAni((int)ExType, StarCount, 6 , true);
    }
}
