using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// How the main-menu 3-D scene shows behind a screen (GameSceneMainUI reads it after each show
/// and hide): not at all, rendered into the screen's texture, or as the live 3-D view.
/// </summary>
public enum EShowUIScene
{
    None = 0,
    Show2D = 1,
    Show3D = 2,
}

/// <summary>
/// Settings of one screen, set on its prefab: which screens may be opened from its title bar
/// (TitlePanelControl opens the shop or settings only when they are listed) and how the 3-D scene
/// shows behind it.
/// </summary>
public class UIProperty : MonoBehaviour
{
    public List<string> m_ChildUI = new List<string>();
    public EShowUIScene IsShowUIScene = EShowUIScene.None;

    public bool GetIsContainsChildUI(string vUIName)
    {
        return m_ChildUI.Contains(vUIName);
    }
}
