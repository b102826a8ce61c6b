/*
 * Runs a pop-up list of player icons. Start hides the panel and hooks up the close button.
 * InitLevelPlayers clears any earlier icons and shows the panel. It then creates one icon per
 * friend, named by char_idx and given its list position, lays out the grid and scrolls back to the
 * start.
 */
using UnityEngine;
using System.Collections.Generic;

public class UICareerLevelPlayersInfo : MonoBehaviour {
    public GameObject iconPrefab;
    public UIGrid iconGrid;
    public UIScrollView iconScrollView;
    public GameObject closeButton;
    public GameObject iconPanel;

    // Use this for initialization
    void Start () {
        iconPanel.SetActive(false);
        UIEventListener.Get(closeButton).onClick = ClosePanel;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void InitLevelPlayers(List<FriendInfo> friends)
    {
        // Children are removed from the last to the first so that removal does not shift indexes
        // still to be visited. DestroyImmediate removes them before the new icons are added, so
        // Reposition lays out only the new set.
        for (int i = iconGrid.transform.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(iconGrid.transform.GetChild(i).gameObject);
        }
        iconPanel.SetActive(true);
        GameObject friend;
        for (int i = 0; i < friends.Count; i++)
        {
            friend = CreateNewItem(iconPrefab, friends[i].char_idx, iconGrid.transform);
            // The zero-based list index is passed along with the friend record.
            friend.GetComponent<UICareerIconControl>().ShowRankInfo(friends[i], i);
        }
        iconGrid.Reposition();
        iconScrollView.ScrollTo(0, false);
    }

    private void ClosePanel(GameObject arg)
    {
        iconPanel.SetActive(false);
    }

    private GameObject CreateNewItem(Object itemPrefab, uint itemID, Transform parentTrans, Vector3 itemScale = new Vector3(), Vector3 itemPos = new Vector3())
    {
        if (itemPrefab == null)
        {
            Debug.LogError("Waring:NO Item Prefab!");
            return null;
        }

        GameObject newItem = (GameObject)Instantiate(itemPrefab);

        newItem.transform.parent = parentTrans;
        NGUITools.SetLayer(newItem, parentTrans.gameObject.layer);
        // The defaults are zero vectors, so when no position is given the item starts at (1,1,1)
        // until the grid's Reposition lays it out. A zero scale likewise becomes unit scale.
        newItem.transform.localPosition = (itemPos == Vector3.zero) ? Vector3.one : itemPos;
        newItem.transform.localScale = (itemScale == Vector3.zero) ? Vector3.one : itemScale;
        newItem.name = itemID.ToString();
        return newItem;
    }
}
