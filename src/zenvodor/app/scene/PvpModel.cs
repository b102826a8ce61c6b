namespace zenvodor.app.scene
{
    public enum PvpModel
    {
	ePVP_DOUBLE_MODEL			= 0,
	ePVP_FOUR_MODEL				= 1,
	ePVP_DOUBLE_FRIEND_MODEL	= 2,
	ePVP_DIAMOND_DOUBLE_MODEL	= 3,
	ePVP_DIAMOND_FOUR_MODEL		= 4,

	/// <summary>
	/// Implicitly 5, one past the last model; the invalid marker is 0xff (255).
	/// </summary>
	eMAX_PVP_MODEL_COUNT,
	eINVALID_PVP_MODEL			= 0xff,
	//! client-only: the start screen's quit mode; value is a guess
	_ONLINE_MODEL_QUIT_			= 6,
    };
}
