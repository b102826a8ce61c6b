using System;
using System.Collections.Generic;
using GameServerStandIn;
using UnityEngine;
using Xunit;
using static zenvodor.protocol.c2ss;
using static GameSession;

/// <summary>
/// Garage and economy jobs (architecture §8 B12-B18, D40-D42) in the started client (run/Program.cs
/// scene, tables loaded by the boot), logged in to the main interface, through the screens and the
/// first commit's managers against the game server stand-in on a free loopback port.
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
        RunUntil(() => GameObject.Find(button) != null);
        Program.Command("click " + button, false);
    }

    /// <summary>
    /// Career level played with the stars given, as the server's pass list (RepInstancePassInfo)
    /// tells it after a race; the races issue plays the level itself.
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

    [Fact]
    public void Explore()
    {
        EnterMain("gjx", 1001);
        GiveMoney(5000, 500);
        PassCareer(101, 1);
        Click("UIMainInterface_CarModificationButton");
        RunUntil(() => ClientSession.Shows("UIUpdateCarInterface"));
        Program.Command("wait 1", false);
        System.Console.WriteLine("CLICKING");
        Program.Command("click UIUpdateCar_PaintBtn", false);
        Program.Command("wait 1", false);
        System.Console.WriteLine(Program.Screens());
        foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.Transform)))
        {
            UnityEngine.Transform t = (UnityEngine.Transform)o;
            string path = t.name;
            for (UnityEngine.Transform up = t.parent; up != null; up = up.parent) path = up.name + "/" + path;
            if (path.Contains("m_paintPane")) System.Console.WriteLine("OBJ " + path + " " + t.gameObject.activeInHierarchy + " " + string.Join(",", System.Array.ConvertAll(t.GetComponents<UnityEngine.Component>(), c => c.GetType().Name)));
        }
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
    public void CarBoughtInTheCarShopIsOwnedAndPaidFor()
    {
        EnterMain("gj14", 1001);
        DataUserInfo user = GiveMoney(60000, 0);

        // The buy-car button opens the car shop on its scene; the first car there is owned, the
        // next one is bought with gold coins.
        Click("UIMainInterface_BuyCarButton");
        RunUntil(() => UIShopCarPort.Singleton() != null && UIShopCarPort.Singleton().GetCarCount() > 1);
        // The screen hooks its buttons 0.3 s after it is shown.
        Program.Command("wait 0.5", false);
        Click("nextButton");
        CarConfigInfo car = UIShopCarPort.Singleton().GetCurrentCar().m_CarConfig;
        Click("buyButton_Coin");
        RunUntil(() => DataUserManager.Singleton().GetUserCarPort().GetIsOwnCar(car.TypeId));
        RunUntil(() => user.CoinCount == 60000 - (uint)car.CostValue[0]);
        Assert.True(m_State.m_Cars.Exists(c => c.m_Template == car.TypeId));
    }

    [Fact]
    public void CarGirlIsBoughtWithGoldAndGoesWithThePlayer()
    {
        EnterMain("gj18", 1001);
        DataUserInfo user = GiveMoney(5000, 0);
        CarGirlDataManager girls = CarGirlDataManager.Singleton();
        ModelConfigInfo girl = DataConfigModel.Singleton().GetModelConfigInfo(100201);

        // As the girl shop's buy button and then the girl page's ride-along button do.
        girls.ReqBuyGirl(girl.ID, 1, true);
        RunUntil(() => girls.GetGirlInfo(girl.MainID) != null);
        RunUntil(() => user.CoinCount == 5000 - girl.BuyCostValue);
        girls.ReqSelectCarGirl(girl.ID, true);
        RunUntil(() => girls.m_selID == girl.ID);
        Assert.Equal(girl.MainID, m_State.m_CurGirl);
    }
    [Fact]
    public void CarDetailScreenShowsTheSelectedCarAndItsAttributes()
    {
        EnterMain("gj13", 1001, 1002);
        DataCarInfo selected = DataUserManager.Singleton().GetUserCarPort().GetCurCarData();

        // The main interface's car-detail button: the garage stands shown with the player's car,
        // whose name and score the attributes panel gives.
        Click("UIMainInterface_ShowCarDetailButton");
        RunUntil(() => UIManager.Singleton().GetCurrentUIWithName("UIShowCarDetailInterface") != null);
        UICarPortCar shown = UICarPort.Singleton().GetCurrentCar();
        Assert.True(shown.gameObject.activeSelf);
        Assert.Equal(selected.m_UniID, shown.m_CarParmmeter.m_Data.m_UniID);
        UIMainCarAttributesPanel panel = UIManager.Singleton().GetCurrentUIWithName("UIMainInterface").GetComponentInChildren<UIMainCarAttributesPanel>();
        Assert.Equal(DataConfigCar.Singleton().getCarConfigInfo(selected.m_CarID).Name, panel.carNameLabel.text);
        Assert.Equal(shown.m_CarParmmeter.GetScore().ToString(), panel.m_PreformanceScoreLabel.text);
    }

    [Fact]
    public void MainUnitUpgradeOnTheRefitScreenTakesTheUnitToItsNextLevel()
    {
        EnterMain("gj15", 1001);
        DataUserInfo user = GiveMoney(0, 500);

        // The main panel's refit button opens the refit screen on the car shown; its upgrade
        // button levels up the unit picked there (the first of the list).
        ShowUIInfo info = new ShowUIInfo();
        info.UIName = "UIUpdateCarInterface";
        info.pSender = UICarPort.Singleton().GetCurrentCar().m_CarParmmeter;
        m_Probe.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
        RunUntil(() => UIManager.Singleton().GetCurrentUIWithName("UIUpdateCarInterface") != null);
        UIUpdateCarInterface screen = UIManager.Singleton().GetCurrentUIWithName("UIUpdateCarInterface").GetComponent<UIUpdateCarInterface>();
        DataCarInfo car = DataUserManager.Singleton().GetUserCarPort().GetCurCarData();
        int slot = (int)DataConfigUnitOrder.Singleton().GetConfigInfo(1, 1).Order - 1;
        DataConfigMainUnitInfo unit = DataConfigMainUnit.Singleton().getMainUnitConfigInfo(car.m_MainUnit[slot].m_ID);
        screen.attributePanel.CarModificationButtonOnClick(null);
        RunUntil(() => car.m_MainUnit[slot].m_ID == unit.NextLevelID);
        RunUntil(() => user.DiamondCount == 500 - (ulong)unit.LevelUp_Resource_Value);
        Assert.Equal(unit.NextLevelID, m_State.m_Cars[0].m_Modules[slot].m_Type);
    }
    [Fact]
    public void BodyColourPaintedOnTheRefitScreenIsPaidAndShownOnTheCar()
    {
        EnterMain("gj16", 1001);
        DataUserInfo user = GiveMoney(5000, 0);
        GameCarParameter car = UICarPort.Singleton().GetCurrentCar().m_CarParmmeter;
        CarPaintConfigInfo body = DataConfigCarPaint.Singleton().getInfoByCarIdAndPathType(car.m_Info.TypeId, 1);

        // The paint pane's paint button with the body colour changed to colour 2 opens the
        // price list, whose paint button sends the request.
        PaintRaceCarElemInfo change = new PaintRaceCarElemInfo();
        change.pos = 1;
        change.color_rule_idx = car.m_Info.TypeId * 100000 + 1000 + 2;
        CarPaintPaneInfo pane = new CarPaintPaneInfo();
        pane.m_carInfo = car;
        pane.infoList = new List<PaintRaceCarElemInfo> { change };
        ShowUIInfo info = new ShowUIInfo();
        info.UIName = "UICarPaintDetailPane";
        info.pSender = pane;
        m_Probe.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
        RunUntil(() => UIManager.Singleton().GetCurrentUIWithName("UICarPaintDetailPane") != null);
        UIManager.Singleton().GetCurrentUIWithName("UICarPaintDetailPane").GetComponent<UICarPaintDetailPane>().ClickPaintBtn();
        RunUntil(() => car.m_Data.getPaintInfo(1).color_1 == 2);
        RunUntil(() => user.CoinCount == 5000 - (ulong)body.Cost_Value);
    }
    [Fact]
    public void PartSoldFromTheBackpackLeavesItAndPaysItsPrice()
    {
        EnterMain("gj17", 1001);
        ItemConfigInfo part = DataConfigItem.Singleton().getItemConfigInfo(3002);
        GarageHandlers.AddItem(m_Session, m_State, part.ID, 3, zenvodor.app.item.ItemAction.ITEM_ACTION_CREATE);
        ItemDataManager items = ItemDataManager.Instance;
        RunUntil(() => items.GetHasItemCount(part.ID) == 3);
        DataUserInfo user = DataUserManager.Singleton().GetUserInfo();
        ulong coins = user.CoinCount;

        // The pack button opens the backpack; its item opens the item box, whose sell button
        // sells the whole stack.
        Click("UIMainInterface_OpenPackButton");
        RunUntil(() => System.Array.Exists(UnityEngine.Object.FindObjectsOfType<UIPackItem>(), i => i.info != null && i.info.id == part.ID));
        System.Array.Find(UnityEngine.Object.FindObjectsOfType<UIPackItem>(), i => i.info != null && i.info.id == part.ID).OnClickItem();
        RunUntil(() => UIManager.Singleton().GetCurrentUIWithName("UIItemInfoBox") != null);
        UIManager.Singleton().GetCurrentUIWithName("UIItemInfoBox").GetComponent<UIItemInfoShow>().OnSellClick();
        RunUntil(() => items.GetHasItemCount(part.ID) == 0);
        RunUntil(() => user.CoinCount == coins + 3 * (ulong)part.sell_value);
    }
    [Fact]
    public void GoodsBoughtInTheSecretShopArePaidAndMarkedBought()
    {
        EnterMain("gj40", 1001);
        DataUserInfo user = GiveMoney(100000, 1000);

        // The secret shop button opens the shop with its goods; a good's buy button buys it.
        Click("UIMainInterface_OpenSecretShopButton");
        RunUntil(() => System.Array.Exists(UnityEngine.Object.FindObjectsOfType<SecretShopItem>(), i => i.m_Info != null));
        SecretShopItem goods = System.Array.Find(UnityEngine.Object.FindObjectsOfType<SecretShopItem>(), i => i.m_Info != null);
        bool coins = goods.m_Info.buy_type == zenvodor.app.item.UseEffectType.USE_ITEM_EFFECT_COPPER;
        ulong price = goods.m_Info.buy_value;
        goods.BuyButtonOnClick();
        RunUntil(() => goods.m_Info.is_buy == 1);
        Assert.Equal(coins ? 100000 - price : 100000, user.CoinCount);
        Assert.Equal(coins ? 1000 : 1000 - price, user.DiamondCount);
    }
    [Fact]
    public void DiamondDrawOfTheLotteryIsPaidAndGivesItsPrize()
    {
        EnterMain("gj41", 1001);
        DataUserInfo user = GiveMoney(0, 1000);
        LotteryConfigInfoStyle draw = DataConfigLotteryStyle.Singleton().GetConfigInfo(UILotteryMain.LOTTERY_TYPE_GOLD);
        m_Probe.Watch(GameEvent.EventLottery.EVENT_LOTTERY_COMEBACK);

        // As the lottery screen's gold draw asks once its checks pass (the screen's wheel needs
        // the slot positions of its prefab, which the stand-in does not have).
        Assert.True(LotteryDataManager.instance.ReqLottery(UILotteryMain.LOTTERY_TYPE_GOLD));
        RunUntil(() => m_Probe.m_Got[GameEvent.EventLottery.EVENT_LOTTERY_COMEBACK].Count > 0);
        List<zenvodor.protocol.ss2c.LottertInfo2C> prizes = (List<zenvodor.protocol.ss2c.LottertInfo2C>)m_Probe.m_Got[GameEvent.EventLottery.EVENT_LOTTERY_COMEBACK][0];
        LotteryConfigInfo2 prize = DataConfigLottery2.Singleton().GetConfigInfo(prizes[prizes.Count - 1].lattice_idx);
        ulong won = prize.TypeArr[0] == 1 && prize.IDArr[0] == (uint)zenvodor.app.unit.UnitModType.UMT_gold ? prize.ValueArr[0] : 0;
        RunUntil(() => user.DiamondCount == 1000 - (ulong)draw.Cost_Value + won);
    }
}
