/// <summary>
/// The garage of the paint preview scene: the one car whose suit paint is previewed.
/// </summary>
public class UICarPreviewPort : UICarPort
{
    private static UICarPreviewPort m_PreviewInstance;

    public new static UICarPreviewPort Singleton()
    {
        return m_PreviewInstance;
    }

    protected override void Awake()
    {
        m_PreviewInstance = this;
    }

    public void OnInitCarData(PlayerCarInfo CarInfo)
    {
        ClearCars();
        if (CarInfo != null)
        {
            DataCarInfo info = new DataCarInfo(CarInfo.car_id, null);
            info.m_PaintInfo.curr_idx = CarInfo.paint_id;
            AddCar(0, CarInfo.car_id, info);
        }
        SetMovePos(0);
    }
}
