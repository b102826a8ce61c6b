using UnityEngine;
using zenvodor.app.unit;

/// <summary>
/// Character chooser NetGameFlow opens when the account holds more than one character
/// (ls2c.RepCharacterList as pSender). Each character of char_data gets a cell named
/// UIChooseList_Role1, UIChooseList_Role2 ... showing its name; the last selected one is marked.
/// A click on a cell enters that character with c2ws.ReqEnterGame, as NetGameFlow does for a
/// single character.
/// </summary>
public class UIChooseList : UIBase
{
    public UIGrid m_Grid;
    public GameObject m_ItemPrefab;

    private zenvodor.protocol.ls2c.RepCharacterList m_CharacterList;

    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);

        m_CharacterList = pSender as zenvodor.protocol.ls2c.RepCharacterList;
        for (int i = m_Grid.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(m_Grid.transform.GetChild(i).gameObject);
        }
        m_ItemPrefab.SetActive(false);
        if (m_CharacterList == null)
        {
            return;
        }
        for (int i = 0; i < m_CharacterList.char_data.Length; i++)
        {
            LoginInfo vInfo = m_CharacterList.char_data[i];
            GameObject vItem = (GameObject)Instantiate(m_ItemPrefab);
            vItem.transform.parent = m_Grid.transform;
            NGUITools.SetLayer(vItem, m_Grid.gameObject.layer);
            vItem.transform.localPosition = Vector3.zero;
            vItem.transform.localScale = Vector3.one;
            vItem.name = "UIChooseList_Role" + (i + 1);
            vItem.SetActive(true);
            UILabel vLabel = vItem.GetComponentInChildren<UILabel>();
            if (vLabel != null)
            {
                vLabel.text = vInfo.char_data.name + (i == m_CharacterList.last_sel_idx ? " *" : string.Empty);
            }
            UIEventListener.Get(vItem).onClick = OnClickRole;
        }
        m_Grid.Reposition();
    }

    private void OnClickRole(GameObject vItem)
    {
        int vIndex = int.Parse(vItem.name.Substring("UIChooseList_Role".Length)) - 1;
        zenvodor.protocol.c2ws.ReqEnterGame req = new zenvodor.protocol.c2ws.ReqEnterGame();
        req.char_idx = m_CharacterList.char_data[vIndex].char_data.char_id;
        base.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, base.name);
        base.SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_ENTERGAME, req);
    }
}
