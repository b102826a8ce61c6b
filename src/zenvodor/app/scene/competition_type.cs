namespace zenvodor.app.scene
{
    /// <summary>
    /// Competition types RepInstanceResult tells apart to read its type-specific block. The names
    /// are the server's, the numbers those of CompetitionType whose result screens read each block:
    /// the madman screen reads madManResult, the car-team screen score, isFirstWin and carTeamLv,
    /// the car challenge screen carMasterChallengeResult, the car-team challenge screen
    /// carTeamChallengeResult.
    /// </summary>
    public enum competition_type : byte
    {
        CAR_MASTER_COMPETITION = (byte)CompetitionType.eMADMAN_COMPETITION,
        PVP_COMPETITION = (byte)CompetitionType.eCARTEAM_COMPETITION,
        CAR_MASTER_CHALLENGE_COMPETITION = (byte)CompetitionType.eCAR_CHALLENGE_COMPETITION,
        CAR_TEAM_CHALLENGE_COMPETITION = (byte)CompetitionType.eCAR_TEAM_CHALL_COMPETITION,
    }
}
