/// <summary>
/// Three plain data holders with no behavior; the first two each carry a GameCarParameter alongside
/// screen and part selection values.
/// </summary>
public class ShowPackAndBackInfo
{
    public int mainType;
    public int subType;
    public string backScreenId;
    public int backTab;

    public GameCarParameter carInfo;
}

public class PartScreenParamInfo
{
    public GameCarParameter carInfo;
    public int partPos;
    public int selectType;
    public uint graph_id;
    public GameCarSubUnit m_oldSubunit;
    
    public DataItemInfo subItemInfo;
}

public class PartAttInfo
{
    public string name;
    public float new_val;
    public float old_val;
    /// <summary>
    /// Stored as given; nothing here derives it from new_val and old_val.
    /// </summary>
    public float diff;
    public float max;
    public float org_val;
}
