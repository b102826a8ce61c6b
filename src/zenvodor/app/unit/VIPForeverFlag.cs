/*
 * These are single-bit flags, so VIP levels 0 to 5 combine into one mask; for example, levels 0
 * and 2 give 1 | 4 = 5.
 */
namespace zenvodor.app.unit
{
	public enum VIPForeverFlag
	{
		eVIP_FLAG_INVALID = 0,
		eVIP0_FOREVER = 1,
		eVIP1_FOREVER = 2,
		eVIP2_FOREVER = 4,
		eVIP3_FOREVER = 8,
		eVIP4_FOREVER = 16,
		eVIP5_FOREVER = 32
	};
	
}
