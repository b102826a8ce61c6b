/*
 * Parses a force-scale string into GlobalCacheValueManager.iOSTouchForceScale, and unparsable
 * input stores 0.
 */
using UnityEngine;

public class TouchControl : Controller {

	public TouchControl()
	{
		
	}
	
	
	private void  GetTouchForceScale( string scale )
	{
		float aValue = 0;

		float.TryParse(scale,out aValue);

		GlobalCacheValueManager.iOSTouchForceScale = aValue;
	}
}
