/*
 * Spins the sprite around its z axis at RotateSpeed degrees per second and fades its alpha up and
 * down at AlphaSpeed per second.
 */
using UnityEngine;

public class Game_Finish_Light_Rotate : MonoBehaviour 
{
    public float RotateSpeed;
    public float AlphaSpeed;
    Transform mCurrentTransform;
    UISprite mCurrentMat;
    bool IsForward = true;
    
    void Awake()
    {
        mCurrentTransform = transform;
        mCurrentMat = gameObject.GetComponent<UISprite>();
    }
	
	void Update () 
    {
        transform.localEulerAngles -= Vector3.forward * Time.deltaTime * RotateSpeed;
        // Color.black is (0, 0, 0, 1), so adding a multiple of it changes only the alpha and
        // leaves the RGB channels as they are.
        mCurrentMat.color += IsForward ? Color.black * Time.deltaTime * AlphaSpeed : Color.black * -Time.deltaTime * AlphaSpeed ;
        // The direction flips only once alpha passes 0.98 or drops below 0.02, so alpha swings
        // back and forth between about those two bounds.
        if (mCurrentMat.color.a > 0.98f)
        {
            IsForward = false;
        }
        else if (mCurrentMat.color.a < 0.02f)
        {
            IsForward = true;
        }
	}
}
