/*
 * Screenshot share preview. ShowUI plays a camera sound, shows the texture passed as pSender and
 * sizes the frame to the screen's aspect ratio. The buttons close the preview or send a WeChat
 * screenshot-share event with target 0 or 1.
 */
using UnityEngine;

public class UIShare : UIBase
{
	public UITexture _shareTexture;
	public UISprite _kuangSprite;

	public override void ShowUI(object pSender)
	{
		base.ShowUI(pSender);
        SoundManager.Singleton().m_SoundEffect.Play("CameraKaCha");
        // pSender must be a Texture2D or this cast throws.
        _shareTexture.mainTexture = (Texture2D)pSender;
        setTextureWidth();
    }

    private void setTextureWidth()
    {
        // The frame keeps its height and takes the screen's aspect ratio. A 540-high frame on a
        // 1920x1080 screen gets scale 0.5 and width 960, and the texture is sized 1920x1080, twice
        // the frame.
        float scale = _kuangSprite.height / (float)Screen.height;
        int width = (int)(scale * Screen.width);
        _kuangSprite.SetDimensions(width, _kuangSprite.height);
        _shareTexture.SetDimensions(width * 2, _kuangSprite.height*2);
    }

    public void OnButtonClicked_Close()
	{
		SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIShare");
        // The UI is hidden first, then the event that ends sharing is sent.
        SendEvent(GameEvent.SysEvent.EVENT_SYS_OVER_SHARE);
    }

	public void OnButtonClicked_WeChatF()
	{
		SendEvent(GameEvent.SysEvent.EVENT_SYS_WECHAT_SHARE_SCREENSHOT, 0);
	}

	public void OnButtonClicked_WeChatQ()
	{
		SendEvent(GameEvent.SysEvent.EVENT_SYS_WECHAT_SHARE_SCREENSHOT, 1);
	}
}
