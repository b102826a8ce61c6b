/*
 * Shared base for race screens. It holds the level, competition entry, rank and car state that
 * subclasses fill and read, and it computes a horizontal zoom from the UI camera in Awake. It
 * offers helpers that instantiate prefabs under a parent on the parent's layer, and properties
 * that fetch the car port and user data singletons on each access.
 */
using UnityEngine;
using System;
using static GameEvent;
using System.Collections.Generic;
using static zenvodor.protocol.c2ss;
using static zenvodor.protocol.ss2c;
using zenvodor.app;
using zenvodor.app.team;
using zenvodor.app.car;
using zenvodor.app.girl;
using zenvodor.app.scene;
using zenvodor.app.activity;
using zenvodor.app.rank;
using zenvodor.app.chat;




public class UIRaceBase : UIBase
{
    protected uint m_RacingID = 0;

    protected int levelIndex = 0;
    /// <summary>
    /// 按键索引！
    /// </summary>
    protected int keyIndex = 0;
    protected LevelDataInfo currentLevelData;
    protected ClientCompetitionEle clientData;
    protected List<LevelDataInfo> m_LevelData;
    protected LevelRankInfo levelRankInfo;
    protected float param;
    protected CarChallengeInfoDB carChallengeInfoDB;
    protected List<uint> carIDs = new List<uint>();
    protected BinLookCarGirlData binLookCarGirlData;
    protected uint WholePaint;
    protected SRaceCarColorInfo mCacheCarPaintInfo;
    protected float scale_x;
    protected byte PicID = 14;
    protected virtual void Awake()
    {
        // scale_x is computed once, so subclasses that override Awake must call the base method
        // before using CreateNewGrid.
        scale_x = GetCurrentZoom();
    }

    protected float GetCurrentZoom()
    {
        // Requires a GameObject named UICamera_0 with a camera in the scene.
        Camera camera = GameObject.Find("UICamera_0").camera;

        // pixelWidth and pixelHeight are ints, so they are divided as floats before the 4:3 ratio is
        // applied. For example, 1920/1080 gives about 1.78, so the zoom is about 1.33.
        float aspect = ((float)camera.pixelWidth / camera.pixelHeight) / 1.3333334f;
        return aspect;
    }


    /// <summary>
    /// 创建网格
    /// </summary>
    /// <param name="gridPrefab"></param>
    /// <param name="gridIndex"></param>
    /// <param name="parentTrans"></param>
    /// <returns></returns>
    protected UIGrid CreateNewGrid(UnityEngine.Object gridPrefab, int gridIndex, Transform parentTrans)
    {
        // Returns null without instantiating when no prefab is given; callers must check for null.
        if (gridPrefab == null)
        {
            LogManager.Log("Waring:NO Grid Prefab!");
            return null;
        }

        GameObject item = UnityEngine.Object.Instantiate(gridPrefab) as GameObject;
        item.name = gridIndex.ToString();
        NGUITools.SetLayer(item, parentTrans.gameObject.layer);
        item.transform.parent = parentTrans;
        item.transform.localScale = Vector3.one;
        // Grids are spaced 2200 units apart, scaled by the zoom. Index 1 sits at x 0, and index 3
        // at x 4400 when the zoom is 1.
        item.transform.localPosition = new Vector3(2200 * (gridIndex - 1) * scale_x, -75, 0.1f);
        return item.GetComponent<UIGrid>();
    }

    /// <summary>
    /// The zero-vector defaults mean not given: position then falls back to Vector3.one rather than
    /// zero, and scale to one. An explicit zero position therefore becomes (1,1,1).
    /// </summary>
    protected GameObject CreateNewItem(UnityEngine.Object itemPrefab, uint itemID, Transform parentTrans, Vector3 itemScale = new Vector3(), Vector3 itemPos = new Vector3())
    {
        if (itemPrefab == null)
        {
            Debug.LogError("Waring:NO Item Prefab!");
            return null;
        }
        GameObject item = (GameObject)UnityEngine.Object.Instantiate(itemPrefab);
        //设置层
        item.transform.parent = parentTrans;
        NGUITools.SetLayer(item, parentTrans.gameObject.layer);
        item.transform.localPosition = itemPos == Vector3.zero ? Vector3.one : itemPos;
        item.transform.localScale = itemScale == Vector3.zero ? Vector3.one : itemScale;
        // The ID string becomes the name, which subclasses parse back into a data index.
        item.name = itemID.ToString();
        return item;
    }

    /// <summary>
    /// 为网格创建透明的动画分割背景
    /// </summary>
    /// <param name="item_AlphaPrefab"></param>
    /// <param name="parentTrans"></param>
    /// <returns></returns>
    protected GameObject CreateNewAlphaItem(UnityEngine.Object item_AlphaPrefab, Transform parentTrans)
    {
        if (item_AlphaPrefab == null)
        {
            LogManager.Log("Waring:NO Item_Alpha Prefab!");
            return null;
        }
        GameObject item = (GameObject)UnityEngine.Object.Instantiate(item_AlphaPrefab);

        //设置层
        item.transform.parent = parentTrans;
        NGUITools.SetLayer(item, parentTrans.gameObject.layer);
        item.transform.localPosition = Vector3.zero;
        item.transform.localScale = Vector3.one;
        // Every alpha item gets the same fixed name, so several under one parent cannot be told
        // apart by name.
        item.name = "ZAlphaItem";

        return item;
    }

    /// <summary>
    /// Each access fetches the singleton again; none of these properties caches its value.
    /// </summary>
    protected UICarPort m_CarPort
    {
        get{
            return UICarPort.Singleton();
        }
    }

    protected DataUserInstance m_UserInstance
    {
        get
        {
            return DataUserManager.Singleton().GetUserInstance();
        }
    }

    protected DataUserInfo m_UserInfo
    {
        get
        {
            return DataUserManager.Singleton().GetUserInfo();
        }
    }

    protected DataUserManager userManager
    {
        get
        {
            return DataUserManager.Singleton();
        }
    }
}
