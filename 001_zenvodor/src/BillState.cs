/// <summary>
/// Default is 0, so a field of this type that was never set reads as Default.
/// </summary>
public enum BillState
{
    Default,
    StartCheckBill_EnterGame,
    StartCheckBill_Pay,
    StartPay_Pay,
}
