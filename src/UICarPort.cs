using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The 3-D garage of the main scene (GameSceneMainUI.m_CarPort): one UICarPortCar per owned car,
/// in DataUserCarPort's order (GetCarDataWithPos), of which only the car at the current position
/// stands shown. The main interface moves left and right through it and switches the player's
/// car to the one shown. A car added while the scene is open is put in at once (RACE_CAR_ADD),
/// before the main interface's listener moves to it.
/// </summary>
public class UICarPort : Controller
{
    private static UICarPort m_Instance;

    protected List<UICarPortCar> m_CarList = new List<UICarPortCar>();
    protected int m_CurrentPos = 0;
    protected bool m_IsShow = true;

    public static UICarPort Singleton()
    {
        return m_Instance;
    }

    protected virtual void Awake()
    {
        m_Instance = this;
        RegistEvent(GameEvent.WebEvent.kMSGIDX_RACE_CAR_ADD, OnHandleAddCar);
    }

    /// <summary>
    /// DataUserCarPort has added the car and made it the selected one: the garage is rebuilt
    /// showing it. The shop, preview and friend garages have their own Awake and do not listen.
    /// </summary>
    object OnHandleAddCar(object pSender)
    {
        InitCarPortWithPos(-1);
        return null;
    }

    /// <summary>
    /// Rebuilds the garage from the player's cars and shows the car at Pos; -1 shows the car the
    /// player has selected.
    /// </summary>
    public void InitCarPortWithPos(int Pos)
    {
        ClearCars();
        DataUserCarPort carPort = DataUserManager.Singleton().GetUserCarPort();
        int selectPos = 0;
        for (int i = 0; i < carPort.GetCarCount(); i++)
        {
            DataCarInfo info = carPort.GetCarDataWithPos(i);
            AddCar(info.m_UniID, info.m_CarID, info);
            if (info.m_UniID == carPort.m_CurrentSelectCarID)
            {
                selectPos = i;
            }
        }
        SetMovePos(Pos == -1 ? selectPos : Pos);
    }

    protected void ClearCars()
    {
        for (int i = 0; i < m_CarList.Count; i++)
        {
            if (m_CarList[i] != null)
            {
                Object.Destroy(m_CarList[i].gameObject);
            }
        }
        m_CarList.Clear();
        m_CurrentPos = 0;
    }

    protected UICarPortCar AddCar(ulong UniID, uint CarID, DataCarInfo Info)
    {
        GameObject go = new GameObject(m_CarList.Count.ToString());
        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localEulerAngles = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.layer = gameObject.layer;
        UICarPortCar car = go.AddComponent<UICarPortCar>();
        car.InitCar(UniID, CarID, Info);
        car.LoadModel(Info);
        go.SetActive(false);
        m_CarList.Add(car);
        return car;
    }

    public int GetCarCount()
    {
        return m_CarList.Count;
    }

    public int GetCurrentPos()
    {
        return m_CurrentPos;
    }

    public UICarPortCar GetCurrentCar()
    {
        if (m_CurrentPos < 0 || m_CurrentPos >= m_CarList.Count)
        {
            return null;
        }
        return m_CarList[m_CurrentPos];
    }

    /// <summary>
    /// Position of the car with that table id, or -1.
    /// </summary>
    public int GetPosByCarID(uint CarID)
    {
        for (int i = 0; i < m_CarList.Count; i++)
        {
            if (m_CarList[i].m_CarConfig != null && m_CarList[i].m_CarConfig.TypeId == CarID)
            {
                return i;
            }
        }
        return -1;
    }

    public UICarPortCar GetPortWithCarID(uint CarID)
    {
        int pos = GetPosByCarID(CarID);
        return pos == -1 ? null : m_CarList[pos];
    }

    public bool GetIsMoveLeft()
    {
        return m_CurrentPos > 0;
    }

    public bool GetIsMoveRight()
    {
        return m_CurrentPos < m_CarList.Count - 1;
    }

    public void SetMoveLeft()
    {
        if (GetIsMoveLeft())
        {
            SetMovePos(m_CurrentPos - 1);
        }
    }

    public void SetMoveRight()
    {
        if (GetIsMoveRight())
        {
            SetMovePos(m_CurrentPos + 1);
        }
    }

    /// <summary>
    /// Shows the car at Pos (clamped to the garage) and hides the others.
    /// </summary>
    public void SetMovePos(int Pos)
    {
        if (m_CarList.Count == 0)
        {
            m_CurrentPos = 0;
            return;
        }
        m_CurrentPos = Mathf.Clamp(Pos, 0, m_CarList.Count - 1);
        RefreshShow();
    }

    protected void RefreshShow()
    {
        for (int i = 0; i < m_CarList.Count; i++)
        {
            m_CarList[i].gameObject.SetActive(m_IsShow && i == m_CurrentPos);
        }
    }

    public void EnableShow()
    {
        m_IsShow = true;
        RefreshShow();
    }

    public void DisableShow()
    {
        m_IsShow = false;
        RefreshShow();
    }

    /// <summary>
    /// Table ids of the owned cars whose quality is in the list (0 in the list = any quality),
    /// weakest first by score, so the last one is the best.
    /// </summary>
    public List<uint> GetCarWithPerformance(List<uint> QualityList)
    {
        List<UICarPortCar> cars = new List<UICarPortCar>();
        for (int i = 0; i < m_CarList.Count; i++)
        {
            CarConfigInfo config = m_CarList[i].m_CarConfig;
            if (config == null || QualityList == null)
            {
                continue;
            }
            if (QualityList.Contains(0) || QualityList.Contains((uint)config.Quality))
            {
                cars.Add(m_CarList[i]);
            }
        }
        return GetSortedIDs(cars, cars.Count);
    }

    /// <summary>
    /// Table ids of the Count best owned cars, weakest of them first.
    /// </summary>
    public List<uint> GetCarWithPerformance(int Count)
    {
        return GetSortedIDs(new List<UICarPortCar>(m_CarList), Count);
    }

    /// <summary>
    /// Of the listed table ids, those the player owns: the Count best, weakest of them first.
    /// </summary>
    public List<uint> GetCarWithPerformance(List<uint> CarIDs, int Count)
    {
        List<UICarPortCar> cars = new List<UICarPortCar>();
        for (int i = 0; i < m_CarList.Count; i++)
        {
            if (m_CarList[i].m_CarConfig != null && CarIDs != null && CarIDs.Contains(m_CarList[i].m_CarConfig.TypeId))
            {
                cars.Add(m_CarList[i]);
            }
        }
        return GetSortedIDs(cars, Count);
    }

    List<uint> GetSortedIDs(List<UICarPortCar> Cars, int Count)
    {
        Cars.Sort((a, b) => a.m_CarParmmeter.GetScore().CompareTo(b.m_CarParmmeter.GetScore()));
        List<uint> list = new List<uint>();
        for (int i = Mathf.Max(0, Cars.Count - Count); i < Cars.Count; i++)
        {
            list.Add(Cars[i].m_CarConfig.TypeId);
        }
        return list;
    }
}
