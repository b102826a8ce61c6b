/*
 * A rank row for one opponent, placed below a start position by mSpaceDistance per slot, with the
 * slot taken from the opponent's rank. On even frames, when the rank changes, it sets a new target
 * and updates the label. UpdateMove slides toward the target at mMoveSpeed and snaps once close.
 */
using UnityEngine;

public class UIMainGame_Component_PVP_Rank_Item : MonoBehaviour
{
	private bool mIsMove;

	private Vector3 mTargetPos;

	private Transform mCurrentTransform;

	private GameCarProperty mPlayerCar;

	private GameCarProperty mTargetCar;

	private Vector3 mStartPos;

	public UILabel mRankLabel;

	public UILabel mNameLabel;

	public float mSpaceDistance;

	public float mMoveSpeed;

	/// <summary>
	/// Starts at -1 so the first refresh updates the label unless the rank itself is -1.
	/// </summary>
	private int mCacheLastRank = -1;

	private void Awake()
	{
		mCurrentTransform = base.transform;
	}

	public void InitWithTarget(GameCarProperty PlayerCar, GameCarProperty TargetCar, Vector3 StartPos)
	{
		mTargetCar = TargetCar;
		mPlayerCar = PlayerCar;
		mStartPos = StartPos;
		mNameLabel.text = mTargetCar.mUserName;
		mCurrentTransform.localPosition = mStartPos - Vector3.up * mSpaceDistance * (float)GetMoveIndexWithRank();
	}

	/// <summary>
	/// The slot skips the player's own place: cars ahead use rank − 1, others rank − 2. With the
	/// player 3rd, ranks 1, 2 and 4 give slots 0, 1 and 2.
	/// </summary>
	private int GetMoveIndexWithRank()
	{
		if (mPlayerCar.mCurrentRankNumber > mTargetCar.mCurrentRankNumber)
		{
			return mTargetCar.mCurrentRankNumber - 1;
		}
		return mTargetCar.mCurrentRankNumber - 2;
	}

	public void MoveToTargetPos(Vector3 TargetPos)
	{
		mIsMove = true;
		mTargetPos = TargetPos;
	}

	private void Update()
	{
		// Rows for a missing or inactive target car stop refreshing and moving.
		if (!(mTargetCar == null) && mTargetCar.gameObject.activeSelf)
		{
			RefreshRank();
			UpdateMove();
		}
	}

	private void RefreshRank()
	{
		if (Time.frameCount % 2 == 0 && mCacheLastRank != mTargetCar.mCurrentRankNumber)
		{
			mCacheLastRank = mTargetCar.mCurrentRankNumber;
			MoveToTargetPos(mStartPos - Vector3.up * mSpaceDistance * (float)GetMoveIndexWithRank());
			mRankLabel.text = OtherTool.ConvertNumberToRankString(mTargetCar.mCurrentRankNumber);
		}
	}

	private void UpdateMove()
	{
		if (mIsMove)
		{
			mCurrentTransform.localPosition = Vector3.MoveTowards(mCurrentTransform.localPosition, mTargetPos, mMoveSpeed * Time.deltaTime);
			// Snaps when the squared gap is under 0.1, about 0.32 units, so the row lands exactly
			// on its slot.
			if ((mCurrentTransform.localPosition - mTargetPos).sqrMagnitude < 0.1f)
			{
				mCurrentTransform.localPosition = mTargetPos;
				mIsMove = false;
			}
		}
	}
}
