/*
 * Places a guide highlight over a target object that may be drawn by a different camera, then aims
 * a tweened arrow at it and records the highlight size. showBox converts the target's BoxCollider
 * position from that object's UI camera into m_camera's world space. It moves the box, background
 * and arrow there and sizes the background from the collider. The arrow stays hidden until
 * setBoxVisible is called, and the four corner getters read m_width and m_height, so they only
 * give the box's corners after showBox has run.
 */
using UnityEngine;

public class GuideBoxItem : MonoBehaviour
{
	private void Start()
	{
	}

	public void showBox(GameObject go, bool isForce = false)
	{
		BoxCollider componentInChildren = go.GetComponentInChildren<BoxCollider>();
		Camera targetUICamera = OtherTool.GetTargetUICamera(componentInChildren.transform);
		// The depth is replaced by m_transform's screen depth, so ScreenToWorldPoint lands on the
		// guide's plane instead of at the target camera's depth.
		Vector3 vector = targetUICamera.WorldToScreenPoint(componentInChildren.transform.position);
		Vector3 vector2 = this.m_camera.WorldToScreenPoint(this.m_transform.position);
		vector.z = vector2.z;
		Vector3 position = this.m_camera.ScreenToWorldPoint(vector);
		OtherTool.FixTransformParent(this.m_transform, base.transform);
		this.m_boxSP.transform.position = position;
		Vector3 localPosition = this.m_boxSP.transform.localPosition;
		Vector3 center = go.GetComponentInChildren<BoxCollider>().center;
		// The collider center is an offset inside the target, added in the box's local space so
		// the highlight sits on the collider's middle rather than on its pivot.
		Vector3 localPosition2 = new Vector3(localPosition.x + center.x, localPosition.y + center.y, localPosition.z + center.z);
		this.m_boxSP.transform.localPosition = localPosition2;
		this.m_bg.transform.localPosition = localPosition2;
		int width;
		if ((int)go.GetComponentInChildren<BoxCollider>().size.x > (int)go.GetComponentInChildren<BoxCollider>().size.y)
		{
			width = (int)go.GetComponentInChildren<BoxCollider>().size.y;
		}
		else
		{
			width = (int)go.GetComponentInChildren<BoxCollider>().size.x;
		}
		this.m_width = (float)((int)go.GetComponentInChildren<BoxCollider>().size.x - 50);
		this.m_height = (float)((int)go.GetComponentInChildren<BoxCollider>().size.y - 50);
		this.m_arrowTW = this.m_arrowSP.gameObject.GetComponent<TweenPosition_Extern>();
		if (this.m_arrowTW != null)
		{
			// Chooses by the quadrant of the local position: the arrow tweens from the box toward
			// the origin by moveDis on each axis and is turned to match, e.g. (200, -150) tweens
			// to (100, -50) with a -135 degree turn.
			if (localPosition2.x > 0f)
			{
				if (localPosition2.y > 0f)
				{
					this.m_arrowTW.to = new Vector3(localPosition2.x - (float)this.moveDis, localPosition2.y - (float)this.moveDis, localPosition2.z);
					this.m_arrowTW.transform.Rotate(new Vector3(0f, 0f, -45f));
				}
				else
				{
					this.m_arrowTW.to = new Vector3(localPosition2.x - (float)this.moveDis, localPosition2.y + (float)this.moveDis, localPosition2.z);
					this.m_arrowTW.transform.Rotate(new Vector3(0f, 0f, -135f));
				}
			}
			else if (localPosition2.y > 0f)
			{
				this.m_arrowTW.to = new Vector3(localPosition2.x + (float)this.moveDis, localPosition2.y - (float)this.moveDis, localPosition2.z);
				this.m_arrowTW.transform.Rotate(new Vector3(0f, 0f, 45f));
			}
			else
			{
				this.m_arrowTW.to = new Vector3(localPosition2.x + (float)this.moveDis, localPosition2.y + (float)this.moveDis, localPosition2.z);
				this.m_arrowTW.transform.Rotate(new Vector3(0f, 0f, 135f));
			}
			this.m_arrowSP.transform.localPosition = localPosition2;
			this.m_arrowTW.from = localPosition2;
			this.m_arrowTW.Play();
		}
		// After adding 50 back, m_width is the collider width cut to an integer, e.g. 120.7 gives
		// 120.
		this.m_width += 50f;
		this.m_height += 50f;
		this.m_bg.SetDimensions((int)this.m_width + 1, (int)this.m_height);
		// The background is only shown when isForce is true.
		this.m_bg.gameObject.SetActive(isForce);
		width = 300;
		this.m_boxSP.width = (this.m_boxSP.height = width);
		this.m_arrowSP.gameObject.SetActive(false);
	}

	public void setBoxVisible()
	{
		this.m_arrowSP.gameObject.SetActive(true);
	}

	/// <summary>
	/// Corners are the box center plus or minus half of m_width and m_height, with z set to 0; e.g.
	/// center (10, 20), width 120 and height 80 give an upper left corner of (-50, 60).
	/// </summary>
	public Vector3 getPos_L_U()
	{
		return new Vector3(this.m_boxSP.transform.localPosition.x - this.m_width / 2f, this.m_boxSP.transform.localPosition.y + this.m_height / 2f, 0f);
	}

	public Vector3 getPos_L_D()
	{
		return new Vector3(this.m_boxSP.transform.localPosition.x - this.m_width / 2f, this.m_boxSP.transform.localPosition.y - this.m_height / 2f, 0f);
	}

	public Vector3 getPos_R_U()
	{
		return new Vector3(this.m_boxSP.transform.localPosition.x + this.m_width / 2f, this.m_boxSP.transform.localPosition.y + this.m_height / 2f, 0f);
	}

	public Vector3 getPos_R_D()
	{
		return new Vector3(this.m_boxSP.transform.localPosition.x + this.m_width / 2f, this.m_boxSP.transform.localPosition.y - this.m_height / 2f, 0f);
	}

	public UISprite m_boxSP;

	public UITexture m_bg;

	public UISprite m_arrowSP;

	public Camera m_camera;

	public Transform m_transform;

	private TweenPosition_Extern m_arrowTW;

	private float m_width;

	private float m_height;

	/// <summary>
	/// Distance in local units that the arrow's tween target is pulled toward the origin on each
	/// axis.
	/// </summary>
	private int moveDis = 100;
}
