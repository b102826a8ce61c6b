using System;
using GameServerStandIn;
using UnityEngine;
using Xunit;
using static GameSession;

/// <summary>
/// Screens driven by click and type alone, through what the prefab stand-in wires (handler buttons,
/// cell buttons, title-bar child screens, toggles' and sliders' onChange, grid parts), in the started
/// client against the game server stand-in.
/// </summary>
[Collection("Engine")]
public class ScreenWiringTests : IDisposable
{
    private ClientSession m_Client;
    private Session m_Session;

    public ScreenWiringTests()
    {
        ServerSettings settings = new ServerSettings();
        settings.m_ConfigFolder = ConfigFolder();
        settings.m_GuideRaceFlag = 1;
        m_Client = new ClientSession("screen-wiring-tests", settings);
        RunUntil(() => ClientSession.Shows("UILogin"));
        m_Client.EnterMain("wire1");
        RunUntil(() => m_Client.m_Server.SessionsOf("wire1").Count > 0);
        m_Session = m_Client.m_Server.SessionsOf("wire1")[0];
    }

    public void Dispose()
    {
        m_Client.Dispose();
    }

    /// <summary>
    /// The character gets diamonds (the server's gold) as a reward would give them.
    /// </summary>
    private void GiveDiamonds(uint gold)
    {
        m_Session.m_Character.m_Info.gold = gold;
        GarageHandlers.SendModification(m_Session, (uint)zenvodor.app.unit.UnitModType.UMT_gold);
        RunUntil(() => DataUserManager.Singleton().GetUserInfo().DiamondCount == gold);
    }

    private static void Click(string name)
    {
        RunUntil(() => GameObject.Find(name.Split('#')[0]) != null);
        Program.Command("click " + name, false);
    }

    [Fact]
    public void ShopCellBuyButtonBuysGoldCoinsWithDiamondsOnlyWhenTheyAreThere()
    {
        Click("UIMainInterface_OpenShopButton");
        Click("m_TitlePanel/m_grid/1");
        Program.Command("wait 0.5", false);
        Click("Item_0/UIShop_BuyButton");
        RunUntil(() => Program.Screens().Contains("UITip_Button1"));
        Assert.Equal(0ul, m_Session.m_Character.m_Info.copper);

        // The tip's first button goes to the diamond tab.
        Click("UITip_Button0");
        GiveDiamonds(100);
        Click("m_TitlePanel/m_grid/1");
        Program.Command("wait 0.5", false);
        Click("Item_0/UIShop_BuyButton");
        RunUntil(() => m_Session.m_Character.m_Info.copper > 0 && m_Session.m_Character.m_Info.gold < 100);
    }

    [Fact]
    public void StaminaButtonConfirmBuysStamina()
    {
        GiveDiamonds(100);
        uint before = m_Session.m_Character.m_Info.physical;
        Click("physicalButton");
        Click("UITip_Button0");
        // The server counts the buy before it adds the stamina.
        RunUntil(() => m_Session.m_Character.m_Info.buy_physical_count == 1 && m_Session.m_Character.m_Info.physical > before);
    }

    [Fact]
    public void TitleBarSettingsOpenAndTheirSliderSwitchesVoiceOff()
    {
        Click("settingButton");
        RunUntil(() => ClientSession.Shows("UIGameSettingMainUI"));
        Program.Command("wait 0.2", false);
        Assert.Contains("NameLabel: " + Localization.Get("UISetting_1"), Program.Screens());

        Program.Command("type Voice/Slider 0.2", false);
        Assert.Equal(0, GlobalValueManager.GetValue<int>("CONFIGURE_VOICE_ENABLE", 1));
        Assert.Equal(0.25f, GameObject.Find("Voice/Slider").GetComponent<UISlider>().value);
    }

    [Fact]
    public void AccountPageSharesAndTheImagePageKeepsItsVideoSwitch()
    {
        // On a platform that records video the image page shows its switch.
        DataConfigAppPlatform.Singleton().GetConfigInfoWithName("GoogleHK").VideoTape = true;
        Click("settingButton");
        RunUntil(() => ClientSession.Shows("UIGameSettingMainUI"));
        Program.Command("wait 0.5", false);
        // The share buttons call the WeChat share (IOSWeChatUtil), whose native part is empty here.
        Click("OnShareF");
        Click("OnShareQ");
        // The switch shows off (its OffLabel), is turned on, and shows on (OnLabel) when the screen opens again.
        Click("Image/m_SwitchVideo/OffLabel");
        Program.Command("type Image/m_SwitchVideo/Slider 0.9", false);
        Assert.Equal(1, GlobalValueManager.GetAllowVideo());

        Click("UIGameSettingMainUI/m_TitlePanelControl/returnButton");
        RunUntil(() => !Program.Screens().Contains("UIGameSettingMainUI"));
        Click("settingButton");
        Program.Command("wait 0.5", false);
        Click("Image/m_SwitchVideo/OnLabel");
        Assert.Equal(0.76f, GameObject.Find("Image/m_SwitchVideo/Slider").GetComponent<UISlider>().value);
    }

    [Fact]
    public void TopRankTabSendsItsRankRequest()
    {
        NetTests.NetProbe probe = m_Client.Watch(GameEvent.WebEvent.kMSGIDX_REP_PVP_TOP_RANK);
        Click("UIMainInterface_TopRankButton");
        RunUntil(() => ClientSession.Shows("UITopRank"));
        Program.Command("wait 0.5", false);
        Assert.Empty(probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_PVP_TOP_RANK]);

        Click("tag_3/m_uiTog");
        RunUntil(() => probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_PVP_TOP_RANK].Count > 0);
    }

    [Fact]
    public void CareerTileOpensTheCareerMap()
    {
        Click("UIMainInterface_StartGameButton");
        Click("0/0");
        RunUntil(() => ClientSession.Shows("UICareerMapInterface"));
        Program.Command("wait 2", false);
        Assert.Contains("chapterLabel: 1/", Program.Screens());
    }

    [Fact]
    public void MoreButtonSlidesTheExtraButtonsOutAndBack()
    {
        // The "more" button slides the extra buttons' panel out and back, its label following, and throws nothing.
        string thrown = null;
        Application.logMessageReceived += (text, stack, type) => thrown = text.Contains("Exception") ? text : thrown;
        Click("UIMainInterface_ShowButton");
        Program.Command("wait 1.5", false);
        Assert.Contains("m_MoreLabel: " + Localization.Get("UIMainInterface17"), Program.Screens());
        Assert.Equal(50f, GameObject.Find("UIMainInterface/buttonPanel").transform.localPosition.x);
        Click("UIMainInterface_ShowButton");
        Program.Command("wait 1.5", false);
        Assert.Contains("m_MoreLabel: " + Localization.Get("UIMainInterface18"), Program.Screens());
        Assert.Equal(800f, GameObject.Find("UIMainInterface/buttonPanel").transform.localPosition.x);
        Assert.Null(thrown);
    }
}
