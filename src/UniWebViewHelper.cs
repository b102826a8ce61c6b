using UnityEngine;
using System;

[Serializable]
/// <summary>
/// An <b>UniWebViewEdgeInsets</b> defines the inset of the web view.
/// 
/// It is corresponding to <strong>UIEdgeInsets</strong> in iOS.
/// </summary>
public class UniWebViewEdgeInsets {
	public int top;					// The top inset for the web view.
	public int left;					// The left inset for the web view.
	public int bottom;					// The bottom inset for the web view.
	public int right;					// The right inset for the web view.

	public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight) {
		top = aTop;
		left = aLeft;
		bottom = aBottom;
		right = aRight;
	}

	public override int GetHashCode ()
	{
		// The hash uses only the sum, so equal insets hash alike. Different insets can also
		// collide, for example (1,2,3,4) and (4,3,2,1) both sum to 10.
		return (top + left + bottom + right).GetHashCode ();
	}

	public override bool Equals (object obj)
	{
		// The type must match exactly, so a subclass instance never equals a base instance.
		if (obj == null || this.GetType () != obj.GetType ()) {
			return false;
		}

		UniWebViewEdgeInsets inset = (UniWebViewEdgeInsets)obj;
		return top == inset.top && left == inset.left &&
				bottom == inset.bottom && right == inset.right;
	}

	public static bool operator == (UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2)
	{
		// Either operand may be null. Two nulls are equal, and a single null operand
		// gives false.
		return object.Equals(inset1, inset2);
	}

	public static bool operator != (UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2)
	{
		return !object.Equals(inset1, inset2);
	}
}

public class UniWebViewHelper{
	/// <summary>
	/// Determine if running on retina iOS physical devices.
	/// </summary>
	/// <returns><c>true</c>, if running on retina i os device, <c>false</c> otherwise.</returns>
	[Obsolete("RunningOnRetinaIOS() is deprecated in ver1.7.0. Use ScreenHeight() and ScreenWidth() and set inset based on that instead.", true)]
	public static bool RunningOnRetinaIOS() {
		return false;
	}

	/// <summary>
	/// Screen the height for the device to run.
	/// </summary>
	/// <returns>The height.</returns>
	public static int screenHeight {
		get {
			// The size is in pixels, as reported by Unity's Screen.
			return Screen.height;
		}
	}

	/// <summary>
	/// Screen the width for the device to run.
	/// </summary>
	/// <returns>The width.</returns>
	public static int screenWidth {
		get {
			return Screen.width;
		}
	}
}
