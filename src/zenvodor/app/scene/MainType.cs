namespace zenvodor.app.scene
{
    /// <summary>
    /// Group of a row of the race table (RaceDataInfo.MainType, parsed by name or number from
    /// Race.xml). None is no group: DataConfigRace.GetTargetRace takes it as "any group".
    /// ONLINE_RACE is also passed as the competition type of the online race, so it keeps that
    /// number (CompetitionType.eONLINE_COMPETITION).
    /// </summary>
    public enum MainType
    {
        None = 0,
        MainRace = 1,       //赛事界面的主赛事
        Gold = 2,           //黄金赛的分组
        Material = 3,       //收集赛的分组
        Classic = 4,        //经典赛的子赛事 (RaceType = the levels' ExType)
        ONLINE_RACE = (int)CompetitionType.eONLINE_COMPETITION,
    }
}
