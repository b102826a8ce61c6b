/*
 * VIP present kinds: invalid 0 and forever 1, by implicit numbering.
 */
namespace zenvodor.app.unit
{
	public enum VipPresentType 
	{
		eINVAILY_PRESENT_TYPE,
		eFOREVER_PRESENT_TYPE
	};
	
}
