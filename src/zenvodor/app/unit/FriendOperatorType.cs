/*
 * Byte-backed friend operations: 0 marks an invalid operation, and 1 to 4 are add, remove and two
 * list requests.
 */
namespace zenvodor.app.unit
{
    public enum FriendOperatorType : byte
    {
        eINVALID_FRIEND_OP = 0,
        eADD_FRIEND = 1,
        eREMOVE_FRIEND = 2,
        eREQ_ALL_PLAYER_LIST = 3,
        eREQ_SRV_FRIEND = 4,

    };

    
}
