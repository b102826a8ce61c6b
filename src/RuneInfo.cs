/*
 * Holds one rune (a bag entry with its count) or, through RuneCellInfo, one cell together with the
 * rune fixed in it. Assigning id loads the matching unit config, and the Name, Level and Icon
 * accessors read that config.
 */
using zenvodor.app.rune;
using static zenvodor.protocol.ss2c;

public class RuneInfo
{
    protected uint mID;
    public MysticUnitCfgInfo config;
    public uint count; //当前数量

    public RuneInfo()
    {
    }

    public uint id
    {
        get
        {
            return mID;
        }
        set
        {
            mID = value;
            // Every id assignment repeats this lookup. A missing config is only logged, so config
            // can be null afterwards.
            config = DataConfigMysticUnit.Singleton().GetCfgInfo(mID);
            if (config == null)
            {
                LogManager.LogError("MysticUnitCfgInfo is null,id = " + mID);
            }
        }
    }

    public string Name
    {
        get
        {
            // Name, Level and Icon read config without a null check, so they need a rune whose
            // config was found.
            return config.Name;
        }
    }

    public uint Level
    {
        get
        {
            return config.Level;
        }
    }

    public string Icon
    {
        get
        {
            return config.Icon;
        }

    }
}


public class RuneCellInfo : RuneInfo
{
    public uint cell_idx;
    public CellStateType state_type;

    public RuneCellInfo() : base()
    { 
    }

    public void Init(RepRuneCellElem elem)
    {
        cell_idx = elem.cell_idx;
        // An empty cell (fix_rune_idx 0) never goes through the id setter, so it keeps id 0 and a
        // null config.
        if (elem.fix_rune_idx != 0)
        {
            id = elem.fix_rune_idx;
        }
        state_type = elem.state_type;
    }

    public bool IsLock
    {
        get
        {
            return state_type == CellStateType.CELL_STATE_LOCK;
        }
    }

    //清空秘件数据
    public void ClearRune()
    {
        // Writes mID directly so the id setter's config lookup and error log are not run for an
        // empty cell.
        mID = 0;
        config = null;
        count = 0;
    }
}
