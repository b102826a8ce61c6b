namespace zenvodor.app.scene
{
    /// <summary>
    /// Main type a screen loads the lobby map with (DataLevelSendInfo.MainType). RACE is the 13
    /// every other load of Scene_0_1 passes before a race screen opens.
    /// </summary>
    public enum PlayType
    {
        RACE = 13,
    }
}
