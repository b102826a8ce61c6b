/*
 * Plain data holder for one online player's ID, name, robot flag, network type and car details.
 */
using zenvodor.app.scene;
public class OnlinePlayerInfo
{
	public uint          char_id  ;
	public string        Name     ;
	public bool   isRobot;
	public JalvoLiaCarNetType activeNet;
    public uint beControledID;
    public uint carScore;
    public uint carID;
    public byte pictureId;

    public OnlinePlayerInfo()
    {
    }
}
