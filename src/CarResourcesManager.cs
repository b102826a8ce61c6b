/*
 * Keeps two pools of inactive GameObjects under this component. One holds scene or port objects
 * matched by mesh ID, the other holds assembled cars matched by car ID, and both match on
 * GameObject name. The Get methods return a pooled object with that name if there is one,
 * otherwise they build a new one. SetFreeTarget and SetFreeTargetPos put objects back into the
 * pools, and DeleteAll destroys whatever is pooled. Singleton() returns this instance only after
 * Awake has run.
 */
using UnityEngine;
using System.Collections.Generic;

using System;

public class CarResourcesManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so Singleton() returns null until then, and the last instance to wake replaces
    /// any earlier one.
    /// </summary>
    static CarResourcesManager m_Interface;
    public static CarResourcesManager Singleton()
    {
        return m_Interface;
    }

    void Awake()
    {
        m_Interface = this;
    }
    /// <summary>
    /// Pools for GetCarPortObject and GetCarObject; entries are inactive children of this object,
    /// looked up by GameObject name.
    /// </summary>
    List<GameObject> m_CarPosList = new List<GameObject>();
    List<GameObject> m_CarList = new List<GameObject>();


    /// <summary>
    /// Reuses the first pooled entry whose name equals MeshID, activating it and taking it out of
    /// the pool; otherwise loads the prefab and instantiates it under this transform.
    /// </summary>
    public GameObject GetCarPortObject(string MeshID, bool IsLocalPath)
    {
        for (int i = 0; i < m_CarPosList.Count; i++)
        {
            if (m_CarPosList[i].name == MeshID)
            {
                GameObject mGo = m_CarPosList[i];
                mGo.SetActive(true);
                m_CarPosList.RemoveAt(i);
                return mGo;
            }
        }

        GameObject mTmpGo = Instantiate(ResourcesManager.Singleton().LoadGameSceneObj(MeshID, IsLocalPath)) as GameObject;

        OtherTool.FixTransformParent(transform, mTmpGo.transform);

        // The name is the pool key, so renaming the object later stops it being found by this
        // MeshID after SetFreeTargetPos returns it.
        mTmpGo.name = MeshID;

        return mTmpGo;
    }



    /// <summary>
    /// A pooled car is matched only by CarID, so its mesh, lights and config stay as they were when
    /// it was first built; MeshID, TargetCarConfig and IsLocalPath matter only when a new car is
    /// assembled.
    /// </summary>
    public GameObject GetCarObject(uint CarID, string[] MeshID, string[] MeshLowID, CarConfigInfo TargetCarConfig, bool IsLocalPath)
    {
        for (int i = 0; i < m_CarList.Count; i++)
        {
            if (m_CarList[i].name == CarID.ToString())
            {
                GameObject mGo = m_CarList[i];
                mGo.SetActive(true);
                m_CarList.RemoveAt(i);
                return mGo;
            }
        }

        GameObject CarMainBody = new GameObject();
        CarMainBody.name = CarID.ToString();
        OtherTool.FixTransformParent(transform, CarMainBody.transform);


        // Random.Range with int arguments excludes the upper bound, so with three mesh IDs the
        // index is 0, 1 or 2; MeshID must not be empty.
        GameObject mTmpGo = Instantiate(ResourcesManager.Singleton().LoadGameCarObj(MeshID[UnityEngine.Random.Range(0, MeshID.Length)], IsLocalPath)) as GameObject;
        OtherTool.FixTransformParent(CarMainBody.transform, mTmpGo.transform);
        mTmpGo.name = "High";
        //其他默认数据
        mTmpGo.transform.localPosition = new Vector3(0, 0, 0.01f);
        mTmpGo.transform.localEulerAngles = new Vector3(142, -90, -90);
        mTmpGo.transform.localScale = new Vector3(0.3125f, 0.3125f, 0.3125f);

        // The result is used without a null check, so the car prefab is expected to contain both
        // of these children.
        OtherTool.GetChildWithName("No2Effect", mTmpGo.transform).gameObject.SetActive(false);
        OtherTool.GetChildWithName("Props_Alarm", mTmpGo.transform).gameObject.SetActive(false);

        //加入默认车灯光效
        Transform mLightEffectTransform = OtherTool.GetChildWithName("LightEffectPos", mTmpGo.transform);

        if (mLightEffectTransform != null)
        {
            for (int i = 0; i < mLightEffectTransform.childCount; i++)
            {
                GameObject NewLightEffect;
                // Anchors whose names contain "_0" get the first front-light effect from the
                // config and all other anchors get the second, so Car_FLight needs two entries
                // whenever such anchors exist.
                if (mLightEffectTransform.GetChild(i).name.Contains("_0"))
                {
                    NewLightEffect = Instantiate(ResourcesManager.Singleton().LoadGameEffectObj(TargetCarConfig.Car_FLight[0])) as GameObject;
                }
                else
                {
                    NewLightEffect = Instantiate(ResourcesManager.Singleton().LoadGameEffectObj(TargetCarConfig.Car_FLight[1])) as GameObject;
                }
                NewLightEffect.transform.parent = mLightEffectTransform.GetChild(i);
                // Resetting the local values after reparenting places the effect exactly on its
                // anchor, whatever the effect's previous world transform was.
                NewLightEffect.transform.localPosition = Vector3.zero;
                NewLightEffect.transform.localEulerAngles = Vector3.zero;
                NewLightEffect.transform.localScale = Vector3.one;

            }

        }
        //加入默认车灯光效
        mLightEffectTransform = OtherTool.GetChildWithName("LightBackPos", mTmpGo.transform);

        if (mLightEffectTransform != null)
        {
            for (int i = 0; i < mLightEffectTransform.childCount; i++)
            {
                GameObject NewLightEffect;
                if (mLightEffectTransform.GetChild(i).name.Contains("_0"))
                {
                    NewLightEffect = Instantiate(ResourcesManager.Singleton().LoadGameEffectObj("Scene_BackLight_0")) as GameObject;
                }
                else
                {
                    NewLightEffect = Instantiate(ResourcesManager.Singleton().LoadGameEffectObj("Scene_BackLight_1")) as GameObject;
                }
                NewLightEffect.transform.parent = mLightEffectTransform.GetChild(i);
                NewLightEffect.transform.localPosition = Vector3.zero;
                NewLightEffect.transform.localEulerAngles = Vector3.zero;
                NewLightEffect.transform.localScale = Vector3.one;

            }

        }
        // The root named after CarID is returned, not the High model, so the root is what
        // SetFreeTarget should later receive for reuse to match.
        return CarMainBody;
    }


    /// <summary>
    /// Only pooled objects are destroyed; objects currently handed out are not tracked here.
    /// </summary>
    public void DeleteAll()
    {
        for (int i = 0; i < m_CarList.Count; i++)
        {
            Destroy(m_CarList[i]);
        }
        for (int i = 0; i < m_CarPosList.Count; i++)
        {
            Destroy(m_CarPosList[i]);
        }
        m_CarList.Clear();
        m_CarPosList.Clear();
    }



    /// <summary>
    /// Reparenting and deactivating keeps the car available by name. There is no duplicate check,
    /// so adding the same object twice puts two entries in the pool.
    /// </summary>
    public void SetFreeTarget(GameObject Target)
    {
        Target.transform.parent = transform;
        Target.SetActive(false);
        m_CarList.Add(Target);
    }


    public void SetFreeTargetPos(GameObject Target)
    {
        Target.transform.parent = transform;
        Target.SetActive(false);
        m_CarPosList.Add(Target);
    }
}
