using System;
using System.Collections.Generic;
using GameServerStandIn;
using UnityEngine;
using Xunit;
using static zenvodor.protocol.c2ss;
using static GameSession;

/// <summary>
/// Garage and economy jobs (architecture §8 B11-B18, D38-D42) in the started client (run/Program.cs
/// scene, tables loaded by the boot), logged in to the main interface and driven by click as on
/// standard input, against the game server stand-in on a free loopback port.
/// </summary>
[Collection("Engine")]
public class GarageJobsTests : IDisposable
{
    private ClientSession m_Client;
    private GameServer m_Server;
    private NetTests.NetProbe m_Probe;
    private Session m_Session;
    private GarageHandlers.GarageState m_State;

    public GarageJobsTests()
    {
        ServerSettings settings = new ServerSettings();
        settings.m_ConfigFolder = ConfigFolder();
        settings.m_GuideRaceFlag = 1;
        m_Client = new ClientSession("garage-jobs-tests", settings);
        m_Server = m_Client.m_Server;
        m_Probe = m_Client.Watch(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, GameEvent.UIEvent.EVENT_UI_SHOW_UI);
        RunUntil(() => ClientSession.Shows("UILogin"));
    }

    public void Dispose()
    {
        m_Client.Dispose();
    }

    /// <summary>
    /// Developer login of a new character, as UILogin and the creation screen do, who owns the
    /// cars of the Car table given (as purchases would give them); the main scene is ready once
    /// the car list is in.
    /// </summary>
    private void EnterMain(string account, params uint[] cars)
    {
        m_Client.EnterMain(account);
        RunUntil(() => m_Server.SessionsOf(account).Count > 0 && m_Probe.m_Got[GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH].Count > 0);
        m_Session = m_Server.SessionsOf(account)[0];
        m_State = GarageHandlers.StateOf(m_Session);
        foreach (uint car in cars)
        {
            GarageHandlers.AddCar(m_Session, m_State, car);
        }
        RunUntil(() => UICarPort.Singleton().GetCarCount() == cars.Length);
    }

    /// <summary>
    /// Gives the character copper and gold (the client's gold coins and diamonds), as a reward
    /// would, and waits until the client has them.
    /// </summary>
    private DataUserInfo GiveMoney(ulong copper, uint gold)
    {
        DataUserInfo user = DataUserManager.Singleton().GetUserInfo();
        if (copper > 0)
        {
            m_Session.m_Character.m_Info.copper = copper;
            GarageHandlers.SendModification(m_Session, (uint)zenvodor.app.unit.UnitModType.UMT_copper);
        }
        if (gold > 0)
        {
            m_Session.m_Character.m_Info.gold = gold;
            GarageHandlers.SendModification(m_Session, (uint)zenvodor.app.unit.UnitModType.UMT_gold);
        }
        RunUntil(() => (copper == 0 || user.CoinCount == copper) && (gold == 0 || user.DiamondCount == gold));
        return user;
    }

    private static void Click(string button)
    {
        RunUntil(() => Program.FindNamed(button) != null);
        Program.Command("click " + button, false);
        Program.Command("wait 0.5", false);
    }

    /// <summary>
    /// Career level played with the stars given, as the server's pass list (RepInstancePassInfo)
    /// tells it after a race.
    /// </summary>
    private void PassCareer(uint level, byte stars)
    {
        Net.ByteArray reply = m_Session.Reply(GameEvent.WebEvent.kMSGIDX_REP_INSTANCE_PASS_INFO);
        reply.Put((byte)1);
        reply.Put((ushort)1);
        reply.Put((uint)1);
        reply.Put(level);
        reply.Put(stars);
        reply.Put((uint)0);
        reply.Put((uint)0);
        reply.Put((ushort)0);
        m_Session.Send(reply);
        RunUntil(() => DataUserManager.Singleton().GetUserInstance().HadPlayedEle(level, stars));
    }

    /// <summary>
    /// The refit button, the parts tab, the first part's slot (UnitOrder's order), then the refit
    /// button again opens the part's upgrade screen.
    /// </summary>
    private static void OpenFirstPartUpgrade()
    {
        Click("UIMainInterface_CarModificationButton");
        Opened("UIUpdateCarInterface");
        Click("UIUpdateCar_SubUnitBtn");
        Click("m_InitNode/Item_" + (DataConfigUnitOrder.Singleton().GetConfigInfo(2, 1).Order - 1));
        Click("UIUpdateCarInterface/UIMainInterface_CarModificationButton");
        Opened("UIPartUpGrade2");
    }

    /// <summary>
    /// Waits for the screen and the moment its buttons take to be hooked.
    /// </summary>
    private static void Opened(string screen)
    {
        RunUntil(() => ClientSession.Shows(screen));
        Program.Command("wait 1", false);
    }

    /// <summary>
    /// Whether a tip shows the text of the key (UITip's message).
    /// </summary>
    private static bool Tip(string key)
    {
        return ClientSession.WaitFor("m_MessageLabel: " + Localization.Get(key));
    }

    [Fact]
    public void NextCarButtonMakesTheNextCarTheServersCurrentCar()
    {
        EnterMain("gj12", 1001, 1002);
        DataUserCarPort cars = DataUserManager.Singleton().GetUserCarPort();
        ulong first = cars.GetCarDataWithPos(0).m_UniID;
        ulong second = cars.GetCarDataWithPos(1).m_UniID;
        m_Probe.Watch(GameEvent.WebEvent.kMSGIDX_RACE_CAR_LIST);

        // The garage shows the car the player has; the button moves to the other one.
        ulong picked = m_State.m_CurCar == first ? second : first;
        Click(picked == second ? "UIMainInterface_NextCarButton" : "UIMainInterface_PrevoiusCarButton");
        RunUntil(() => m_State.m_CurCar == picked && m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_RACE_CAR_LIST].Count > 0);
        Assert.Equal(picked, cars.m_CurrentSelectCarID);
    }

    [Fact]
    public void CarBoughtInTheShowroomIsOnTheMainInterfaceAfterReturn()
    {
        EnterMain("gj11", 1001);
        DataUserInfo user = GiveMoney(60000, 0);

        // The buy-car button opens the showroom on its scene; the next car there is bought with
        // gold coins, then the showroom's own return button goes back to the main scene.
        Click("UIMainInterface_BuyCarButton");
        RunUntil(() => UIShopCarPort.Singleton() != null && UIShopCarPort.Singleton().GetCarCount() > 1);
        Opened("UIBuyCarInterface");
        Click("nextButton");
        CarConfigInfo car = UIShopCarPort.Singleton().GetCurrentCar().m_CarConfig;
        Click("buyButton_Coin");
        RunUntil(() => DataUserManager.Singleton().GetUserCarPort().GetIsOwnCar(car.TypeId));
        RunUntil(() => user.CoinCount == 60000 - (uint)car.CostValue[0]);
        Click("UIBuyCarInterface/m_TitlePanelControl/returnButton");
        RunUntil(() => !ClientSession.Shows("UIBuyCarInterface") && GameObject.Find("Scene_0_1") != null);
        Assert.True(ClientSession.WaitFor("carNameLabel: " + car.Name), Program.Screens());
        Assert.True(m_State.m_Cars.Exists(c => c.m_Template == car.TypeId));
    }

    [Fact]
    public void MainUnitUpgradedOnTheRefitScreenIsPaidAndRefusedWithoutMoney()
    {
        EnterMain("gj15", 1001);
        DataUserInfo user = GiveMoney(0, 15);
        PassCareer(DataConfigGame.Update[0], (byte)DataConfigGame.Update[1]);
        DataCarInfo car = DataUserManager.Singleton().GetUserCarPort().GetCurCarData();
        int slot = (int)DataConfigUnitOrder.Singleton().GetConfigInfo(1, 1).Order - 1;
        DataConfigMainUnitInfo unit = DataConfigMainUnit.Singleton().getMainUnitConfigInfo(car.m_MainUnit[slot].m_ID);

        // The main panel's refit button opens the refit screen on the car shown; its upgrade
        // button levels up the unit picked there (the first of the list).
        Click("UIMainInterface_CarModificationButton");
        Opened("UIUpdateCarInterface");
        Click("UIUpdateCarInterface/UIMainInterface_CarModificationButton");
        RunUntil(() => car.m_MainUnit[slot].m_ID == unit.NextLevelID);
        RunUntil(() => user.DiamondCount == 15 - (ulong)unit.LevelUp_Resource_Value);
        Assert.Equal(unit.NextLevelID, m_State.m_Cars[0].m_Modules[slot].m_Type);

        // The next unit of the list costs gold coins, which the player has none of.
        Click("m_InitNode/Item_1");
        Click("UIUpdateCarInterface/UIMainInterface_CarModificationButton");
        Assert.True(Tip("SHOP_21"));
        Assert.Equal(15 - (ulong)unit.LevelUp_Resource_Value, user.DiamondCount);
    }

    [Fact]
    public void RefitScreensReturnLeavesItForTheMainInterfaceFromEachTab()
    {
        EnterMain("gj15r", 1001);
        PassCareer(DataConfigGame.Update[0], (byte)DataConfigGame.Update[1]);
        // The refit screen's own title bar (not its attribute panel's) returns to the main
        // interface, from its unit, part and paint tabs alike.
        foreach (string tab in new string[] { "UIUpdateCar_MainUnitBtn", "UIUpdateCar_SubUnitBtn", "UIUpdateCar_PaintBtn" })
        {
            Click("UIMainInterface_CarModificationButton");
            Opened("UIUpdateCarInterface");
            Click(tab);
            Click("UIUpdateCarInterface/m_TitlePanelControl/returnButton");
            RunUntil(() => !ClientSession.Shows("UIUpdateCarInterface"));
            Assert.True(ClientSession.Shows("UIMainInterface"));
        }
    }

    [Fact]
    public void SuitPaintBoughtOnThePaintTabIsPaidAndPutOnTheCar()
    {
        EnterMain("gj16", 1001);
        DataUserInfo user = GiveMoney(0, 150);
        PassCareer(DataConfigGame.Update[0], (byte)DataConfigGame.Update[1]);
        DataCarInfo car = DataUserManager.Singleton().GetUserCarPort().GetCurCarData();

        // The refit screen's paint tab lists the base paint and the car's suit paint; the second
        // is picked and its button buys it for diamonds, then puts it on the car.
        CarPaintConfigInfo paint = DataConfigCarPaint.Singleton().getInfoByCarIdAndPathType(car.m_CarID, 7);
        paint.AccelerationAdd = 10;
        Click("UIMainInterface_CarModificationButton");
        Opened("UIUpdateCarInterface");
        Click("UIUpdateCar_PaintBtn");
        UICarPaintAttPane stats = Program.FindNamed("m_attPane").GetComponent<UICarPaintAttPane>();
        float baseAcceleration = stats.m_AccelerationBar.value;
        Click("m_itemPrefab(Clone)/OnClickItem#2");
        // The paint's quicker acceleration shows on its own bar; the base bar keeps the car's.
        Assert.True(stats.m_AccelerationBar_NextLevel.gameObject.activeSelf);
        Assert.Equal(baseAcceleration, stats.m_AccelerationBar.value);
        Click("m_carPaintView/OnClickButton");
        RunUntil(() => car.m_PaintInfo.curr_idx == paint.ID);
        Assert.Equal(150 - (ulong)paint.Cost_Value, user.DiamondCount);
        Assert.Equal(paint.ID, m_State.m_Cars[0].m_SuitPaint);
    }

    /// <summary>
    /// The path of the backpack's first-page cell that shows the item.
    /// </summary>
    private static string PackCell(uint item)
    {
        UIPackItem cell = null;
        RunUntil(() => (cell = System.Array.Find(UnityEngine.Object.FindObjectsOfType<UIPackItem>(),
            i => i.info != null && i.info.id == item && i.transform.parent.parent.name == "page0")) != null);
        return "page0/m_items/" + cell.name;
    }

    [Fact]
    public void PackItemsAreSoldAndAChestIsOpened()
    {
        EnterMain("gj17", 1001);
        ItemConfigInfo part = DataConfigItem.Singleton().getItemConfigInfo(3002);
        ItemConfigInfo chest = DataConfigItem.Singleton().getItemConfigInfo(3004);
        // As race rewards give them.
        GarageHandlers.AddItem(m_Session, m_State, part.ID, 3, zenvodor.app.item.ItemAction.ITEM_ACTION_CREATE);
        GarageHandlers.AddItem(m_Session, m_State, chest.ID, 1, zenvodor.app.item.ItemAction.ITEM_ACTION_CREATE);
        ItemDataManager items = ItemDataManager.Instance;
        RunUntil(() => items.GetHasItemCount(part.ID) == 3 && items.GetHasItemCount(chest.ID) == 1);
        DataUserInfo user = DataUserManager.Singleton().GetUserInfo();
        ulong coins = user.CoinCount;

        // The pack button opens the backpack: the part's cell opens the item box, whose sell
        // button sells the stack; the chest's cell opens the chest, which holds a part.
        Click("UIMainInterface_OpenPackButton");
        Opened("UIPack");
        Click(PackCell(part.ID) + "/OnClickItem");
        Opened("UIItemInfoBox");
        Click("UIItemInfoBox/OnSellClick");
        RunUntil(() => items.GetHasItemCount(part.ID) == 0);
        RunUntil(() => user.CoinCount == coins + 3 * (ulong)part.sell_value);
        Click(PackCell(chest.ID) + "/OnClickItem");
        RunUntil(() => items.GetHasItemCount(chest.ID) == 0 && items.GetHasItemCount(part.ID) == 1);
        Assert.False(m_State.m_Items.Exists(i => i.m_Type == chest.ID));
    }

    [Fact]
    public void KeyIsUsedInTheBackpackForItsCarAndAMissileIsRefused()
    {
        EnterMain("gj17u", 1001);
        ItemConfigInfo key = DataConfigItem.Singleton().getItemConfigInfo(3001);
        ItemConfigInfo missile = DataConfigItem.Singleton().getItemConfigInfo(3007);
        // As the mystic shop sells them.
        GarageHandlers.AddItem(m_Session, m_State, key.ID, 1, zenvodor.app.item.ItemAction.ITEM_ACTION_CREATE);
        GarageHandlers.AddItem(m_Session, m_State, missile.ID, 1, zenvodor.app.item.ItemAction.ITEM_ACTION_CREATE);
        ItemDataManager items = ItemDataManager.Instance;
        RunUntil(() => items.GetHasItemCount(key.ID) == 1 && items.GetHasItemCount(missile.ID) == 1);

        // A race item is not used in the pack; the key's cell uses it for its car.
        Click("UIMainInterface_OpenPackButton");
        Opened("UIPack");
        Click(PackCell(missile.ID) + "/OnClickItem");
        Assert.True(ClientSession.WaitFor("m_MessageLabel: " + string.Format(Localization.Get("ITEM_10"), missile.colorName)));
        Click("UITip_Button0");
        Click(PackCell(key.ID) + "/OnClickItem");
        uint car = key.FunctionValue(ItemFunctionType.ITEM_FUN_TYPE_CAR_ID);
        RunUntil(() => DataUserManager.Singleton().GetUserCarPort().GetIsOwnCar(car) && items.GetHasItemCount(key.ID) == 0);
        Assert.Equal(1, items.GetHasItemCount(missile.ID));
    }

    [Fact]
    public void GoodsBoughtInTheSecretShopArePaidAndTheShopRefreshes()
    {
        EnterMain("gj40", 1001);
        DataUserInfo user = GiveMoney(100000, 1000);

        // The secret shop button opens the shop with its goods; a good's buy button buys it and
        // the refresh button draws new goods.
        Click("UIMainInterface_OpenSecretShopButton");
        RunUntil(() => System.Array.Exists(UnityEngine.Object.FindObjectsOfType<SecretShopItem>(), i => i.m_Info != null));
        Opened("UISecretShop");
        SecretShopItem goods = System.Array.Find(UnityEngine.Object.FindObjectsOfType<SecretShopItem>(), i => i.m_Info != null);
        bool coins = goods.m_Info.buy_type == zenvodor.app.item.UseEffectType.USE_ITEM_EFFECT_COPPER;
        ulong price = goods.m_Info.buy_value;
        Click(goods.name + "/BuyButtonOnClick");
        RunUntil(() => goods.m_Info.is_buy == 1);
        Assert.Equal(coins ? 100000 - price : 100000, user.CoinCount);
        Assert.Equal(coins ? 1000 : 1000 - price, user.DiamondCount);
        Click("OnRefreshBtnClicked");
        RunUntil(() => goods.m_Info == null || goods.m_Info.is_buy == 0);
    }

    [Fact]
    public void KeyBoughtInTheSecretShopIsListedInTheBackpackAtOnce()
    {
        EnterMain("gj40k", 1001);
        GiveMoney(0, 1000);
        Click("UIMainInterface_OpenPackButton");
        Opened("UIPack");
        Click("UIPack/m_TitlePanelControl/returnButton");

        // The secret shop's goods are drawn again until they hold the Car 2 key, which is bought;
        // the backpack opened again lists it.
        Click("UIMainInterface_OpenSecretShopButton");
        Opened("UISecretShop");
        SecretShopItem key = null;
        for (int i = 0; i < 20 && (key = System.Array.Find(UnityEngine.Object.FindObjectsOfType<SecretShopItem>(), g => g.m_Info != null && g.m_Info.item_id == 3001)) == null; i++)
        {
            Click("OnRefreshBtnClicked");
        }
        // Its page of the list (four goods a page), as the list scrolls to it.
        Click("m_ItemListView/" + key.transform.parent.parent.name + "/m_Grid/" + key.name + "/BuyButtonOnClick");
        RunUntil(() => ItemDataManager.Instance.GetHasItemCount(3001) == 1);
        Click("UISecretShop/m_TitlePanelControl/returnButton");
        Click("UIMainInterface_OpenPackButton");
        PackCell(3001);
    }

    [Fact]
    public void DiamondDrawOfTheLotteryIsPaidAndGivesItsPrize()
    {
        EnterMain("gj41", 1001);
        DataUserInfo user = GiveMoney(5000, 1000);
        PassCareer(DataConfigGame.lottery_open_copy_id, (byte)DataConfigGame.lottery_open_copy_star);
        LotteryConfigInfoStyle draw = DataConfigLotteryStyle.Singleton().GetConfigInfo(UILotteryMain.LOTTERY_TYPE_GOLD);
        m_Probe.Watch(GameEvent.EventLottery.EVENT_LOTTERY_COMEBACK);

        // The treasure button opens the lottery; its diamond draw spins the wheel and the prize
        // comes back from the server.
        Click("UIMainInterface_TreasureButton");
        Opened("UILottery2");
        Click("OnClickStyle2");
        RunUntil(() => m_Probe.m_Got[GameEvent.EventLottery.EVENT_LOTTERY_COMEBACK].Count > 0);
        List<zenvodor.protocol.ss2c.LottertInfo2C> prizes = (List<zenvodor.protocol.ss2c.LottertInfo2C>)m_Probe.m_Got[GameEvent.EventLottery.EVENT_LOTTERY_COMEBACK][0];
        LotteryConfigInfo2 prize = DataConfigLottery2.Singleton().GetConfigInfo(prizes[prizes.Count - 1].lattice_idx);
        ulong won = prize.TypeArr[0] == 1 && prize.IDArr[0] == (uint)zenvodor.app.unit.UnitModType.UMT_gold ? prize.ValueArr[0] : 0;
        RunUntil(() => user.DiamondCount == 1000 - (ulong)draw.Cost_Value + won);
        Assert.True(ClientSession.WaitFor(prize.Title));

        // Once the wheel stops, the coin draw is VIP 0's one (VIP.xml LotteryCount): a second
        // one is refused.
        Program.Command("wait 8", false);
        Click("OnClickStyle1");
        RunUntil(() => user.lottery_copper_count == 1);
        Program.Command("wait 8", false);
        Click("OnClickStyle1");
        Assert.True(Tip("UILottery_3"));
    }

    [Fact]
    public void InvestmentTierBoughtFromTheActivityButtonIsPaidAndCounted()
    {
        EnterMain("gj42", 1001);
        DataUserInfo user = GiveMoney(0, 150);
        ShopConfigInfo tier = (ShopConfigInfo)DataConfigShop.Singleton().getShopInfoList((int)ShopTypeConst.SHOP_INVEST)[0];

        // While the investment is on sale (InvestGainOpenTime after creation, for
        // InvestGainEffectTime) the activity button opens UIInvest, whose button buys the first tier.
        Click("UIMainInterface_OpenActivityButton");
        Opened("UIInvest");
        Click("UIInvest/OnClickInvest");
        RunUntil(() => user.investFlag == 1);
        Assert.Equal(150 - tier.Buy_Resource_Value, user.DiamondCount);
        RunUntil(() => user.CoinCount == tier.Gain_Resource_Value);

        // The second tier costs more diamonds than are left.
        Click("UIInvest/OnClickInvest");
        Assert.True(Tip("SHOP_0"));
        Assert.Equal(1u, m_Session.m_Character.m_Info.investFlag);
    }

    [Fact]
    public void PaintGoodsOfTheShopOpenTheCarPreview()
    {
        EnterMain("gj13b", 1001);

        // The shop's paint tab lists the paint goods (list 15); a cell opens the car preview with
        // the good's paint on its car.
        Click("UIMainInterface_OpenShopButton");
        Opened("UIShop");
        Click("UIShop/m_TitlePanel/m_grid/2");
        Click("Item_0/OnClickItem");
        Opened("UIPreviewCar");
        ShopConfigInfo paint = (ShopConfigInfo)DataConfigShop.Singleton().getShopInfoList(15)[0];
        Assert.True(ClientSession.WaitFor("txt_paintName: " + DataConfigCarPaint.Singleton().getConfigInfo(paint.ID).Name));
        Assert.True(ClientSession.WaitFor("txt_carName: " + DataConfigCar.Singleton().getCarConfigInfo((uint)paint.Slot).Name));
    }

    [Fact]
    public void PartUnloadedOnTheRefitScreenGoesToTheBackpack()
    {
        EnterMain("gj15b", 1001);
        PassCareer(DataConfigGame.Update[0], (byte)DataConfigGame.Update[1]);
        Click("UIMainInterface_CarModificationButton");
        Opened("UIUpdateCarInterface");
        uint part = m_State.m_Cars[0].m_Parts[0].m_Type;

        // The parts tab lists the car's part slots in UnitOrder's order; the first part's slot
        // shows its unit pane, whose unload button (and the tip's confirm) puts it in the pack.
        Click("UIUpdateCar_SubUnitBtn");
        Click("m_InitNode/Item_" + (DataConfigUnitOrder.Singleton().GetConfigInfo(2, 1).Order - 1));
        Click("unitInfoPane/btnUnpack");
        Click("UITip_Button0");
        RunUntil(() => ItemDataManager.Instance.GetHasItemCount(part) == 1);
        Assert.Equal(0u, m_State.m_Cars[0].m_Parts[0].m_Type);
    }

    [Fact]
    public void PartComposedWithMaterialsIsPaidAndRefusedWithoutGoldCoins()
    {
        EnterMain("gj15c", 1001);
        DataUserInfo user = GiveMoney(4000, 0);
        // Engine parts, as race rewards give them: the part eats them for experience.
        GarageHandlers.AddItem(m_Session, m_State, 3002, 5, zenvodor.app.item.ItemAction.ITEM_ACTION_CREATE);
        PassCareer(DataConfigGame.Update[0], (byte)DataConfigGame.Update[1]);
        SubUnitConfigInfo part = DataConfigSubUnit.Singleton().getSubUnitConfigInfo(m_State.m_Cars[0].m_Parts[0].m_Type);

        // The parts tab's slot, then the refit button opens the part's upgrade screen with the
        // first material picked; its upgrade button composes the part into the next level, for
        // gold coins the 4000 held do not cover.
        OpenFirstPartUpgrade();
        Click("UIPartUpGrade2/OnUpGradeBtnClicked");
        Assert.True(Tip("SHOP_21"));
        Assert.Equal(part.ID, m_State.m_Cars[0].m_Parts[0].m_Type);

        GiveMoney(6000, 0);
        Click("UITip_Button0");
        Click("UIPartUpGrade2/OnUpGradeBtnClicked");
        RunUntil(() => m_State.m_Cars[0].m_Parts[0].m_Type == part.NextID);
        RunUntil(() => user.CoinCount == 6000 - part.LevelUp_Resource_Value);
        // Its return shows the garage and leaves the part page closed.
        Click("UIPartUpGrade2/m_TitlePanelControl/returnButton");
        Assert.False(ClientSession.Shows("UIPartUpGrade2"));
        Assert.True(ClientSession.Shows("UIUpdateCarInterface"));
    }

    [Fact]
    public void GirlIsActivatedSelectedAndLevelledWithRoses()
    {
        EnterMain("gj18", 1001);
        ModelConfigInfo girl = DataConfigModel.Singleton().GetModelConfigInfo(100101);
        CarGirlDataManager girls = CarGirlDataManager.Singleton();
        DataUserInfo user = GiveMoney(girl.ActiveValue - 1, 0);

        // The girl button's list: the first girl is locked and costs gold coins the character
        // lacks; with them her cell activates her.
        Click("UIMainInterface_ShowGirlButton");
        Opened("UIGirl");
        Click("Girl0");
        Assert.True(Tip("GIRL_1"));
        Assert.Null(girls.GetGirlInfo(girl.MainID));
        GiveMoney(girl.ActiveValue + 100, 0);
        Click("Girl0");
        RunUntil(() => girls.GetGirlInfo(girl.MainID) != null);
        RunUntil(() => user.CoinCount == 100);

        // Her cell now opens her page: she goes with the player, and three roses sent take her
        // to level 2.
        GarageHandlers.AddItem(m_Session, m_State, girl.LevelupID, 3, zenvodor.app.item.ItemAction.ITEM_ACTION_CREATE);
        RunUntil(() => ItemDataManager.Instance.GetHasItemCount(girl.LevelupID) == 3);
        Click("Girl0");
        Opened("UIGirlInfoPanel");
        Click("UIGirlInfoPanel/OnClickSetCurrent");
        RunUntil(() => girls.m_selMainID == girl.MainID);
        Assert.False(ClientSession.Shows("UINewGirlOpen"));
        Click("UIGirlInfoPanel/OnClickUp");
        Opened("UIGirlSendRose");
        Click("UIGirlSendRose/OnClickSend");
        RunUntil(() => girls.GetGirlInfo(girl.MainID).id == girl.NextModelID);
        Assert.Equal(0, ItemDataManager.Instance.GetHasItemCount(girl.LevelupID));
        // Neither brought the new-girl pop-up; the girl screens stay.
        Assert.False(ClientSession.Shows("UINewGirlOpen"));
        Assert.True(ClientSession.Shows("UIGirl") && ClientSession.Shows("UIGirlInfoPanel"));

        // The second girl unlocked with the page open does; its OK shows her in the list.
        GiveMoney(DataConfigModel.Singleton().GetModelConfigInfo(100201).ActiveValue, 0);
        Click("Girl1");
        Opened("UINewGirlOpen");
        Click("UINewGirlOpen/OnClickCheck");
        Assert.False(ClientSession.Shows("UINewGirlOpen"));
        Assert.True(ClientSession.Shows("UIGirl"));
        // Her cell shows her unlocked: a click opens her info, with no second activation.
        Click("Girl1");
        Opened("UIGirlInfoPanel");
    }

    [Fact]
    public void GirlUseIsBoughtOnTheShopsGirlTabAndRefusedWithoutDiamonds()
    {
        EnterMain("gj18b", 1001);
        ModelConfigInfo girl = DataConfigModel.Singleton().GetModelConfigInfo(100101);
        CarGirlDataManager girls = CarGirlDataManager.Singleton();
        DataUserInfo user = GiveMoney(girl.ActiveValue, girl.BuyCostValue - 1);

        // The shop's girl tab lists the girls as buy rows: the first girl's row activates her,
        // then buys her a use, for diamonds the character lacks at first.
        Click("UIMainInterface_OpenShopButton");
        Opened("UIShop");
        Click("UIShop/m_TitlePanel/m_grid/3");
        Click("Girl_0/OnClickBuy");
        RunUntil(() => girls.GetGirlInfo(girl.MainID) != null);
        Click("Girl_0/OnClickBuy");
        Assert.True(ClientSession.WaitFor("UITipText: " + Localization.Get("SHOP_0")));

        GiveMoney(0, girl.BuyCostValue + 100);
        Click("Girl_0/OnClickBuy");
        RunUntil(() => girls.GetGirlInfo(girl.MainID).m_Elem.remainTimes == 1);
        RunUntil(() => user.DiamondCount == 100);
    }

    [Fact]
    public void FragmentsAreComposedInTheBackpackAndRefusedWithoutGoldCoins()
    {
        EnterMain("gj17c", 1001);
        ComposeConfigInfo rule = DataConfigCompose.Singleton().getConfigInfo(3005);
        DataUserInfo user = GiveMoney(rule.m_rewardList[0].value - 1, 0);
        // Turbo fragments, as race rewards give them.
        GarageHandlers.AddItem(m_Session, m_State, rule.Com_Item_ID, (ushort)rule.Com_Num, zenvodor.app.item.ItemAction.ITEM_ACTION_CREATE);
        ItemDataManager items = ItemDataManager.Instance;
        RunUntil(() => items.GetHasItemCount(rule.Com_Item_ID) == rule.Com_Num);

        // The fragments' cell opens the compose box; its button composes them into a turbo part,
        // for gold coins the character lacks at first.
        Click("UIMainInterface_OpenPackButton");
        Opened("UIPack");
        Click(PackCell(rule.Com_Item_ID) + "/OnClickItem");
        Opened("UIItemComposeBox");
        Click("UIItemComposeBox/OnComposeClick");
        Assert.True(Tip("SHOP_21"));
        Assert.Equal((int)rule.Com_Num, items.GetHasItemCount(rule.Com_Item_ID));

        GiveMoney(rule.m_rewardList[0].value + 500, 0);
        Click("UIItemComposeBox/OnComposeClick");
        RunUntil(() => items.GetHasItemCount(rule.Item_ID) == 1 && items.GetHasItemCount(rule.Com_Item_ID) == 0);
        RunUntil(() => user.CoinCount == 500);
    }

    [Fact]
    public void ComposeBoxClosesAfterComposing()
    {
        EnterMain("gj17d", 1001);
        ComposeConfigInfo rule = DataConfigCompose.Singleton().getConfigInfo(3005);
        GiveMoney(rule.m_rewardList[0].value, 0);
        GarageHandlers.AddItem(m_Session, m_State, rule.Com_Item_ID, (ushort)rule.Com_Num, zenvodor.app.item.ItemAction.ITEM_ACTION_CREATE);
        RunUntil(() => ItemDataManager.Instance.GetHasItemCount(rule.Com_Item_ID) == rule.Com_Num);

        Click("UIMainInterface_OpenPackButton");
        Opened("UIPack");
        Click(PackCell(rule.Com_Item_ID) + "/OnClickItem");
        Opened("UIItemComposeBox");
        Click("UIItemComposeBox/OnComposeClick");
        Opened("UIGetReward");
        Click("UIGetReward/OKButtonOnClick");
        Click("UIItemComposeBox/OnExit");
        Assert.False(ClientSession.Shows("UIItemComposeBox"));
    }

    [Fact]
    public void ComposeCountPartUpgradeAndSecretShopCellButtonsWork()
    {
        EnterMain("gj46", 1001);
        ComposeConfigInfo rule = DataConfigCompose.Singleton().getConfigInfo(3005);
        GarageHandlers.AddItem(m_Session, m_State, rule.Com_Item_ID, (ushort)(2 * rule.Com_Num), zenvodor.app.item.ItemAction.ITEM_ACTION_CREATE);
        GarageHandlers.AddItem(m_Session, m_State, rule.Item_ID, 1, zenvodor.app.item.ItemAction.ITEM_ACTION_CREATE);
        RunUntil(() => ItemDataManager.Instance.GetHasItemCount(rule.Item_ID) == 1);

        // The compose box opens on the most it can make (2); its minus and plus move the count and the cost.
        Click("UIMainInterface_OpenPackButton");
        Click(PackCell(rule.Com_Item_ID) + "/OnClickItem");
        Opened("UIItemComposeBox");
        Click("UIItemComposeBox/ReduceButton");
        Assert.Contains("ComposeNumLabel: 1\n  costLabel: " + AwardTool.ChangeValue(rule.m_rewardList[0].value), Program.Screens());
        Click("UIItemComposeBox/AddButton");
        Assert.Contains("ComposeNumLabel: 2\n  costLabel: " + AwardTool.ChangeValue(2 * rule.m_rewardList[0].value), Program.Screens());
        Click("UIItemComposeBox/OnExit");

        // The turbo part's info box: its upgrade button opens the part's upgrade screen.
        Click(PackCell(rule.Item_ID) + "/OnClickItem");
        Opened("UIItemInfoBox");
        Click("UIItemInfoBox/OkButton");
        Opened("UIPartUpGrade2");
        Assert.False(ClientSession.Shows("UIItemInfoBox"));
        Click("UIPartUpGrade2/m_TitlePanelControl/returnButton");
        Click("UIPack/m_TitlePanelControl/returnButton");

        // A secret shop cell opens its goods' info box.
        Click("UIMainInterface_OpenSecretShopButton");
        Opened("UISecretShop");
        SecretShopItem goods = System.Array.Find(UnityEngine.Object.FindObjectsOfType<SecretShopItem>(), i => i.m_configInfo != null);
        Click("m_ItemListView/" + goods.transform.parent.parent.name + "/m_Grid/" + goods.name + "/OnShowItemInfo");
        Opened("UIItemInfoBox");
        Assert.Contains("NameLabel: " + goods.m_configInfo.colorName, Program.Screens());
    }

    [Fact]
    public void PartInTheBackpackIsEquippedOnItsEmptySlot()
    {
        EnterMain("gj17e", 1001);
        PassCareer(DataConfigGame.Update[0], (byte)DataConfigGame.Update[1]);
        Click("UIMainInterface_CarModificationButton");
        Opened("UIUpdateCarInterface");
        uint part = m_State.m_Cars[0].m_Parts[0].m_Type;
        string slot = "m_InitNode/Item_" + (DataConfigUnitOrder.Singleton().GetConfigInfo(2, 1).Order - 1);

        // The part unloaded to the pack leaves its slot empty; the empty slot opens the pack on
        // the parts that fit it, and the part's cell puts it back on the car.
        Click("UIUpdateCar_SubUnitBtn");
        Click(slot);
        Click("unitInfoPane/btnUnpack");
        Click("UITip_Button0");
        RunUntil(() => ItemDataManager.Instance.GetHasItemCount(part) == 1);
        Click("UITip_Button0");
        Click(slot);
        Opened("UIPack");
        Click(PackCell(part) + "/OnClickItem");
        RunUntil(() => m_State.m_Cars[0].m_Parts[0].m_Type == part);
        RunUntil(() => ItemDataManager.Instance.GetHasItemCount(part) == 0);
    }

    [Fact]
    public void BackpackOpenedFromASlotAfterTheMainInterfaceListsOnlyThatSlotsParts()
    {
        EnterMain("gj17f", 1001);
        PassCareer(DataConfigGame.Update[0], (byte)DataConfigGame.Update[1]);
        // A turbo part and a brake part, as race rewards give them; the car's turbo slot (SUB
        // UNIT 1) empty, as its part unloaded would leave it.
        m_State.m_Cars[0].m_Parts[0].m_Type = 0;
        GarageHandlers.SendCarList(m_Session, m_State);
        GarageHandlers.AddItem(m_Session, m_State, 20011, 1, zenvodor.app.item.ItemAction.ITEM_ACTION_CREATE);
        GarageHandlers.AddItem(m_Session, m_State, 20311, 1, zenvodor.app.item.ItemAction.ITEM_ACTION_CREATE);
        RunUntil(() => ItemDataManager.Instance.GetHasItemCount(20011) == 1 && ItemDataManager.Instance.GetHasItemCount(20311) == 1);

        // The pack opened and closed from the main interface lists both; opened again from the
        // empty brake slot (SUB UNIT 3) it lists the brake part alone, its "all" tab refused; its
        // return closes it, and the turbo slot in the same visit opens it on the turbo part alone,
        // whose cell equips it there.
        Click("UIMainInterface_OpenPackButton");
        PackCell(20011);
        Click("UIPack/m_TitlePanelControl/returnButton");
        Click("UIMainInterface_CarModificationButton");
        Click("UIUpdateCar_SubUnitBtn");
        Click("m_InitNode/Item_1");
        Opened("UIPack");
        Click("m_togList/0");
        PackCell(20311);
        Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<UIPackItem>(), i => i.info != null && i.info.id == 20011);
        Click("UIPack/m_TitlePanelControl/returnButton");
        Assert.False(ClientSession.Shows("UIPack"));
        // The empty slot's refit button tips that no part is fitted; a click closes the tip.
        Click("UIUpdateCarInterface/UIMainInterface_CarModificationButton");
        Assert.True(Tip("PART_30"));
        Click("UITip_Button0");
        Assert.DoesNotContain("UITip (UITip)", Program.Screens());
        Click("m_InitNode/Item_3");
        Opened("UIPack");
        string turbo = PackCell(20011);
        Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<UIPackItem>(), i => i.info != null && i.info.id == 20311);
        Click(turbo + "/OnClickItem");
        RunUntil(() => m_State.m_Cars[0].m_Parts[0].m_Type == 20011);
        Assert.Equal(1, ItemDataManager.Instance.GetHasItemCount(20311));
    }

    [Fact]
    public void TaskAwardsGiveAChestToOpenAndAPartForAFreeSlot()
    {
        EnterMain("gj17t", 1001);
        PassCareer(DataConfigGame.Update[0], (byte)DataConfigGame.Update[1]);
        ItemDataManager items = ItemDataManager.Instance;

        // A race (as the stand-in counts it) ends Task 4, whose award is the parts chest; its
        // cell in the pack opens it.
        SocialHandlers.CountRace(m_Session);
        Click("UIMainInterface_MissionButton");
        Click("Task_4/m_drawButton");
        RunUntil(() => items.GetHasItemCount(3004) == 1);
        Click("UITask_CloseButton");
        Click("UIMainInterface_OpenPackButton");
        Click(PackCell(3004) + "/OnClickItem");
        RunUntil(() => items.GetHasItemCount(3004) == 0 && items.GetHasItemCount(3002) == 1);

        // The next ends Task 5, whose brake part fits the parts slot of order 3 (UnitOrder's second
        // position), empty on every car: the slot opens the pack on it and its cell equips it.
        SocialHandlers.CountRace(m_Session);
        Click("UIMainInterface_MissionButton");
        Click("Task_5/m_drawButton");
        RunUntil(() => items.GetHasItemCount(20311) == 1);
        Click("UITask_CloseButton");
        Click("UIMainInterface_CarModificationButton");
        Click("UIUpdateCar_SubUnitBtn");
        Click("m_InitNode/Item_1");
        Click(PackCell(20311) + "/OnClickItem");
        RunUntil(() => m_State.m_Cars[0].m_Parts[2].m_Type == 20311 && items.GetHasItemCount(20311) == 0);
    }

    [Fact]
    public void PartStarIsRaisedWithItsBlueprintAndRefusedWithout()
    {
        EnterMain("gj15s", 1001);
        PassCareer(DataConfigGame.Update[0], (byte)DataConfigGame.Update[1]);
        // The first part at its top level, as its level-ups left it.
        SubUnitConfigInfo part = DataConfigSubUnit.Singleton().getSubUnitConfigInfo(20012);
        m_State.m_Cars[0].m_Parts[0].m_Type = part.ID;
        GarageHandlers.SendCarList(m_Session, m_State);
        OpenFirstPartUpgrade();

        // The part opens on the star tab, whose button wants the blueprint and two turbo fragments;
        // with them the part becomes its two-star form.
        Click("UIPartUpGrade2/OnUpStarBtnClicked");
        Assert.True(Tip("PART_16"));
        GarageHandlers.AddItem(m_Session, m_State, part.StarsUp_Paper_ID, 1, zenvodor.app.item.ItemAction.ITEM_ACTION_CREATE);
        GarageHandlers.AddItem(m_Session, m_State, 3005, 2, zenvodor.app.item.ItemAction.ITEM_ACTION_CREATE);
        RunUntil(() => ItemDataManager.Instance.GetHasItemCount(3005) == 2);
        Click("UIPartUpGrade2/OnUpStarBtnClicked");
        RunUntil(() => m_State.m_Cars[0].m_Parts[0].m_Type == part.StarUp_ID);
        RunUntil(() => ItemDataManager.Instance.GetHasItemCount(part.StarsUp_Paper_ID) == 0);
    }

    [Fact]
    public void BodyColourIsPaintedOnThePaintTabAndRefusedWithoutGoldCoins()
    {
        EnterMain("gj16b", 1001);
        DataUserInfo user = GiveMoney(500, 0);
        PassCareer(DataConfigGame.Update[0], (byte)DataConfigGame.Update[1]);
        CarPaintConfigInfo body = DataConfigCarPaint.Singleton().getInfoByCarIdAndPathType(1001, 1);

        // The paint tab's body slot lists the body colours; the second colour and the paint
        // button open the bill, whose button paints the car for gold coins the 500 held lack.
        Click("UIMainInterface_CarModificationButton");
        Opened("UIUpdateCarInterface");
        Click("UIUpdateCar_PaintBtn");
        Click("m_InitNode/Item_1");
        Click("m_leftView/m_listView/0/m_Grid/Item_1/ClickItem");
        Click("m_paintPane/clickPaintBtn");
        Opened("UICarPaintDetailPane");
        Click("UICarPaintDetailPane/ClickPaintBtn");
        Assert.True(Tip("SHOP_21"));

        GiveMoney(body.Cost_Value + 100, 0);
        Click("m_paintPane/clickPaintBtn");
        Opened("UICarPaintDetailPane");
        Click("UICarPaintDetailPane/ClickPaintBtn");
        RunUntil(() => user.CoinCount == 100);
        Assert.Equal(2, m_State.m_Cars[0].m_Colors[0]);
    }

    [Fact]
    public void PackItemInfoBoxClosesByItsCloseButton()
    {
        EnterMain("gj49", 1001);
        GarageHandlers.AddItem(m_Session, m_State, 3002, 1, zenvodor.app.item.ItemAction.ITEM_ACTION_CREATE);
        RunUntil(() => ItemDataManager.Instance.GetHasItemCount(3002) == 1);

        // The part's info box closes by its close button; the pack opened again after its return shows none.
        Click("UIMainInterface_OpenPackButton");
        Click(PackCell(3002) + "/OnClickItem");
        Opened("UIItemInfoBox");
        Click("UIItemInfoBox/ExitButton");
        Assert.False(ClientSession.Shows("UIItemInfoBox"));
        Click("UIPack/m_TitlePanelControl/returnButton");
        Click("UIMainInterface_OpenPackButton");
        Opened("UIPack");
        Assert.False(ClientSession.Shows("UIItemInfoBox"));
    }
}
