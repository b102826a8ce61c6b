/*
 * Drives one marker that follows a target car. InitWithPlayer and InitWithCar set the player,
 * target and name label. On odd frames Update places the marker sideways by the target's direction
 * from the player and writes rank, gap and colours. Start caches the parent transform and the main
 * camera's aspect and pixel size once.
 */
using UnityEngine;

public class UIMainGame_Component_Other_Info : MonoBehaviour
{
	public UILabel mDistanceLabel;

	public UILabel mRankLabel;

	public UILabel mNameLabel;

	public UISprite mRankIcon;

	public UIPanel mPanel;

	public GameCarPathNode mTarget;

	public GameCarPlayer mPlayer;

	public Color[] mRankColor;

	public Color[] mRankFontColor;

	private Transform mCacheBottomPos;

	private Transform mCurrentTransform;

	private bool IsInit;

	private float mCacheAspect;

	private float mCacheCameraWidth;

	private float mCacheCameraHeight;

	private void Awake()
	{
		mRankLabel.text = "012345789";
		mDistanceLabel.text = "0123456789";
	}

	public void InitWithPlayer(GameCarPlayer TargetPlayer)
	{
		mPlayer = TargetPlayer;
	}

	public void InitWithCar(GameCarPathNode TargetCar, bool IsPVP)
	{
		// PVP shows the player-chosen user name; otherwise the car's configured name is shown.
		mNameLabel.text = (IsPVP ? TargetCar.mUserName : TargetCar.mParameter.m_Info.Name);
		mTarget = TargetCar;
		IsInit = true;
	}

	public void SetShowInfo(int RankInfo, int RankRangeInfo, float DistanceInfo)
	{
		mRankLabel.text = RankInfo.ToString();
		// Colour index is the gap divided by 50 and truncated, so a gap of 120 picks index 2.
		// GetColor clamps: past the end uses the last colour, negative gaps use the first.
		mRankIcon.color = GetColor((int)(DistanceInfo / 50f));
		mDistanceLabel.text = ((int)DistanceInfo).ToString() + "m";
		mDistanceLabel.color = GetFontColor((int)(DistanceInfo / 50f));
		// Depth falls as the target sits further back: one place behind gives 7, three behind
		// gives 5, so nearer cars draw above farther ones.
		mPanel.depth = 8 - RankRangeInfo;
	}

	/// <summary>
	/// Both colour arrays need at least one entry, since every branch indexes into them.
	/// </summary>
	private Color GetColor(int RankInfo)
	{
		if (RankInfo >= mRankColor.Length)
		{
			return mRankColor[mRankColor.Length - 1];
		}
		if (RankInfo < 0)
		{
			return mRankColor[0];
		}
		return mRankColor[RankInfo];
	}

	private Color GetFontColor(int RankInfo)
	{
		if (RankInfo >= mRankFontColor.Length)
		{
			return mRankFontColor[mRankFontColor.Length - 1];
		}
		if (RankInfo < 0)
		{
			return mRankFontColor[0];
		}
		return mRankFontColor[RankInfo];
	}

	private void Start()
	{
		mCacheBottomPos = base.transform.parent;
		mCurrentTransform = base.transform;
		mCacheAspect = Camera.main.aspect;
		mCacheCameraWidth = Camera.main.pixelWidth;
		mCacheCameraHeight = Camera.main.pixelHeight;
	}

	private void Update()
	{
		if (!(mTarget == null) && !(mPlayer == null) && Time.frameCount % 2 != 0)
		{
			Vector3 vector = mTarget.transform.position - mPlayer.transform.position;
			// The offset to the target is rotated by the angle between the player's reversed
			// centre direction and that offset, then normalised; only x and z are used afterwards.
			vector = OtherTool.RotateVector3(Vector3.back, OtherTool.GetAngle(-mPlayer.GetCenterDirtector(), vector)).normalized;
			Vector2 vector2 = new Vector2(vector.x, vector.z);
			// Scales the direction's x by the parent's local y over the direction's z, then by the
			// aspect, giving a horizontal offset at the parent's height.
			float num = vector2.x * (mCacheBottomPos.localPosition.y / vector2.y) * mCacheAspect;
			// Caps the offset at ±0.8 × aspect × pixel height; with aspect 1.5 and height 720 that
			// is ±864.
			if (Mathf.Abs(num) > mCacheAspect * mCacheCameraHeight * 0.8f)
			{
				num = ((!(num < 0f)) ? (mCacheAspect * mCacheCameraHeight * 0.8f) : (0f - mCacheAspect * mCacheCameraHeight * 0.8f));
			}
			// Using deltaTime as the Lerp factor moves a fraction of the remaining gap each
			// update, so the marker eases toward its spot.
			mCurrentTransform.localPosition = Vector3.Lerp(mCurrentTransform.localPosition, new Vector3(num, 0f, 0f), Time.deltaTime);
			// The distance passed is the player's total minus the target's, which is positive
			// while the target trails.
			SetShowInfo(mTarget.mCurrentRankNumber, mTarget.mCurrentRankNumber - mPlayer.mCurrentRankNumber, mPlayer.GetAllDistance() - mTarget.GetAllDistance());
		}
	}
}
