/*
 * Numbers the group operations: invalid at 0, then add, quit and cancel.
 */
namespace zenvodor.app.scene
{
    public enum GroupOPType
    {
	GROUP_INVALID_OP					= 0,
	GROUP_ADD							= 1,
	GROUP_QUIT							= 2,
	GROUP_CANCEL						= 3,
    }
}
