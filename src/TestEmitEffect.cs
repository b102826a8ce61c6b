/*
 * Spawns the car-destroy effect prefab as a child at Start, renames it, and replays it from an
 * on-screen Emit button.
 */
using UnityEngine;

public class TestEmitEffect : MonoBehaviour
{

    EffectCarDestroy mDestroyEffect;

	// Use this for initialization
	void Start () 
    {
        // The instance is parented under this transform, so the effect plays where this object is.
        mDestroyEffect = (Instantiate(ResourcesManager.Singleton().LoadGameEffectObj("Game_CarDestroyEffect")) as GameObject).GetComponent<EffectCarDestroy>();
        OtherTool.FixTransformParent(transform, mDestroyEffect.transform);
        mDestroyEffect.name = "Game_HandBreakEffect";
    }

    void OnGUI()
    {
        if(GUI.Button(new Rect(0, 0, 100, 100), "Emit"))
        {
            mDestroyEffect.ShowDestroyEffect();
        }
    }
}
