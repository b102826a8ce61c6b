/*
 * One row of the online result list: the result screen sets its rank, name, score and portrait,
 * and Start tips the tweened transform to 90 degrees on x before its flip. The portrait shows at
 * once when the loader returns a texture; otherwise each portrait-loaded event retries with the
 * stored id. OnHandleLightUpMe, broadcast after all rows appear, turns on the highlight only for
 * the row marked with SetIsMySelf.
 */
using UnityEngine;

public class UIResultOnline_RankItem : Controller {
	public UITexture m_PlayerPortrait;
	public UILabel m_PlayerName;
	public UILabel m_PlayerScore;
    public UISprite m_SpecialRank;
    public UILabel m_Rank;
    public int m_RankIndex;

    public TweenRotation m_TweenRotation;

    private uint m_UserId;

    public GameObject m_IsMySelfRoot;
    private bool _IsMySelf;

    public uint GetUserId() {
        return m_UserId;
    }

    /// <summary>
    /// The id is stored even when no texture is ready, so OnHandleLoadedPortrait can fetch it
    /// later; the result screen passes picture ids here.
    /// </summary>
    public void SetPlayerPortrait(uint vUserId) {
        m_UserId = vUserId;
        Texture2D vTexture = LoadingPortraitToLocation.Singleton().LoadingPictureByUserIdWithReturn(vUserId);
        if (vTexture != null) {
            m_PlayerPortrait.mainTextureUnconvertedMaterial = vTexture;
        }
    }

    void Start() {
        Vector3 vTemp = m_TweenRotation.transform.localEulerAngles;
        vTemp.x = (float)(90);
        m_TweenRotation.transform.localEulerAngles = vTemp;
    }

	public int GetRank() {
		return m_RankIndex;
	}
	
    /// <summary>
    /// Hides the special-rank sprite and shows the plain number.
    /// </summary>
    public void SetRank(int vIndex) {
		m_RankIndex = vIndex;
        m_SpecialRank.gameObject.SetActive(false);
        m_Rank.text = vIndex.ToString();
	}

    public void SetPlayerName(string vName) {
		m_PlayerName.text = vName;
	}

    public void SetPlayerScore(string vScore) {
		m_PlayerScore.text = vScore;
	}
    
    public void SetIsMySelf() {
        _IsMySelf = true;
    }

    void OnHandleLightUpMe() {
        if(_IsMySelf) {
            m_IsMySelfRoot.SetActive(true);
        }
    }

    /// <summary>
    /// Hides or shows both the special-rank sprite and the number together.
    /// </summary>
    public void SetVisibleRank(bool vVisible) {
        m_SpecialRank.gameObject.SetActive(vVisible);
        m_Rank.gameObject.SetActive(vVisible);
    }

    void OnEnable() {
        RegistEvent( GameEvent.EventTencent.Event_Tencent_REP_LoadedPortrait, OnHandleLoadedPortrait);
    }

    void OnDisable() {
        UnRegistEvent( GameEvent.EventTencent.Event_Tencent_REP_LoadedPortrait, OnHandleLoadedPortrait);
    }

    object OnHandleLoadedPortrait(object vArg) {
        // Every loaded-portrait event triggers a lookup for this row's id; a null result leaves
        // the current texture.
        Texture2D vTempTexture = GetPortraitFile.Singleton().GetWithId(m_UserId);
        if (vTempTexture != null) {
            m_PlayerPortrait.mainTextureUnconvertedMaterial = vTempTexture;
        }
        return null;
    }
}
