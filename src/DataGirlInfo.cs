using static zenvodor.protocol.ss2c;

/// <summary>
/// One car girl the player has: the server's entry and the model row of her current level.
/// id is the model id of that level (m_Elem.ID), m_Config its row.
/// </summary>
public class DataGirlInfo
{
    public uint id;
    public SCarGirlInfoClient m_Elem;
    public ModelConfigInfo m_Config;

    /// <summary>
    /// Unlocked (lockState = State_Enable) and, for a girl bought by uses, with uses left.
    /// </summary>
    public bool isActive;

    public DataGirlInfo(SCarGirlInfoClient Elem)
    {
        UpdateElem(Elem);
    }

    public void UpdateElem(SCarGirlInfoClient Elem)
    {
        m_Elem = Elem;
        id = Elem.ID;
        m_Config = DataConfigModel.Singleton().GetModelConfigInfo(id);
        isActive = Elem.lockState == (byte)zenvodor.app.girl.State.State_Enable
            && (Elem.timeliness_type != (byte)zenvodor.app.girl.CarGirlTimeLiness.Car_Girl_Times || Elem.remainTimes > 0);
    }
}
