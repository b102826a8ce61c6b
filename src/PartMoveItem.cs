/*
 * Flies an item texture from a source position to a destination over 0.3 seconds, then destroys
 * its own object when the tween finishes.
 */
using UnityEngine;
using zenvodor.protocol;

public class PartMoveItem : MonoBehaviour {
	public UITexture m_texture;
	public TweenPosition_Extern m_tw;
	private bool isBegin;

	public void showMove( Vector3 scr_p , Vector3 dst_p  , Texture text )
	{
		m_texture.mainTexture = text;
		// showMove can run before Unity calls Start, so the tween is looked up here. isBegin then
		// makes the later Start return early, so Start does not disable the running tween.
		if( m_tw == null )
		{
			Start();
		}
		isBegin = true;
		m_tw.from = scr_p;
		m_tw.to = dst_p;
		m_tw.duration = 0.3f;
		m_tw.enabled = true;
		m_tw.AddOnFinished(onMoveFinish);
		m_tw.PlayForward();
	}

	public void onMoveFinish()
	{
		m_tw.enabled = false;
		m_texture.mainTexture = null;
		GameObject.Destroy(this.gameObject);
	}


	// Use this for initialization
	void Start () {
		if (isBegin) 
		{
			return;
		}
		m_tw = this.gameObject.GetComponentInChildren<TweenPosition_Extern>();
		m_tw.enabled = false;
	}
}
