/*
 * Byte-backed treasure modes: free 0, then deduction 1 and honour 2 by implicit numbering.
 */
namespace zenvodor.app.treasure
{
    
    public enum TreasureModeType : byte
	{
		TREASURE_MODE_TYPE_FREE = 0,
		TREASURE_MODE_TYPE_DEDUCTION,
		TREASURE_MODE_TYPE_HONOUR
	}
}
