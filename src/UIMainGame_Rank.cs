/*
 * Overhead tag for a racer that shows rank, portrait, connection state and an HP bar. Its first
 * child stays hidden until SetShow is called. Every other frame, Update fades the tag by its
 * distance from the camera, and the setters skip work when rank or HP is unchanged.
 */
using Protocol = zenvodor.protocol;
using UnityEngine;

public class UIMainGame_Rank : MonoBehaviour 
{
    public UILabel m_RankLabel;
    public UISprite m_StopIcon;
    public UITexture m_HeadTexture;
    public UIMainGame_Rank_Component_HP mHP;
    public TweenAlpha mAlphaAni;

    private UIPanel mPanel;

    private int mCurrentNumber = -1;

    private float mCacheHP = -1.0f;

    private Transform mMainCameraTransform;
    private Transform mCurrentTranfrom;

    void Awake()
    {
        this.transform.GetChild(0).gameObject.SetActive(false);
    }

	// Use this for initialization
	public void Start () 
    {
        mMainCameraTransform = Camera.main.transform;
        mCurrentTranfrom = this.transform;

        if (mAlphaAni != null)
        {
            mPanel = mAlphaAni.GetComponent<UIPanel>();
        }
	}

    public void SetPlayShowAni()
    {
    }

    void Update()
    {
        if (Time.frameCount % 2 == 0 && mPanel != null)
        {
            // Alpha is (d² − 3600) / 3600, clamped: fully hidden within 60 units and fully shown
            // from about 85 (√7200). At 70 units it is about 0.36.
            mPanel.alpha = Mathf.Clamp01((((mMainCameraTransform.position - mCurrentTranfrom.position).sqrMagnitude)-(60f*60f))/(60f*60f));
        }
    }

    /// <summary>
    /// 设置是否启用网络
    /// </summary>
    /// <param name="IsEnable"></param>
    public void SetIsEnableNetWork(bool IsEnable)
    {
        // Networked games show the portrait and offline games show the rank number. The stop icon
        // is reset to hidden either way.
        if (m_RankLabel != null)
        {
            m_RankLabel.gameObject.SetActive(!IsEnable);
        }

        if (m_StopIcon != null)
        {
            m_StopIcon.gameObject.SetActive(false);
        }

        if (m_HeadTexture != null)
        {
            m_HeadTexture.gameObject.SetActive(IsEnable);
        }
    }

    public void InitWithUserID(uint ID)
    {
        if (m_HeadTexture != null)
        {
            // 开启查询头像
            m_HeadTexture.mainTextureUnconvertedMaterial = 
               LoadingPortraitToLocation.Singleton().LoadingPictureByUserIdWithReturn(ID);
	        // If no portrait comes back for the user, the picture for ID 14 is loaded instead.
	        if(m_HeadTexture.mainTexture==null)
	   		    m_HeadTexture.mainTextureUnconvertedMaterial = 
               LoadingPortraitToLocation.Singleton().LoadingPictureByUserIdWithReturn(14);
        }
    }

    public void SetHP(float AddValue,float CurrentHP,float MaxHP)
    {
        // Calls with an unchanged HP are dropped, so the bar animates only when HP moves. mCacheHP
        // starts at -1 so the first real value passes.
        if (CurrentHP != mCacheHP)
        {
            mCacheHP = CurrentHP;
            mHP.SetHP(AddValue, CurrentHP, MaxHP);
        }
    }

    public void SetShow()
    {
        this.transform.GetChild(0).gameObject.SetActive(true); 
    }

    public void SetRankNumber(int Number)
    {
        // The int overload skips equal values, while the string overload always writes and leaves
        // mCurrentNumber as it is.
        if (mCurrentNumber == Number)
        {
            return;
        }

        m_RankLabel.text = Number.ToString();
        mCurrentNumber = Number;
    }

    public void SetRankNumber(string Number)
    {
        m_RankLabel.text = Number;
    }

    public void SetNetIsBreak(bool IsBreak)
    {
        if (m_StopIcon != null)
        {
            m_StopIcon.gameObject.SetActive(IsBreak);
        }

        if (m_HeadTexture != null)
        {
            m_HeadTexture.gameObject.SetActive(!IsBreak);
        }
    }
}
