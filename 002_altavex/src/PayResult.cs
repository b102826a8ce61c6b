/// <summary>
/// Result code of a Tencent payment, the first '#' field of the pay SDK's answer
/// (TencentUserDataMgr parses it with int.Parse); the values are the pay SDK's own codes.
/// </summary>
public enum PayResult
{
    PAYRESULT_ERROR = -1,
    PAYRESULT_SUCC = 0,
    PAYRESULT_CANCEL = 2,
    PAYRESULT_PARAMERROR = 3,
}
