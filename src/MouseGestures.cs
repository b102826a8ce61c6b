using UnityEngine;

/// <summary>
///  simulates multi-touch gestures using the mouse
/// </summary>
public class MouseGestures : FingerGestures
{
	public int maxMouseButtons = 3; // left, right, middle	
	
	#region Implementation (MonoBehaviour & FingerGestures overrides)

	
	protected override void Start()
	{
		base.Start();
	}
	
    public override int MaxFingers 
    { 
        get 
        { 
            return maxMouseButtons;
        } 
    }

    /// <summary>
    /// Finger indices 0, 1 and 2 are used directly as mouse button indices. Began is checked first,
    /// so the press frame never reports Stationary or Moved.
    /// </summary>
    protected override FingerPhase GetPhase(Finger finger)
	{	
		int id = finger.Index; // 0 = left, 1 = right, 2 = middle
	
		if( Input.GetMouseButton(id) )
		{
			if( Input.GetMouseButtonDown(id) )
				return FingerPhase.Began;
			
			// Important: we need an explicit check for the Stationary phase
			// on the mouse otherwise the events are a bit glitchy (mouse up or mouse down not firing events , making the gestures 
			// buggy/confused)
			if( (GetPosition(finger) - finger.Position).sqrMagnitude < 1.0f )
				return FingerPhase.Stationary;
			
			return FingerPhase.Moved;
		}					
		
		// On the release frame the button is no longer held, so Ended is reported once; every
		// later frame returns None.
		if( Input.GetMouseButtonUp(id) )
			return FingerPhase.Ended;
			
		
		return FingerPhase.None;
	}
	
	protected override Vector2 GetPosition( Finger finger )
	{
		return Input.mousePosition;
	}	
	
	#endregion
}
