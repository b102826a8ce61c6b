/// <summary>
/// Tracks billing steps; Default is zero, so an uninitialized field reads as Default.
/// </summary>
public enum BillState
{
    Default,
    StartCheckBill_EnterGame,
    StartCheckBill_Pay,
    StartPay_Pay,
    StartCheckBill_Diamond_Pay,
    StartPay_Diamond_Pay,
    StartCheckBill_Resurrection_Pay,
    StartPay_Resurrection_Pay,
}
