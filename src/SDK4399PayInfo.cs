/// <summary>
/// One payment as SDK4399.DoPay passes it to the Java pay: amount, product name, the order mark
/// (bill number), over-pay and subject flags.
/// </summary>
public class SDK4399PayInfo : SDKPayInfo
{
    public int money = 0;
    public string productName = "";
    public string mark = "";
    public bool supportExcess = false;
    public bool hasSubject = false;
}
