/*
 * Reward popup panel. SetData destroys the grid's existing children, creates one prefab per
 * RewardElemInfo and shows it with clicks disabled. It then re-lays out the grid and sizes the
 * background to the number of rewards.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISetting_CodeReward : MonoBehaviour  {

	public UISprite m_bg;
    public UISprite m_shadow;
	public UIGrid m_grid;
	public GameObject m_rewardItemPrefab;
	private UIResultRewardInfo m_Info;
	private List<RewardElemInfo> m_rewardInfoList;

	public void SetData(object pSender)
	{
		// Children are removed back to front with DestroyImmediate, so the grid is empty before
		// Reposition runs.
		for (int i = m_grid.transform.childCount - 1; i >= 0; --i)
		{
			DestroyImmediate(m_grid.transform.GetChild(i).gameObject);
		}
        
        // pSender must be a List<RewardElemInfo>.
        m_rewardInfoList = pSender as List<RewardElemInfo>;
        for (int i = 0; i < m_rewardInfoList.Count; i++)
        {
            GameObject go = CreateItem(i);
            RewardElemInfo rei = m_rewardInfoList[i];
            rei.canClick = false;
            go.GetComponent<UIGetRewardItem>().show(rei);
        }

        m_grid.Reposition();
        showBg();
	}


    private void showBg()
    {
        if (m_rewardInfoList.Count >= 3)
        {
            // Three or more rewards widen the panel to 370 per reward plus 200; 4 rewards give
            // 1680. Fewer than three use a fixed 1210.
            m_bg.width = 370* m_rewardInfoList.Count + 200;
            m_shadow.width = 370* m_rewardInfoList.Count + 200;
        }
        else
        {
            m_bg.width = 1210;
            m_shadow.width = 1210;
        }
      
        m_bg.transform.localScale.Scale(new Vector3(2, 2, 0));
        
    }
	private GameObject CreateItem(int index)
	{
		// Each item is parented to the grid on its layer with zeroed position and unit scale, so
		// Reposition alone decides placement.
		GameObject obj = (GameObject)Instantiate(m_rewardItemPrefab);
		obj.transform.parent = m_grid.transform;
		NGUITools.SetLayer(obj, m_grid.gameObject.layer);
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;
		return obj;
	}

}
