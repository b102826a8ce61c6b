using UnityEngine;

/// <summary>
/// GameObjectTool.AttachToFatherWithRestore in the form the screens call it in:
/// child.AttachToFatherWithRestore(father).
/// </summary>
public static class GameObjectToolExtension
{
    public static GameObject AttachToFatherWithRestore(this GameObject child, GameObject father)
    {
        return GameObjectTool.AttachToFatherWithRestore(child, father);
    }
}
