    /// <summary>
    /// Numbers platform game-state events from 1; 3 is skipped, so ToBackgroundByHome is 4 and
    /// LoginSuccessChangeRole 8.
    /// </summary>
    public enum RalvilorPlatformGameState
    {
        LoginSuccess = 1,
        LogoutChangeServer,
        ToBackgroundByHome = 4,
        ToGameFromBackground,
        ExitGameApp,
        LoginSuccessChangeServer,
        LoginSuccessChangeRole,
    }
