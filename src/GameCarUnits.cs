/*
 * Pairs a car part's ids with the config record looked up from the DataConfigMainUnit or
 * DataConfigSubUnit singleton. The Update methods re-point a part at another record and refresh
 * the stored ids from it.
 */
using UnityEngine;

[System.Serializable]
public class GameCarMainUnit {
    public uint m_ID = 0;
    public uint m_CarID = 0;
    public uint m_MainUnitType = 0;
    public uint m_Level = 0;
    public DataConfigMainUnitInfo m_UnitInfo;
    /// <summary>
    /// m_Level comes from the looked-up config record and stays 0 if the lookup returns null.
    /// </summary>
    public GameCarMainUnit(uint ID, uint CarID, uint MainUnitType, uint Level) {
        m_CarID = CarID;
        m_MainUnitType = MainUnitType;
        m_ID = ID;
        m_UnitInfo = DataConfigMainUnit.Singleton().getMainUnitConfigInfo(m_ID);
        if (m_UnitInfo != null) {
            m_Level = m_UnitInfo.Level;
        }
    }
    public DataConfigMainUnitInfo GetConfigInfo() {
        return m_UnitInfo;
    }
    public bool GetIsUPLevel() {
        // True when the config names a non-zero next-level id.
        return !(m_UnitInfo.NextLevelID == 0);
    }
    public void UpdateMainUnit(uint ID) {
        m_UnitInfo = DataConfigMainUnit.Singleton().getMainUnitConfigInfo(ID);
        // The ids are copied back from the record found, so the fields always match the config in
        // use.
        m_ID = m_UnitInfo.ID;
        m_CarID = m_UnitInfo.CarID;
        m_MainUnitType = m_UnitInfo.MainUnitType;
        m_Level = m_UnitInfo.Level;
    }
    public void UpdateMainUnit(uint CarID,uint MainUnitType,uint Level) {
        // Looks up the record by car, unit type and level instead of by unit id.
        m_UnitInfo = DataConfigMainUnit.Singleton().getMainUnitConfigInfo(CarID, MainUnitType, Level);
        m_ID = m_UnitInfo.ID;
        m_CarID = m_UnitInfo.CarID;
        m_MainUnitType = m_UnitInfo.MainUnitType;
        m_Level = m_UnitInfo.Level;
    }
}
[System.Serializable]
public class GameCarSubUnit {
    public uint m_ItemID = 0;
    public SubUnitConfigInfo m_UnitInfo;
    public uint m_exp = 0;
    public GameCarSubUnit(uint ItemID,uint exp) {
        // exp is stored first; the item id and config are then set through UpdateSubUnit.
        m_exp = exp;
        UpdateSubUnit(ItemID);
    }
    public SubUnitConfigInfo GetConfigInfo() {
        return m_UnitInfo;
    }
    public void UpdateSubUnit(uint ItemID) {
        m_ItemID = ItemID;
        m_UnitInfo = DataConfigSubUnit.Singleton().getSubUnitConfigInfo(ItemID);
    }
    public void UpdateSubUnit(uint ItemID,uint exp) {
        m_exp = exp;
        m_ItemID = ItemID;
        m_UnitInfo = DataConfigSubUnit.Singleton().getSubUnitConfigInfo(ItemID);
    }
}
