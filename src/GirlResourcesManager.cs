/*
 * Pools inactive prefab instances under this component, matched by a GameObject name equal to the
 * prefab string given to GetGirlObject. DestroyGirl either destroys an object, or deactivates it
 * and returns it to the pool, where GetGirlObject can reuse it. DeleteAllGirl destroys the pooled
 * objects and every child of this object. The static instance is assigned in Awake.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 资源管理器,单例
/// </summary>
public class GirlResourcesManager : MonoBehaviour
{
    static GirlResourcesManager m_Interface;
    public static GirlResourcesManager Singleton()
    {
        return m_Interface;
    }

    void Awake(){
        m_Interface = this;
    }

    List<GameObject> m_GirlList = new List<GameObject>();

    /// <summary>
    /// Takes the first pooled instance with a matching name out of the pool and activates it;
    /// otherwise instantiates the prefab through LoadGameEffectObj and names it so it can be reused
    /// later.
    /// </summary>
    public  GameObject GetGirlObject(string Prefab){
        

        for(int i=0;i<m_GirlList.Count;i++){
           if(m_GirlList[i].name == Prefab){
            
                GameObject TmpObj = m_GirlList[i];
                TmpObj.SetActive(true);
                 m_GirlList.RemoveAt(i);
                 return TmpObj;
            }
        }

        GameObject postGo = Instantiate(ResourcesManager.Singleton().LoadGameEffectObj(Prefab)) as GameObject;
        postGo.name = Prefab;
        OtherTool.FixTransformParent(gameObject.transform, postGo.transform);

        return postGo;
    }


    /// <summary>
    /// Matching entries are only removed from the pool, not destroyed, so they stay in the scene as
    /// inactive objects.
    /// </summary>
    public void ClearGirl( string Prefab){
        List<GameObject> TmpGirlList = new List<GameObject>();
        for(int i=0;i<m_GirlList.Count;i++){
            if(m_GirlList[i].name != Prefab){
            }else{
                TmpGirlList.Add(m_GirlList[i]);
            }
        }
        for(int i=0;i<TmpGirlList.Count;i++){
            m_GirlList.Remove(TmpGirlList[i]);
        }
        TmpGirlList.Clear();
    }

    /// <summary>
    /// 删除所有模型
    /// </summary>
    public void DeleteAllGirl()
    {
        
        // Pooled entries are destroyed first. Destroy takes effect after the current frame, so
        // childCount stays the same while the second loop walks the children by index.
        for (int i = m_GirlList.Count -1; i >=0 ; i--)
        {
            DestroyGirl(m_GirlList[i],true);
        }
        for(int i=0;i<gameObject.transform.childCount;i++){
            Destroy(gameObject.transform.GetChild(i).gameObject);
        }
        m_GirlList.Clear();
       
    }

    /// <summary>
    /// With IsDestroy true the object is destroyed and not pooled; otherwise it is reparented,
    /// deactivated and pooled. Any exception, such as one from touching an already destroyed
    /// object, is logged instead of thrown.
    /// </summary>
    public void DestroyGirl(GameObject Target,bool IsDestroy = false)
    {
        try
        {

            if(IsDestroy){
                Destroy(Target);
                Target = null;
                return;
            }

            LogManager.Log(IsDestroy + "Destroy E" + Target.name);


			Target.transform.parent = transform;
            Target.SetActive(false);
            m_GirlList.Add(Target);
        }
        catch (System.Exception e)
        {
            LogManager.Log("you are trying to Destroy already destroy target!!" + e);
        }

    }
}
