/// <summary>
/// The garage of the car shop scene: one car per buyable car of the table
/// (DataConfigCar.GetCouldBuyCaList), with the player's data where the player owns it.
/// </summary>
public class UIShopCarPort : UICarPort
{
    private static UIShopCarPort m_ShopInstance;

    public new static UIShopCarPort Singleton()
    {
        return m_ShopInstance;
    }

    protected override void Awake()
    {
        m_ShopInstance = this;
    }

    /// <summary>
    /// Rebuilds the shop garage and shows the car of table id CarID (the first when it is not listed).
    /// </summary>
    public new void InitCarPortWithPos(int CarID)
    {
        ClearCars();
        DataUserCarPort carPort = DataUserManager.Singleton().GetUserCarPort();
        System.Collections.Generic.List<uint> ids = DataConfigCar.Singleton().GetCouldBuyCaList();
        for (int i = 0; i < ids.Count; i++)
        {
            DataCarInfo info = carPort.GetCarDataWithCarID(ids[i]);
            AddCar(info == null ? 0 : info.m_UniID, ids[i], info);
        }
        SetMovePos(UnityEngine.Mathf.Max(0, GetPosByCarID((uint)CarID)));
    }
}
