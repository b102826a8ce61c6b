using UnityEngine;

/// <summary>
/// One car standing in a garage (UICarPort and the shop, friend and preview ports): its table row,
/// the parameters computed from its units, and the paint controller of its model.
/// </summary>
public class UICarPortCar : MonoBehaviour
{
    public ulong m_UniID;
    public CarConfigInfo m_CarConfig;
    public GameCarParameter m_CarParmmeter;
    public EffectCarPlant mCarPlant;

    /// <summary>
    /// Sets the car up from the table and, when given, the player's data (units and paint).
    /// The model is not loaded here; LoadModel puts it under this object.
    /// </summary>
    public void InitCar(ulong UniID, uint CarID, DataCarInfo Info)
    {
        m_UniID = UniID;
        m_CarConfig = DataConfigCar.Singleton().getCarConfigInfo(CarID);
        m_CarParmmeter = new GameCarParameter();
        int level = 0;
        if (Info != null && DataUserManager.Singleton() != null && DataUserManager.Singleton().GetUserInfo() != null)
        {
            level = DataUserManager.Singleton().GetUserInfo().driversLv;
        }
        m_CarParmmeter.InitWithConfig(CarID, Info, level);
    }

    /// <summary>
    /// Loads the high-detail model of the car under this object and paints it with the car's
    /// colours (the table's default colours when there is no data).
    /// </summary>
    public void LoadModel(DataCarInfo Info)
    {
        if (m_CarConfig == null || m_CarConfig.PrefabHigh == null || m_CarConfig.PrefabHigh.Length == 0)
        {
            return;
        }
        Object prefab = ResourcesManager.Singleton().LoadGameCarObj(m_CarConfig.PrefabHigh[0], m_CarConfig.IsLocalPath);
        if (prefab == null)
        {
            return;
        }
        GameObject model = (GameObject)Object.Instantiate(prefab);
        model.transform.parent = transform;
        model.transform.localPosition = Vector3.zero;
        model.transform.localEulerAngles = Vector3.zero;
        model.transform.localScale = Vector3.one;
        OtherTool.SetLayer(model, gameObject.layer);
        mCarPlant = model.GetComponentInChildren<EffectCarPlant>();
        if (mCarPlant != null)
        {
            mCarPlant.InitWithConfig(m_CarConfig.TypeId, Info, true);
        }
    }
}
