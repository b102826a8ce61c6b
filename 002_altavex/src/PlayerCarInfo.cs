/// <summary>
/// A car as another player's detail or the paint preview shows it: table id and row, the suit
/// paint it wears and its score.
/// </summary>
public class PlayerCarInfo
{
    public uint car_id;
    public CarConfigInfo car_cfg;
    public uint paint_id;
    public CarPaintConfigInfo paint_cfg;
    public int score;
}
