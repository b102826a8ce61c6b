/*
 * Holds one statistics row's labels, background and tweens; twEnd swaps the background to the
 * white bar sprite and restores the normal bar 0.15 seconds later, while setIndex and alphaTWEnd
 * do nothing.
 */
using UnityEngine;

public class UIResultCountItem : MonoBehaviour {

	public UILabel m_title_tf;
	public UILabel m_value_tf;

    public UISprite m_bg;

    public TweenAlpha_Extern m_AlphaTW;
    public TweenPosition_Extern m_PosTW;

    void Start () {
	
	}
	public void setIndex(int index)
    {
    }
    public void alphaTWEnd()
    {
    }
    void twEnd()
    {
        m_bg.spriteName = "UIResultCount_ItemWriteBar";
        Invoke("showBg",0.15f);
        
    }
    void showBg()
    {
        m_bg.spriteName = "UIResultCount_ItemBar";
    }
}
