/// <summary>
/// Older level-kind numbers the cameras still test m_MainType / m_SubType against (GameCameraFeature,
/// GameCameraOver*). Boss and Classics are the classic races (main type 3, whose sub type 13 is the
/// boss pursuit); TimeLimit and Survive are the distance and drift challenges (9, 10).
/// </summary>
public class GameSceneLevel
{
    public enum Main : uint
    {
        Classics = 3,
        Boss = 3,
        TimeLimit = 9,
        Survive = 10,
    }

    public enum Classics : uint
    {
        EdlessSuper = 14,
    }
}
