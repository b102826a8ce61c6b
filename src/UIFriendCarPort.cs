using System.Collections.Generic;

/// <summary>
/// The garage of another player's cars (player info panel): the cars come from the player's
/// detail, bare of units, painted with their suit paint.
/// </summary>
public class UIFriendCarPort : UICarPort
{
    private static UIFriendCarPort m_FriendInstance;

    public new static UIFriendCarPort Singleton()
    {
        return m_FriendInstance;
    }

    protected override void Awake()
    {
        m_FriendInstance = this;
    }

    public void OnInitCarDataList(List<PlayerCarInfo> CarList, int Pos)
    {
        ClearCars();
        if (CarList != null)
        {
            for (int i = 0; i < CarList.Count; i++)
            {
                DataCarInfo info = new DataCarInfo(CarList[i].car_id, null);
                info.m_PaintInfo.curr_idx = CarList[i].paint_id;
                AddCar(0, CarList[i].car_id, info);
            }
        }
        SetMovePos(Pos);
    }
}
