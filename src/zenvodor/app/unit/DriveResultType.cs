/*
 * Byte-backed drive result: failed is 0 and succeeded is 1 by implicit numbering.
 */
namespace zenvodor.app.unit
{

    public enum DriveResultType : byte
	{
		DRIVE_RESULT_TYPE_FAILED,
		DRIVE_RESULT_TYPE_SUCCED,
	}
	
}
