/*
 * Byte-backed treasure results: none 0, repeat 1, and MAX_TREASURE_TYPE_RESULT (2) counting them.
 */
namespace zenvodor.app.treasure
{

	public enum TreasureResultType	: byte
	{
		TREASURE_RESULT_TYPE_NONE	= 0,	
		TREASURE_RESULT_TYPE_REPEAT,
		MAX_TREASURE_TYPE_RESULT
	}
	
}
