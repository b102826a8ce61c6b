/// <summary>
/// A car as another player's detail or the paint preview shows it: table id, the suit paint it
/// wears (the rows of both looked up by id) and its score.
/// </summary>
public class PlayerCarInfo
{
    public uint car_id;
    public CarConfigInfo car_cfg { get { return DataConfigCar.Singleton().getCarConfigInfo(car_id); } }
    public uint paint_id;
    public CarPaintConfigInfo paint_cfg { get { return DataConfigCarPaint.Singleton().getConfigInfo(paint_id); } }
    public int score;
}
