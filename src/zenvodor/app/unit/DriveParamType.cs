/*
 * Byte-backed drive parameter kinds; only currency, 0, exists, so DRIVE_PARAM_TYPE_MAX is 1.
 */
namespace zenvodor.app.unit
{
    public enum DriveParamType : byte
    {
	DRIVE_PARAM_TYPE_CURRENCY = 0,//技巧等级GENES类型货币
	DRIVE_PARAM_TYPE_MAX = 1
    }
	
}
