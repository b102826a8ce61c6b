using zenvodor.app.unit;

/// <summary>
/// Charge field the investment screen watches through EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER +
/// value: buying a tier raises investFlag, which DataUserInfo announces with the UnitModType number
/// of that field, so INVEST_FLAG keeps that number.
/// </summary>
public enum eUserInfoChargeType
{
    INVEST_FLAG = (int)UnitModType.UMT_invest,
}
