/*
 * Three kinds of help data: friend help 0, car team help 1, career help 2.
 */
namespace zenvodor.app.scene
{
    public enum SpecialDataOP
    {
	//!!! 好友助力
	eFRIEND_MORALE				= 0,

	//!!! 车队助力
	eFRIEND_CAR_TEAM			= 1,

	//!!  生涯助力
	eFRIEND_CARRER				= 2,
    }
}
