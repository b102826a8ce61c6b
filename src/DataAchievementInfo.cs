using System.Collections.Generic;
using static zenvodor.protocol.ss2c;

/// <summary>
/// One achievement type: the server state (Elem) and the stage config the row shows (Config).
/// Stages are the config Progress values; achievement_stage is the last stage reached and
/// drawAwardFlag the last stage whose award was taken.
/// </summary>
public class DataAchievementInfo
{
    public BinAchievementData2C Elem;
    public AchievementConfigInfo Config;

    public DataAchievementInfo(BinAchievementData2C elem)
    {
        Elem = elem;
        Config = GetCurConfig(elem);
    }

    public uint MainType
    {
        get { return Elem.type; }
    }

    /// <summary>
    /// The first stage whose award is not taken yet, or the last stage when all are taken.
    /// </summary>
    public static AchievementConfigInfo GetCurConfig(BinAchievementData2C elem)
    {
        List<AchievementConfigInfo> list = DataConfigAchievement.Singleton().GetMainTypeList(elem.type);
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].Progress > elem.drawAwardFlag)
            {
                return list[i];
            }
        }
        return list.Count > 0 ? list[list.Count - 1] : null;
    }

    /// <summary>
    /// The stage of Config is reached and its award not taken.
    /// </summary>
    public bool IsCanDraw()
    {
        return Config != null && Elem.achievement_stage >= Config.Progress && Elem.drawAwardFlag < Config.Progress;
    }

    /// <summary>
    /// The award of the stage of Config is taken.
    /// </summary>
    public bool IsFinished()
    {
        return Config != null && Elem.drawAwardFlag >= Config.Progress;
    }

    /// <summary>
    /// The stage of Config is still in progress.
    /// </summary>
    public bool IsActioning()
    {
        return Config != null && Elem.achievement_stage < Config.Progress;
    }
}

/// <summary>
/// Claimable first, then in progress, then finished; by type within each group.
/// </summary>
public class AchievementDataSort : IComparer<DataAchievementInfo>
{
    public int Compare(DataAchievementInfo x, DataAchievementInfo y)
    {
        int rx = Rank(x);
        int ry = Rank(y);
        if (rx != ry)
        {
            return rx - ry;
        }
        return x.MainType.CompareTo(y.MainType);
    }

    private static int Rank(DataAchievementInfo info)
    {
        if (info.IsCanDraw())
            return 0;
        if (info.IsFinished())
            return 2;
        return 1;
    }
}
