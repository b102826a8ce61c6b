/*
 * Draws one inventory cell. initData stores a DataItemInfo and redraws the labels, icon, count,
 * level badge and star row, and a null item blanks the cell by setting its UIPanel alpha to 0. A
 * click plays a sound and passes the cell itself to ClickFun, which can read the item back through
 * info.
 */
using UnityEngine;
using zenvodor.protocol;
using static zenvodor.protocol.c2ss;
using static zenvodor.protocol.ss2c;

public class UIPackItem : MonoBehaviour {
	public RegistFunction ClickFun;
	public UIUpdateCarItemStar m_starPane;

	public GameObject itemCount;  //数量
	public GameObject itemLv;	 //等级
	public UILabel AttributeLabel;	//属性描述
	public UILabel NameLabel;	   //物品的名称
	public UILabel LvLabel;		   //等级
	public UILabel NumLabel;	   //物品的数量
	public UITexture Icon;

	DataItemInfo m_info;

	void Start () {
	}
	
	public void initData(DataItemInfo info) {
		m_info = info;
		showItemInfo ();
	}

	void showItemInfo() {
		// An empty cell stays active but becomes invisible, and its texts and icon are cleared.
		if (m_info == null) {
			this.gameObject.GetComponent<UIPanel>().alpha = 0;
			AttributeLabel.text = string.Empty;
			NameLabel.text = string.Empty;
			LvLabel.text = string.Empty;
			NumLabel.text = string.Empty;
			Icon.mainTexture = null;
			return;
		}

		this.gameObject.GetComponent<UIPanel>().alpha = 1;
		AttributeLabel.text = m_info.itemConfig.Intro;
		NameLabel.text = m_info.itemConfig.colorName;
		LvLabel.gameObject.SetActive (m_info.itemConfig.Level != 0);
		LvLabel.text = "Lv" + m_info.itemConfig.Level;

		// The count badge shows only for amounts above 1, and the level badge only for a nonzero
		// Level.
		itemCount.SetActive ((m_info.elem.amount > 1));
		itemLv.SetActive (m_info.itemConfig.Level != 0);

		NumLabel.text = AwardTool.ChangeValue (m_info.elem.amount);
		Icon.mainTexture = m_info.itemConfig.mainTexture;
		Icon.MakePixelPerfect ();

		m_starPane.SetLevel(m_info.itemConfig.Stars,false,10);
		bool active = (m_info.itemConfig.Stars!=0 );
		m_starPane.gameObject.SetActive (active);
		// The star row sits 35 units past the name label's width; for example, a label at x 0 with
		// width 120 puts the stars at x 155.
		m_starPane.transform.localPosition = new Vector3 (NameLabel.transform.localPosition.x + (float)NameLabel.width + 35f, m_starPane.transform.localPosition.y, 0);
	}

	public void OnClickItem() {
		SoundManager.Singleton ().m_SoundEffect.Play (SoundID.BUTTON_NORMAL);
		if (ClickFun != null) ClickFun(this);
	}

	public DataItemInfo info {
		get { return m_info; }
	}
}
