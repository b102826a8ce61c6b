using System;
using System.Collections.Generic;
using System.IO;
using Net;
using UnityEngine;
using Xunit;
using zenvodor.app.item;
using zenvodor.app.unit;
using zenvodor.protocol;

/// <summary>
/// Garage and economy requests and notices: a part is equipped onto the car the player picked,
/// and the investment screen hears the tier count the server changes.
/// </summary>
[Collection("Engine")]
public class GarageEconomyTests
{
    [Fact]
    public void EquipRequestNamesThePickedCarInTheFourByteUnitSlot()
    {
        // Built as the pack screen builds it for an owned car.
        DataCarInfo vCar = new DataCarInfo(7uL, 1001u, 0u, new uint[5], new uint[5]);
        c2ss.ItemEquip vInfo = new c2ss.ItemEquip();
        vInfo.src_unit_id = new UnitID();
        vInfo.src_unit_id.type = UnitType.UNITTYPE_PLAYER;
        vInfo.src_unit_id.innerUnion.player.char_idx = 42u;
        vInfo.scr_group = ItemGroupID.ITEM_STORAGE_TYPE_INVENTORY_WAREHOUSE;
        vInfo.scr_index = 3;
        vInfo.dst_unit_id = new UnitID();
        vInfo.dst_unit_id.type = UnitType.UNITTYPE_CAR;
        vInfo.dst_unit_id.innerUnion.car.car_idx = vCar.m_UniID;
        vInfo.dst_group = ItemGroupID.ITEM_STORAGE_TYPE_INVENTORY_PARTS;
        vInfo.dst_index = 2;
        byte[] vData = vInfo.ToBin();

        // The body after the packet header: two unit ids of 1 + 4 bytes, each followed by a group
        // byte and a ushort index, read back the way the server reads them.
        byte[] vBody = new byte[2 * (5 + 1 + 2)];
        Array.Copy(vData, vData.Length - vBody.Length, vBody, 0, vBody.Length);
        ByteArray vBin = new ByteArray(vBody);
        UnitID vSrc = new UnitID();
        vSrc.FromBin(vBin);
        byte vGroup;
        ushort vIndex;
        vBin.Get_(out vGroup);
        vBin.Get_(out vIndex);
        Assert.Equal(42u, vSrc.innerUnion.player.char_idx);
        Assert.Equal((byte)ItemGroupID.ITEM_STORAGE_TYPE_INVENTORY_WAREHOUSE, vGroup);
        Assert.Equal(3, vIndex);

        UnitID vDst = new UnitID();
        vDst.FromBin(vBin);
        vBin.Get_(out vGroup);
        vBin.Get_(out vIndex);
        Assert.Equal(UnitType.UNITTYPE_CAR, vDst.type);
        Assert.Equal(7uL, vDst.innerUnion.car.car_idx);
        Assert.Equal((byte)ItemGroupID.ITEM_STORAGE_TYPE_INVENTORY_PARTS, vGroup);
        Assert.Equal(2, vIndex);
    }

    [Fact]
    public void InvestScreenHearsTheTierCountTheServerChanges()
    {
        EngineHost.Reset();
        string vRoot = Path.Combine(Path.GetTempPath(), "garage-economy-tests");
        EngineHost.SetDataRoot(vRoot);
        new GameObject("Framework").AddComponent<Facade>();

        // By name, so that this project still compiles while the user data is out of the build.
        Type vUserInfo = typeof(Controller).Assembly.GetType("DataUserInfo");
        Assert.True(vUserInfo != null, "DataUserInfo is not in the build");
        new GameObject("UserInfo").AddComponent(vUserInfo);

        // The id the investment screen registers for.
        uint vID = GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)eUserInfoChargeType.INVEST_FLAG;
        List<object> vGot = new List<object>();
        Controller vScreen = new GameObject("UIInvest").AddComponent<Controller>();
        vScreen.RegistEvent(vID, delegate(object p) { vGot.Add(p); return null; });

        ByteArray vMods = new ByteArray();
        vMods.Put((ushort)UnitModType.UMT_invest);
        vMods.Put((byte)4);
        vMods.Put(2u);
        ss2c.NotifyCharModification vNotice = new ss2c.NotifyCharModification();
        vNotice.mod_count = 1;
        vNotice.buffer = vMods.GetData();
        vScreen.SendEvent(GameEvent.WebEvent.kMSGIDX_NOTIFY_CHAR_MODIFICATION, vNotice);

        // The handler is called once, with the tier count before the change.
        Assert.Equal(new object[] { 0u }, vGot);
    }
}
