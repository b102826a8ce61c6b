/*
 * Static helpers for Unity hierarchies. They find a component or child by searching up or down the
 * transform tree, and they reparent objects with a reset local transform.
 */
using UnityEngine;


public class GameObjectTool
{

    public GameObjectTool()
    {
    }

    //如果没有则新建个component出来,有则返回Component
    public static T GetAddComponent<T>(GameObject obj) 
		where T : Component
    {
        T tmpData = obj.GetComponent<T>();
        if (tmpData == null)
        {
            tmpData = obj.AddComponent<T>();
            return tmpData;
        }
        return tmpData;
    }

    /// <summary>
    /// Checks the object itself, then recurses parent by parent. If the root is reached with no
    /// match, it logs an error and returns null.
    /// </summary>
    public static T FindClosestComponentBranchUp<T>(GameObject obj)
            where T : Component
    {
        T tmpData = obj.GetComponent<T>();
        if (tmpData != null)
            return tmpData;

        if (obj.transform.parent != null)
        {
            Transform rRootGO = (Transform)obj.transform.parent;
            return FindClosestComponentBranchUp<T>(((Component)rRootGO).gameObject);
        }
        Debug.LogError("Can not FindclosestComponentUp :" + typeof(T).Name);
        return (T)(System.Object)null;
    }

    /// <summary>
    /// Searches depth-first: the object first, then each child's whole subtree in index order. It
    /// returns the first match, which may be deeper than a match in a later sibling. It returns
    /// null without logging.
    /// </summary>
    public static T FindClosestComponentBranchDown<T>(GameObject obj)
        where T : Component
    {
        T tmpData = obj.GetComponent<T>();
        if (tmpData != null)
            return tmpData;
        Transform rRootGO = (Transform)obj.transform;
        for (int i = 0; i < rRootGO.childCount; i++)
        {
            Transform rChildPartT = (Transform)rRootGO.GetChild(i);
            T tmpStructure = FindClosestComponentBranchDown<T>(((Component)rChildPartT).gameObject);
            if (tmpStructure != null)
            {
                return tmpStructure;
            }
        }
        return (T)(System.Object)null;
    }
	
	 /// <summary>
	 /// After reparenting, position, scale and rotation are reset. The child then sits at the
	 /// father's origin with unit scale and no rotation, whatever its world transform was before.
	 /// </summary>
	 public static GameObject AttachToFatherWithRestore(GameObject child,GameObject father){
		 
		 		child.transform.parent = father.transform;
				child.transform.localPosition = Vector3.zero;
				child.transform.localScale = Vector3.one;
				child.transform.localRotation = Quaternion.identity;
		 return child; 
	 }
    
    /// <summary>
    /// Matches by exact name in the same depth-first order, so with duplicate names the first
    /// subtree in child order wins.
    /// </summary>
    public static GameObject FindClosestGameObjectBranchDown(string vName, GameObject vObj)
    {
        Transform rRootGO = (Transform)vObj.transform;
        if (vObj.name == vName)
            return vObj;
        for (int i = 0 ; i < rRootGO.childCount ; i++ )
        {
            Transform rChildPartT = (Transform)rRootGO.GetChild(i);
            GameObject tmpStructure = FindClosestGameObjectBranchDown(vName, ((Component)rChildPartT).gameObject);
            if (tmpStructure != null)
            {
                return tmpStructure;
            }
        }
        return null;
    }
}
