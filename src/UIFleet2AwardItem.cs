using UnityEngine;
using zenvodor.app.scene;

/// <summary>
/// Row of the award list; UIFleet2Award fills its labels directly and toggles m_select to mark the
/// player's tier.
/// </summary>
public class UIFleet2AwardItem : MonoBehaviour
{
    public UILabel m_txtRank;
    public UILabel m_txtBonus;
    public UISprite m_select;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowInfo()
    {

    }

}
