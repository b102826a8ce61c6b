namespace zenvodor.app.scene
{
    /// <summary>
    /// Server scene ids, as ReqTransfer.dst_scene_type_idx asks for them and EnterScene.location
    /// reports them (the same numbers the race screens write out: 1000 the lobby, 3002 the car-team
    /// challenge scene, 600001 the waiting room of a matched race).
    /// SceneTypeShop is not a server scene: it is the main type the buy-car screen loads its map
    /// with (DataLevelSendInfo.MainType), the 13 of every other lobby or shop load.
    /// </summary>
    public enum SceneType
    {
        SCENE_MAIN = 1000,
        SCENE_CAR_TEAM_CHALLENGE = 3002,
        WORLD_MCH_SHANGHAI_WAIT = 600001,
        SceneTypeShop = 13,
    }
}
