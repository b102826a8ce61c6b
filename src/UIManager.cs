using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens and closes every screen. EVENT_UI_SHOW_UI takes a prefab name or a ShowUIInfo: the prefab
/// is loaded through ResourcesManager the first time, instantiated under this object (again when
/// the screen was hidden, except the main interface) and named after the prefab; each show
/// activates it and calls ShowUI(pSender). EVENT_UI_HIDE_UI
/// (name) calls HideUI. Showing a new screen does not hide the others; showing again a screen that
/// others were shown over (a return to the screen they came from) hides those others, except the
/// main interface and those shown in the same frame, as showing the main interface hides nothing.
/// The current screen is the one shown last that is still shown.
/// Tips (EVENT_UI_SHOW_UITIP) get one UITip each, so a tip can open over another; the tip closes
/// when one of its buttons is clicked, or by its tag.
/// </summary>
public class UIManager : Controller
{
    private static UIManager m_Instance = null;

    /// <summary>
    /// Loaded screens by prefab name.
    /// </summary>
    private Dictionary<string, UIBase> m_UIMap = new Dictionary<string, UIBase>();
    /// <summary>
    /// Shown screens, oldest first.
    /// </summary>
    private List<UIBase> m_ShowList = new List<UIBase>();
    private List<UITip> m_TipList = new List<UITip>();
    private UITipText m_TipText;

    /// <summary>
    /// Overlays that swallow input while something loads: the block (scene changes) and the
    /// transparent one (waiting for a server or portal reply).
    /// </summary>
    private GameObject m_LoadingBlock;
    private GameObject m_LoadingTransparent;
    private int m_LoadingGameState;

    /// <summary>
    /// Returns null until Awake has run.
    /// </summary>
    public static UIManager Singleton()
    {
        return m_Instance;
    }

    void Awake()
    {
        m_Instance = this;
        m_LoadingBlock = CreateOverlay("LoadingBlock");
        m_LoadingTransparent = CreateOverlay("LoadingTransparent");
    }

    private GameObject CreateOverlay(string vName)
    {
        GameObject vObj = new GameObject(vName);
        vObj.transform.parent = transform;
        vObj.SetActive(false);
        return vObj;
    }

    void OnEnable()
    {
        RegistEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, OnHandleShowUI);
        RegistEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, OnHandleHideUI);
        RegistEvent(GameEvent.UIEvent.EVENT_UI_DESTROY_ALL_UI, OnHandleDestroyAllUI);
        RegistEvent(GameEvent.SceneEvent.EVENT_SCENE_WILL_LOAD, OnHandleSceneWillLoad);
        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, OnHandleInitLevelFinish);
        RegistEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, OnHandleShowTip);
        RegistEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UITIP_BY_TAG, OnHandleHideTipByTag);
        RegistEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIPTEXT, OnHandleShowTipText);
        RegistEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UITIPTEXT, OnHandleHideTipText);
        RegistEvent(GameEvent.UIEvent.EVENT_UI_SHOW_LOADING_BLOCK, OnHandleShowLoadingBlock);
        RegistEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_BLOCK, OnHandleHideLoadingBlock);
        RegistEvent(GameEvent.UIEvent.EVENT_UI_SHOW_LOADING_GAMESTATE_CHANGE, OnHandleLoadingGameState);
        RegistEvent(GameEvent.UIEvent.EVENT_UI_SHOW_LOADING_TRANSPARENT, OnHandleShowLoadingTransparent);
        RegistEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT, OnHandleHideLoadingTransparent);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, OnHandleShowUI);
        UnRegistEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, OnHandleHideUI);
        UnRegistEvent(GameEvent.UIEvent.EVENT_UI_DESTROY_ALL_UI, OnHandleDestroyAllUI);
        UnRegistEvent(GameEvent.SceneEvent.EVENT_SCENE_WILL_LOAD, OnHandleSceneWillLoad);
        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, OnHandleInitLevelFinish);
        UnRegistEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, OnHandleShowTip);
        UnRegistEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UITIP_BY_TAG, OnHandleHideTipByTag);
        UnRegistEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIPTEXT, OnHandleShowTipText);
        UnRegistEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UITIPTEXT, OnHandleHideTipText);
        UnRegistEvent(GameEvent.UIEvent.EVENT_UI_SHOW_LOADING_BLOCK, OnHandleShowLoadingBlock);
        UnRegistEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_BLOCK, OnHandleHideLoadingBlock);
        UnRegistEvent(GameEvent.UIEvent.EVENT_UI_SHOW_LOADING_GAMESTATE_CHANGE, OnHandleLoadingGameState);
        UnRegistEvent(GameEvent.UIEvent.EVENT_UI_SHOW_LOADING_TRANSPARENT, OnHandleShowLoadingTransparent);
        UnRegistEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT, OnHandleHideLoadingTransparent);
    }

    #region 界面
    /// <summary>
    /// The last shown screen still on show, or null.
    /// </summary>
    public UIBase GetCurrentUI()
    {
        PruneShowList();
        return m_ShowList.Count > 0 ? m_ShowList[m_ShowList.Count - 1] : null;
    }

    /// <summary>
    /// The screen of that prefab name while it is shown, else null.
    /// </summary>
    public UIBase GetCurrentUIWithName(string vName)
    {
        PruneShowList();
        UIBase vUI;
        if (m_UIMap.TryGetValue(vName, out vUI) && vUI != null && m_ShowList.Contains(vUI))
        {
            return vUI;
        }
        return null;
    }

    private void PruneShowList()
    {
        m_ShowList.RemoveAll(delegate(UIBase vUI) { return vUI == null || vUI.IsHide; });
    }

    /// <summary>
    /// The loaded screen of that name while it is shown (and the main interface, kept under every
    /// other screen); else the screen is loaded and instantiated afresh, as the screens set
    /// themselves up in Start for what they are shown with. Null when the prefab cannot be loaded
    /// or carries no UIBase.
    /// </summary>
    private UIBase GetOrLoadUI(string vName)
    {
        UIBase vUI;
        if (m_UIMap.TryGetValue(vName, out vUI) && vUI != null && (!vUI.IsHide || vName == GlobalConst.UIMainInterface))
        {
            return vUI;
        }
        if (vUI != null)
        {
            Destroy(vUI.gameObject);
        }
        GameObject vPrefab = ResourcesManager.Singleton().LoadUIObj(vName);
        if (vPrefab == null)
        {
            LogManager.LogError("UIManager: no prefab " + vName);
            return null;
        }
        GameObject vObj = Instantiate(vPrefab) as GameObject;
        vObj.name = vName;
        vObj.transform.parent = transform;
        vUI = vObj.GetComponent<UIBase>();
        if (vUI == null)
        {
            LogManager.LogError("UIManager: prefab " + vName + " has no UIBase");
            Destroy(vObj);
            return null;
        }
        if (vUI.m_Property == null)
        {
            vUI.m_Property = vObj.GetComponent<UIProperty>();
            if (vUI.m_Property == null)
            {
                vUI.m_Property = vObj.AddComponent<UIProperty>();
            }
        }
        m_UIMap[vName] = vUI;
        return vUI;
    }

    /// <summary>
    /// The screen whose ShowUI is running.
    /// </summary>
    private UIBase m_Showing;

    /// <summary>
    /// Screens shown in frame m_ShownFrame (the frame of the last show).
    /// </summary>
    private List<UIBase> m_ShownInFrame = new List<UIBase>();
    private int m_ShownFrame = -1;

    private bool IsShownThisFrame(UIBase vUI)
    {
        return m_ShownFrame == Time.frameCount && m_ShownInFrame.Contains(vUI);
    }

    private object OnHandleShowUI(object pSender)
    {
        string vName = pSender as string;
        object vArg = null;
        ShowUIInfo vInfo = pSender as ShowUIInfo;
        if (vInfo != null)
        {
            vName = vInfo.UIName;
            vArg = vInfo.pSender;
        }
        if (string.IsNullOrEmpty(vName))
        {
            LogManager.LogError("UIManager: EVENT_UI_SHOW_UI without a screen name");
            return null;
        }
        UIBase vUI = GetOrLoadUI(vName);
        if (vUI == null)
        {
            return null;
        }
        PruneShowList();
        int vIndex = vName == GlobalConst.UIMainInterface ? -1 : m_ShowList.IndexOf(vUI);
        if (vIndex >= 0)
        {
            foreach (UIBase vOver in m_ShowList.GetRange(vIndex + 1, m_ShowList.Count - vIndex - 1))
            {
                // A screen shown in this frame (the one whose show brings this one again) stays.
                if (vOver.name != GlobalConst.UIMainInterface && !IsShownThisFrame(vOver))
                {
                    OnHandleHideUI(vOver.name);
                }
            }
        }
        m_ShowList.Remove(vUI);
        m_ShowList.Add(vUI);
        if (m_ShownFrame != Time.frameCount)
        {
            m_ShownFrame = Time.frameCount;
            m_ShownInFrame.Clear();
        }
        m_ShownInFrame.Add(vUI);
        // Set here as well as in UIBase.ShowUI, because some screens override ShowUI without
        // calling the base.
        vUI.IsHide = false;
        vUI.gameObject.SetActive(true);
        UIBase vShowing = m_Showing;
        m_Showing = vUI;
        vUI.ShowUI(vArg);
        m_Showing = vShowing;
        return null;
    }

    private object OnHandleHideUI(object pSender)
    {
        string vName = pSender as string;
        UIBase vUI;
        if (vName == null || !m_UIMap.TryGetValue(vName, out vUI) || vUI == null)
        {
            return null;
        }
        m_ShowList.Remove(vUI);
        vUI.HideUI(vName);
        vUI.IsHide = true;
        vUI.gameObject.SetActive(false);
        return null;
    }

    /// <summary>
    /// A level is about to load. Screens shown at the time stay, as does one that loads its own
    /// scene as it opens (the car showroom): the main interface under the showroom is shown again
    /// by nothing on its return. Leaving a race, only the main interface (under every other screen),
    /// such a screen and one shown in the frame of the load (the start screen of a restart) stay: the
    /// race's screens go, and each screen shown after it (the career map with the stars just won) is
    /// built afresh. Tips stay. Going into a race, the screens shown before its load (the start
    /// screen, which starts the race as the load begins) stay until the race is ready, then hide.
    /// </summary>
    private object OnHandleSceneWillLoad(object pSender)
    {
        bool vLeavingRace = IsInRace();
        PruneShowList();
        m_ShownBeforeLoad = vLeavingRace ? new List<UIBase>() : new List<UIBase>(m_ShowList);
        foreach (UIBase vUI in new List<UIBase>(m_UIMap.Values))
        {
            if (vUI == null || vUI == m_Showing || vUI.name == GlobalConst.UIMainInterface || (!vUI.IsHide && (!vLeavingRace || IsShownThisFrame(vUI))))
            {
                continue;
            }
            m_UIMap.Remove(vUI.name);
            m_ShowList.Remove(vUI);
            Destroy(vUI.gameObject);
        }
        return null;
    }

    /// <summary>
    /// Screens shown when a level began to load, other than on leaving a race.
    /// </summary>
    private List<UIBase> m_ShownBeforeLoad = new List<UIBase>();

    private static bool IsInRace()
    {
        return GameSceneManager.Singleton() != null && GameSceneManager.Singleton().mCurrentLevel is GameSceneMainGame;
    }

    private object OnHandleInitLevelFinish(object pSender)
    {
        if (IsInRace())
        {
            foreach (UIBase vUI in m_ShownBeforeLoad)
            {
                if (vUI != null && !vUI.IsHide && vUI.name != GlobalConst.UIMainInterface)
                {
                    OnHandleHideUI(vUI.name);
                }
            }
        }
        m_ShownBeforeLoad.Clear();
        return null;
    }

    /// <summary>
    /// Destroys every loaded screen and tip (before a scene change); each is loaded again on its
    /// next show.
    /// </summary>
    private object OnHandleDestroyAllUI(object pSender)
    {
        foreach (UIBase vUI in m_UIMap.Values)
        {
            if (vUI != null)
            {
                Destroy(vUI.gameObject);
            }
        }
        m_UIMap.Clear();
        m_ShowList.Clear();
        foreach (UITip vTip in m_TipList)
        {
            if (vTip != null)
            {
                Destroy(vTip.gameObject);
            }
        }
        m_TipList.Clear();
        return null;
    }
    #endregion

    #region 提示
    private object OnHandleShowTip(object pSender)
    {
        UITipShowInfo vInfo = pSender as UITipShowInfo;
        if (vInfo == null)
        {
            return null;
        }
        GameObject vPrefab = ResourcesManager.Singleton().LoadUIObj(UINameConst.UITip);
        if (vPrefab == null)
        {
            LogManager.LogError("UIManager: no prefab " + UINameConst.UITip);
            return null;
        }
        GameObject vObj = Instantiate(vPrefab) as GameObject;
        vObj.name = UINameConst.UITip;
        vObj.transform.parent = transform;
        vObj.SetActive(true);
        UITip vTip = vObj.GetComponent<UITip>();
        m_TipList.RemoveAll(delegate(UITip vOld) { return vOld == null; });
        m_TipList.Add(vTip);
        vTip.ShowUI(vInfo);
        return null;
    }

    private object OnHandleHideTipByTag(object pSender)
    {
        int vTag = (int)pSender;
        foreach (UITip vTip in m_TipList.ToArray())
        {
            if (vTip != null && vTip.GetTag() == vTag)
            {
                vTip.CloseTip();
            }
        }
        return null;
    }

    private object OnHandleShowTipText(object pSender)
    {
        UITipTextShowInfo vInfo = pSender as UITipTextShowInfo;
        if (vInfo == null)
        {
            return null;
        }
        if (m_TipText == null)
        {
            GameObject vObj = new GameObject("UITipText");
            vObj.transform.parent = transform;
            m_TipText = vObj.AddComponent<UITipText>();
        }
        m_TipText.ShowUI(vInfo);
        return null;
    }

    private object OnHandleHideTipText(object pSender)
    {
        if (m_TipText != null)
        {
            m_TipText.HideUI(m_TipText.name);
        }
        return null;
    }
    #endregion

    #region 加载遮挡
    private object OnHandleShowLoadingBlock(object pSender)
    {
        CancelInvoke("HideLoadingBlock");
        m_LoadingBlock.SetActive(true);
        return null;
    }

    /// <summary>
    /// pSender: seconds to wait before hiding; none or -1 hides at once.
    /// </summary>
    private object OnHandleHideLoadingBlock(object pSender)
    {
        HideAfter(pSender, HideLoadingBlock);
        return null;
    }

    private void HideLoadingBlock()
    {
        m_LoadingBlock.SetActive(false);
    }

    /// <summary>
    /// The block also shows how far a scene change has got (2 old level removed, 3 new level
    /// loading).
    /// </summary>
    private object OnHandleLoadingGameState(object pSender)
    {
        m_LoadingGameState = pSender is int ? (int)pSender : 0;
        return OnHandleShowLoadingBlock(pSender);
    }

    private object OnHandleShowLoadingTransparent(object pSender)
    {
        CancelInvoke("HideLoadingTransparent");
        m_LoadingTransparent.SetActive(true);
        return null;
    }

    private object OnHandleHideLoadingTransparent(object pSender)
    {
        HideAfter(pSender, HideLoadingTransparent);
        return null;
    }

    private void HideLoadingTransparent()
    {
        m_LoadingTransparent.SetActive(false);
    }

    /// <summary>
    /// Runs vHide after the seconds pSender gives, through Invoke so that the next show cancels
    /// it; none or -1 runs it at once.
    /// </summary>
    private void HideAfter(object pSender, System.Action vHide)
    {
        float vDelay = pSender is float ? (float)pSender : -1f;
        if (vDelay > 0f)
        {
            Invoke(vHide.Method.Name, vDelay);
        }
        else
        {
            vHide();
        }
    }
    #endregion
}
