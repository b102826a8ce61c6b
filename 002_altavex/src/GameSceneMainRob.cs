/// <summary>
/// Scene of the reward ("pure") race, GameMainType 5: an ordinary race of the player against the
/// level's AI cars, run by GameSceneMainGame as it is.
/// </summary>
public class GameSceneMainRob : GameSceneMainGame
{
}
