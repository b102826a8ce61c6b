/*
 * Byte-backed drive skill kinds 0 to 4, with DRIVE_TYPE_MAX at 5 as their count and 255 as none,
 * plus the two drive level operations: level up 1 and select 2.
 */
namespace zenvodor.app.unit
{
    public enum DriveType : byte
    {
	DRIVE_TYPE_NULL					= 255,
	DRIVE_TYPE_REACTION				= 0,
	DRIVE_TYPE_CONTROL				= 1,
	DRIVE_TYPE_DRIFT				= 2,
	DRIVE_TYPE_INJECTION_TWO		= 3,
	DRIVE_TYPE_INJECTION_ULTIMATE	= 4,
	DRIVE_TYPE_MAX					= 5,
    }

    public enum DriveLevelOptType : byte
    {
	EDriveLevelOptType_UpLevel		= 1,
	EDriveLevelOptType_Select		= 2
    }
}
