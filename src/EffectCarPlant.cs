/*
 * Paints one car model: body colour, wheel colour, up to four decal slots and an optional
 * full-body texture, using paint, colour and graph config tables. InitWithConfig calls Init once
 * to clone the body and wheel materials and collects the decal renderers. It then picks colour
 * data from the player's info or the car's defaults and applies it through ResumeOriginTattoo.
 * SetTattooWithPos is the single entry point for slot changes and switches between normal and
 * full-body paint through the IsPaintWholeTattoo flag. A second feature swaps every material to a
 * transparent shader and fades alpha from Update after StartShowTransparent or
 * StartHideTransparent.
 */
using UnityEngine;
using System.Collections.Generic;
using static zenvodor.protocol.ss2c;

public class EffectCarPlant : Controller {
    //   汽车主体部位   仅限在这个范围类设置的 颜色 和 贴花
    //主体组件
    private   Renderer mMainMesh;
    //贴花组件
    private   List<Renderer> mTattooMesh =   new List<Renderer>();

    public Renderer[] mWheelRender;
    public Material mWheelMat;

    //是否初始化
    protected   bool    IsInit;

    //常规配置表信息
    protected   CarPaintConfigInfo  mCarBodyInfo;
    protected   CarPaintConfigInfo  mCarWheelInfo;
    protected   List<CarPaintConfigInfo>  mCarTattooInfo =   new List<CarPaintConfigInfo>();

    protected   DataConfigCarPaintColor mColorConfig;
    protected   dataConfigCarPaintGraph    mGraphConfig;
    protected   DataConfigCarPaint mWholePaintConfig;

    protected   SRaceCarColorInfo mUnitInfo;
    protected   DataCarInfo mCacheCarData;

    protected   Color   OriginCarColor;
    protected   Color   OriginWheelColor;

    protected   uint    mCarID;

    protected   bool    IsPaintWholeTattoo;

    protected   float mAniTime;
    protected   float mAniStart;
    protected   float mAniTarget;
    protected   bool mIsPlayAni;

    //初始化
    private void Init()
    {
        // The IsInit guard matters because the materials are cloned here: running this again would
        // clone the clones and add more material instances.
        if (IsInit == true)
        {
            return;
        }
        IsInit  =   true;

        for (int i = 0; i < transform.childCount; ++i)
        {
            //主体肯定是整个层级里只有一个带Mesh的
            if (transform.GetChild(i).name.Contains("Mesh"))
            {
                // Only the first child whose name contains "Mesh" is used as the body.
                mMainMesh   =   transform.GetChild(i).renderer;

                //把共享Material换成单独一份  这样只有单例对应实例需要替换
                Material[] CacheMaterial    =   mMainMesh.sharedMaterials;
                for (int j = 0; j < CacheMaterial.Length; ++j)
                {
                    // The cloned array is written back as a whole, because changing the array
                    // returned by sharedMaterials does not change the renderer.
                    CacheMaterial[j]    =   new Material(mMainMesh.sharedMaterials[j]);
                }
                mMainMesh.sharedMaterials   =   CacheMaterial;
                break;
            }
        }

        // Without a wheel material the method returns early, so the wheel clone and both original
        // colours are left unset.
        if (mWheelMat == null)
        {
            return;
        }

        // One cloned material is put in slot 0 of every wheel renderer, so a single SetColor in
        // SetWheelColor tints all the wheels at once.
        mWheelMat   =   new Material(mWheelMat);
        for (int i = 0; i < mWheelRender.Length; ++i)
        {
            Material[] CacheMaterial    =   mWheelRender[i].sharedMaterials;
            CacheMaterial[0]    =   mWheelMat;
            mWheelRender[i].sharedMaterials   =   CacheMaterial;
        }

        OriginCarColor  =   Color.white;
        OriginWheelColor    =   mWheelMat.GetColor("_Color");
    }


    //通过配置表CarID获得赛车配置信息
    public  void    InitWithConfig(uint CarID, DataCarInfo UnitInfo, bool IsDefaultColor)
    {
        //初始化下，保证只会初始化一次
        Init();

        mCarID  =   CarID;
        // Path type 1 holds the body entry, path type 2 the wheel entry, and decal entries start
        // at path type 3.
        mCarBodyInfo    =   DataConfigCarPaint.Singleton().getInfoByCarIdAndPathType(CarID, 1);
        mCarWheelInfo   =   DataConfigCarPaint.Singleton().getInfoByCarIdAndPathType(CarID, 2);

        mColorConfig    =   DataConfigCarPaintColor.Singleton();
        mGraphConfig    =   dataConfigCarPaintGraph.Singleton();
        mWholePaintConfig   =   DataConfigCarPaint.Singleton();
        // This adds one decal entry for each renderer already in mTattooMesh when this line runs.
        for (uint i = 1; i <= mTattooMesh.Count; ++i)
        {
            mCarTattooInfo.Add(DataConfigCarPaint.Singleton().getInfoByCarIdAndPathType(CarID, 2 + i));
        }


        if (mWheelMat == null)
        {
            return;
        }

        //同样处理一遍贴花的Renderer组件
        for (uint i = 0; i < 20; ++i)     //理论上游戏内不会超过20种纹理路径
        {
            //先尝试查询下有没有对应贴花
            if (DataConfigCarPaint.Singleton().getInfoByCarIdAndPathType(CarID, i + 1) == null)
            {
                break;
            }

            if (DataConfigCarPaint.Singleton().getInfoByCarIdAndPathType(CarID, i + 1).Path_Type2 < 0)
            {
                continue;
            }

            Transform TargetTrans   =   transform.FindChild("Tattoo_" + DataConfigCarPaint.Singleton().getInfoByCarIdAndPathType(CarID, i + 1).Path_Type2);
            if (TargetTrans == null)
            {
                break;
            }

            // Each decal gets its own material and starts hidden. SetTattooWithID shows it again
            // once a non-zero item is assigned.
            TargetTrans.renderer.sharedMaterial =   new Material(TargetTrans.renderer.sharedMaterial);
            TargetTrans.gameObject.SetActive(false);

            // The Contains check stops a second InitWithConfig call from adding the same renderer
            // twice.
            if (mTattooMesh.Contains(TargetTrans.renderer) == false)
            {
                mTattooMesh.Add(TargetTrans.renderer);
            }
        }

        // The raw data is stored before the null check because ResumeOriginTattoo reads its paint
        // index later.
        mCacheCarData   =   UnitInfo;
        if (UnitInfo == null)
        {
            //可以配置文件里默认的色谱
            if (IsDefaultColor == true)
            {
                mUnitInfo   =   DataConfigCarPaintDefault.Singleton().GetDefaultColorInfoWithID(CarID);
            }
            else
            {
                // With no player data and no default requested, the car keeps the materials it
                // already has.
                return;
            }
        }
        else
        {
            mUnitInfo   =   UnitInfo.m_ColorInfo;
        }

        if (mUnitInfo == null)
        {
            return;
        }

        //开始塞色谱数据
        ResumeOriginTattoo();
    }

    public  void    ResumeOriginTattoo()
    {
        if (mUnitInfo == null)
        {
            return;
        }

        // Slot 1 is body colour and slot 2 is wheel colour; both use only a colour index. In slots
        // 3 to 6 the first value passed is a colour index and the second a decal item ID. Slot 7
        // gets the player's current full-body paint index, or 0 when there is no paint data.
        SetTattooWithPos(1, mUnitInfo.body_rim.color_1, 0);
        SetTattooWithPos(2, mUnitInfo.body_rim.color_2, 0);
        SetTattooWithPos(3, mUnitInfo.both_sides.color_2, mUnitInfo.both_sides.color_1);
        SetTattooWithPos(4, mUnitInfo.front_cover.color_2, mUnitInfo.front_cover.color_1);
        SetTattooWithPos(5, mUnitInfo.top.color_2, mUnitInfo.top.color_1);
        SetTattooWithPos(6, mUnitInfo.back_cover.color_2, mUnitInfo.back_cover.color_1);
        SetTattooWithPos(7, 0, mCacheCarData == null ? 0 : mCacheCarData.m_PaintInfo == null ? 0 : mCacheCarData.m_PaintInfo.curr_idx);
    }

    //替换汽车车身
    //ColorIndex    配置表色板里的Index
    //TattooIndex   配置表里贴花的 Index
    public  void    SetTattooWithPos(int Pos, uint ColorIndex, uint TattooIndex)
    {
        // When full-body paint is on, any slot other than 7, or slot 7 with index 0, first brings
        // back the normal texture and decals. A non-zero slot 7 goes straight on to replace it.
        if ((Pos != 7 && IsPaintWholeTattoo == true) ||
            (Pos == 7 && TattooIndex == 0 && IsPaintWholeTattoo == true))
        {
            ResumeWhileCarTattoo();
        }

        if (Pos == 1)
        {
            if (ColorIndex != 0)
            {
                SetCarColor(mColorConfig.getConfigInfo(ColorIndex).color.ToColor());
            }
            else
            {
                // Colour index 0 means the original colour recorded in Init, not an entry from the
                // colour table.
                SetCarColor(OriginCarColor);
            }
        }
        else if (Pos == 2)
        {
            if (ColorIndex != 0)
            {
                SetWheelColor(mColorConfig.getConfigInfo(ColorIndex).color.ToColor());
            }
            else
            {
                SetWheelColor(OriginWheelColor);
            }
        }
        else if (Pos == 7 && TattooIndex != 0)
        {
            SetWholeCarTattoo(TattooIndex);
        }
        else
        {
            // Slots 3 to 6 map to decal indices 0 to 3. Slot 7 with index 0 also ends up here, as
            // decal index 4. An index with no decal renderer is ignored by SetTattooWithID.
            SetTattooWithID(Pos - 3, TattooIndex, ColorIndex == 0 ? Color.white : mColorConfig.getConfigInfo(ColorIndex).color.ToColor());
        }
    }


    //设置全贴图
    private void SetWholeCarTattoo(uint TattooIndex)
    {
        if (TattooIndex == 0)
        {
            //不会改变
            return;
        }

        CarPaintConfigInfo mTempInfo    =   mWholePaintConfig.getConfigInfo(TattooIndex);
        // If a lookup fails, the method returns after logging and the current paint stays as it
        // is.
        if (mTempInfo == null || mTempInfo.Graph_ID_list.Length <= 0)
        {
            LogManager.LogError("未查询到道具信息:" + TattooIndex);
            return;
        }
        if (mTempInfo.Graph_RGB_list.Length > 0)
        {
            // The first RGB entry, if present, is a colour table index in text form and sets the
            // wheel colour.
            SetWheelColor(mColorConfig.getConfigInfo(uint.Parse(mTempInfo.Graph_RGB_list[0])).color.ToColor());
        }

        Texture TargetTexture   =   ResourcesManager.Singleton().LoadIconItemTexture(mTempInfo.Graph_ID_list[0].ToString(), true);
        if (TargetTexture == null)
        {
            LogManager.LogError("未查询到图片资源:" + mTempInfo.Graph_ID_list[0]);
            return;
        }

        // All decals are hidden and the body tint is reset to the original, so only the full
        // texture is visible.
        for (int i = 0; i < mTattooMesh.Count; ++i)
        {
            mTattooMesh[i].gameObject.SetActive(false);
        }

        SetCarColor(OriginCarColor);
        mMainMesh.sharedMaterials[0].mainTexture    =   TargetTexture;

        IsPaintWholeTattoo  =   true;
    }

    //从整体贴花恢复
    private void ResumeWhileCarTattoo()
    {
        // The flag is cleared first because the SetTattooWithPos calls below would otherwise reach
        // this method again and recurse without end.
        IsPaintWholeTattoo  =   false;
        // The normal body texture is named after the car ID followed by "00". For example, car
        // 1203 loads "120300".
        mMainMesh.sharedMaterials[0].mainTexture    =   ResourcesManager.Singleton().LoadIconItemTexture(mCarID.ToString() + "00", true);

        SetTattooWithPos(1, mUnitInfo == null ? 0u : mUnitInfo.body_rim.color_1, 0);
        SetTattooWithPos(2, mUnitInfo == null ? 0u : mUnitInfo.body_rim.color_2, 0);
        // Only decals that still hold a texture are shown again; cleared slots stay hidden.
        for (int i = 0; i < mTattooMesh.Count; ++i)
        {
            if(mTattooMesh[i].renderer.material.mainTexture == null)
            {
                continue;
            }

            mTattooMesh[i].gameObject.SetActive(true);
        }
    }

    //隐藏所有贴花组件
    public  void    SetHideTattoo()
    {
        for (int i = 0; i < mTattooMesh.Count; ++i)
        {
            // The decal objects are destroyed, not just hidden, and the list is emptied. After
            // this, every decal call finds no slots and returns.
            DestroyImmediate(mTattooMesh[i].gameObject);
        }
        mTattooMesh.Clear();
    }


    public  void    SetCarColor(Color CarColor)
    {
        mMainMesh.sharedMaterials[0].SetColor("_Color", CarColor);
    }

    public void SetWheelColor(Color CarColor)
    {
        mWheelMat.SetColor("_Color", CarColor);
    }

    public  void    SetTattooWithID(int PosID , uint ItemID, Color ItemColor)
    {
        // Out-of-range indices are ignored rather than raising an error, since callers map fixed
        // slot numbers onto however many decals this car has.
        if (PosID >= mTattooMesh.Count)
        {
            return;
        }
        if (PosID < 0)
        {
            return;
        }

        SetTattooWithID(PosID, ItemID);
        // The tint is set even when ItemID is 0 and the decal has just been hidden.
        mTattooMesh[PosID].renderer.material.SetColor("_Color", ItemColor);
    }

    public  void    SetTattooWithID(int PosID, uint ItemID)
    {
        if (PosID >= mTattooMesh.Count)
        {
            return;
        }
        if (PosID < 0)
        {
            return;
        }

        //贴花显示//隐藏
        if (ItemID == 0 && mTattooMesh[PosID].gameObject.activeSelf)
        {
            // The texture is cleared when a decal is hidden, so ResumeWhileCarTattoo can tell an
            // empty slot from a filled one.
            mTattooMesh[PosID].renderer.material.mainTexture    =   null;
            mTattooMesh[PosID].gameObject.SetActive(false);
        }
        else if (ItemID != 0 && mTattooMesh[PosID].gameObject.activeSelf == false)
        {
            mTattooMesh[PosID].gameObject.SetActive(true);
        }

        if (ItemID != 0)
        {
            // The item ID is looked up in the graph table, and its Graph_Source_ID names the
            // texture to load.
            mTattooMesh[PosID].renderer.material.mainTexture    =   ResourcesManager.Singleton().LoadIconItemTexture(mGraphConfig.getConfigInfo(ItemID).Graph_Source_ID.ToString(), true);
        }
    }


    public void ReplaceShaderWithTransparent()
    {
        Color OriginColor   =   Color.white;
        OriginColor.a   =   0.45f;
        Texture TempTexture =   null;

        for (int i = 0; i < mTattooMesh.Count; ++i)
        {
            for (int j = 0; j < mTattooMesh[i].renderer.sharedMaterials.Length; ++j)
            {
                // The main texture is read before the shader swap and written back after it, so
                // each material keeps its image under the new shader. The tint is set to white at
                // 0.45 alpha, which replaces any body, wheel or decal colour.
                TempTexture =   mTattooMesh[i].renderer.sharedMaterials[j].mainTexture;
                mTattooMesh[i].renderer.sharedMaterials[j].shader   =   Shader.Find("Unlit/TextureMainColorTransparent");
                mTattooMesh[i].renderer.sharedMaterials[j].SetColor("_Color", OriginColor);
                mTattooMesh[i].renderer.sharedMaterials[j].mainTexture =    TempTexture;
            }
        }

        for (int i = 0; i < mMainMesh.renderer.sharedMaterials.Length; ++i)
        {
            TempTexture =   mMainMesh.renderer.sharedMaterials[i].mainTexture;
            mMainMesh.renderer.sharedMaterials[i].shader    =   Shader.Find("Unlit/TextureMainColorTransparent");
            mMainMesh.renderer.sharedMaterials[i].SetColor("_Color", OriginColor);
            mMainMesh.renderer.sharedMaterials[i].mainTexture   =   TempTexture;
        }

        for (int i = 0; i < mWheelRender.Length; ++i)
        {
            for (int j = 0; j < mWheelRender[i].renderer.sharedMaterials.Length; ++j)
            {
                TempTexture =   mWheelRender[i].renderer.sharedMaterials[j].mainTexture;
                mWheelRender[i].renderer.sharedMaterials[j].shader  =   Shader.Find("Unlit/TextureMainColorTransparent");
                mWheelRender[i].renderer.sharedMaterials[j].SetColor("_Color", OriginColor);
                mWheelRender[i].renderer.sharedMaterials[j].mainTexture =   TempTexture;
            }
        }
    }

    public void RefreshTransparent(float Target)
    {
        Color OriginColor   =   Color.white;
        OriginColor.a   =   Target;

        for (int i = 0; i < mTattooMesh.Count; ++i)
        {
            for (int j = 0; j < mTattooMesh[i].renderer.sharedMaterials.Length; ++j)
            {
                // A negative Target hides a renderer and a positive one shows it and sets its
                // alpha. A Target of exactly 0 changes neither decals nor body.
                if (Target<0 && mTattooMesh[i].renderer.enabled)
                {
                    mTattooMesh[i].renderer.enabled = false;
                }
                else if(Target > 0)
                {
                    if(mTattooMesh[i].renderer.enabled == false)
                    {
                        mTattooMesh[i].renderer.enabled = true;
                    }
                    mTattooMesh[i].renderer.sharedMaterials[j].SetColor("_Color", OriginColor);
                }
            }
        }
        for (int i = 0; i < mMainMesh.renderer.sharedMaterials.Length; ++i)
        {
            if (Target < 0 && mMainMesh.renderer.enabled)
            {
                mMainMesh.renderer.enabled = false;
            }
            else if (Target > 0)
            {
                if (mMainMesh.renderer.enabled == false)
                {
                    mMainMesh.renderer.enabled = true;
                }
                // The alpha is multiplied on every pass and never reset. With Target 0.45 and two
                // body materials, the first gets 0.3825 and the second 0.325125.
                OriginColor.a   *=  0.85f;
                mMainMesh.renderer.sharedMaterials[i].SetColor("_Color", OriginColor);
            }
        }

        for (int i = 0; i < mWheelRender.Length; ++i)
        {
            for (int j = 0; j < mWheelRender[i].renderer.sharedMaterials.Length; ++j)
            {
                if (Target < 0 && mWheelRender[i].renderer.enabled)
                {
                    mWheelRender[i].renderer.enabled = false;
                }
                else if (Target >= 0)
                {
                    if (mWheelRender[i].renderer.enabled == false)
                    {
                        mWheelRender[i].renderer.enabled = true;
                    }
                    mWheelRender[i].renderer.sharedMaterials[j].SetColor("_Color", OriginColor);
                }
            }
        }
    }

    public void StartShowTransparent()
    {
        // A request made while a fade is running is ignored, so a show cannot interrupt a hide and
        // the reverse.
        if (mIsPlayAni == true)
        {
            return;
        }

        mAniTime    =   0.2f;
        // Starting below zero keeps every renderer hidden until the value rises past 0. Hiding
        // ends near -0.05, which disables them.
        mAniStart   =   -0.25f;
        mAniTarget  =   0.45f;
        mIsPlayAni  =   true;
    }

    public void StartHideTransparent()
    {
        if (mIsPlayAni == true)
        {
            return;
        }
        mAniTime    =   0.8f;
        mAniStart   =   0.45f;
        mAniTarget  =   -0.05f;
        mIsPlayAni  =   true;
    }

    void    Update()
    {
        if (mIsPlayAni == false)
        {
            return;
        }

        // The Lerp factor is deltaTime times the rate, so the value closes a fixed share of the
        // remaining gap each frame. At 60 fps with rate 0.8, that is about 1.3% per frame.
        mAniStart   =   Mathf.Lerp(mAniStart, mAniTarget, Time.deltaTime * mAniTime);

        // Because the approach only slows down near the target, the fade snaps to the target once
        // it is within 0.05 and stops.
        if (Mathf.Abs(mAniStart - mAniTarget) < 0.05f)
        {
            mAniStart   =   mAniTarget;
            mIsPlayAni  =   false;
        }

        RefreshTransparent(mAniStart);
    }
}
