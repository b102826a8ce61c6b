/// <summary>
/// Real-money purchases. Pay(shopId) asks the platform portal for a bill number
/// (SysEvent.kMSGIDX_REQ_BILL, handled by PlatformsPortalBase: the portal's billno request, then the
/// channel's DoPay). A paid bill comes back as SysEvent.kMSGIDX_REQ_PAY_SUCCESS, which the shop
/// screens wait for; a bill that is not paid never raises it.
/// </summary>
public class PayDataManager : DataUserBase
{
    public static PayDataManager Instance;

    /// <summary>
    /// Shop row of the purchase asked for last; 0 = none.
    /// </summary>
    public uint m_CurPayShopID;

    public PayDataManager()
    {
        Instance = this;
    }

    void Awake()
    {
        Instance = this;
    }

    public override void SetIsInit(bool IsInit)
    {
        base.SetIsInit(IsInit);
        if (IsInit == false)
        {
            m_CurPayShopID = 0;
        }
    }

    void OnEnable()
    {
        RegistEvent(GameEvent.SysEvent.kMSGIDX_REQ_PAY_SUCCESS, OnHandlePaySuccess);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.SysEvent.kMSGIDX_REQ_PAY_SUCCESS, OnHandlePaySuccess);
    }

    object OnHandlePaySuccess(object pSender)
    {
        m_CurPayShopID = 0;
        return null;
    }

    /// <summary>
    /// Starts the purchase of a shop row paid in real money (Buy_Resource_Type 1). The portal reads
    /// the sender as the uint shop id.
    /// </summary>
    public void Pay(uint ShopID)
    {
        LogManager.Log("Pay shopId=" + ShopID);
        m_CurPayShopID = ShopID;
        SendEvent(GameEvent.SysEvent.kMSGIDX_REQ_BILL, ShopID);
    }
}

/// <summary>
/// Result codes of a Tencent (Midas) payment as TencentUserDataMgr parses them.
/// </summary>
public enum PayResult
{
    PAYRESULT_ERROR = -1,
    PAYRESULT_SUCC = 0,
    PAYRESULT_CANCEL = 2,
    PAYRESULT_PARAMERROR = 3,
}
