/*
 * When fixing is on, keeps this object 0.5 above the road below it each frame and sets its
 * material tint's alpha from its height relative to its parent. When fixing is off, it returns to
 * a fixed local offset.
 */
using UnityEngine;

public class Game_Fix_Boss_Height : MonoBehaviour 
{
    Transform mCurrentTransform;
    Material mMat;
    bool mIsFix;

	void Awake()
    {
        mCurrentTransform = transform;
        // Renderer.material gives this renderer its own copy of the material, so the tint set
        // below affects only this object.
        mMat = renderer.material;
	}

    public void SetIsFixHeight(bool IsFix)
    {
        mIsFix = IsFix;
        if (!mIsFix)
        {
            mCurrentTransform.localPosition = new Vector3(0, 0.1f, 0);
        }
    }

	void Update () 
    {
        if (!mIsFix)
        {
            return;
        }
        RaycastHit hitInfo;
        // The ray starts 10 units above the object and reaches 100 units down, hitting only the
        // Road layer; on a miss the position is left as it is.
        if (Physics.Raycast(mCurrentTransform.position + Vector3.up * 10, Vector3.down, out hitInfo, 100, 1 << LayerMask.NameToLayer("Road")))
        {
            mCurrentTransform.position = new Vector3(mCurrentTransform.position.x, hitInfo.point.y + 0.5f, mCurrentTransform.position.z);
        }

        // Example: 1 unit below the parent gives (29/29*30 + 10)/255 = 40/255, and 30 units below
        // gives 10/255.
        mMat.SetColor("_TintColor", new Color(1, 1, 1, ((30 - mCurrentTransform.parent.position.y + mCurrentTransform.position.y) / 29 * 30 + 10) / 255));
	}

}
