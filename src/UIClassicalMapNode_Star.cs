/*
 * Places up to MaxStar star slots on an arc around CenterPos, turns each one to face LookPos, and
 * shows filled stars for the earned count, optionally replaying their scale tweens. OnDrawGizmos
 * draws the arc's radius in the editor.
 */
using UnityEngine;

public class UIClassicalMapNode_Star : MonoBehaviour {
	public TweenScale[] m_ShowStarAni; 
	public GameObject[] m_ShowStarBack;

	public Transform CenterPos;
	public Transform LookPos;
	public float RadiuDistance;
	public float RefreshAngle = 22.5f;


	//----------------------------------------Public Function----------------------------------//
	/// <summary>
	/// 显示星星的动画，MaxStar表示总共有多少颗星
	/// </summary>
	public void ShowStarAni(int IndexID,int StarCount,int MaxStar,bool IsPlayAni = false){
		//刷新星星的位置！
		RefreshStarPosWithCount (MaxStar);
		for (int i = 0; i< m_ShowStarAni.Length;i++){
			// A filled star shows only when its slot is below both the earned count and the slot
			// count.
			if(i < StarCount && i < MaxStar){
				m_ShowStarAni[i].gameObject.SetActive(true);
				if (IsPlayAni){
					// Each tween is started and then reset to its first frame, so it plays from
					// the beginning.
					m_ShowStarAni[i].PlayForward();
					m_ShowStarAni[i].ResetToBeginning();
				}
			}else{
				m_ShowStarAni[i].gameObject.SetActive(false);
			}
		}
	}
	
	//------------------------------Private Function-----------------------------------------//
	private void RefreshStarPosWithCount(int MaxStar){
		for (int i =0 ; i < m_ShowStarBack.Length;i++){
			if (MaxStar >= (i + 1)){
				m_ShowStarBack[i].SetActive(true);
			}else{
				m_ShowStarBack[i].SetActive(false);
			}
		}

		// The stars are centered on 180 degrees, which points straight below the center. With
		// MaxStar 3 and RefreshAngle 22.5, the start is 202.5, giving stars at 202.5, 180 and
		// 157.5.
		float temp_StartAngle = 180 + (MaxStar - 1) * RefreshAngle/2;
		// MaxStar must not exceed the length of either star array, because both are indexed here.
		for (int i = 0;i < MaxStar;i++){
			float CurrentAngle = temp_StartAngle - i * RefreshAngle;
			// Dividing by 57.29578, the number of degrees in a radian, converts the angle to
			// radians. Sine drives x and cosine drives y, so 0 degrees is above the center and 180
			// is below it.
			Vector3 dd = new Vector3(Mathf.Sin(CurrentAngle/57.29578f)*RadiuDistance, Mathf.Cos(CurrentAngle/57.29578f)*RadiuDistance,0) + CenterPos.position;
			m_ShowStarBack[i].transform.position = dd;
			m_ShowStarAni[i].transform.position = dd;

			// Each star's up axis points toward LookPos.
			m_ShowStarBack[i].transform.up = LookPos.position - m_ShowStarAni[i].transform.position; 
			m_ShowStarAni[i].transform.up = m_ShowStarBack[i].transform.up;
		}

	}


	void OnDrawGizmos()
	{
		if (CenterPos != null && RadiuDistance > 0.01){
			Gizmos.DrawWireSphere(CenterPos.position,RadiuDistance);
		}
	}
}
