/*
 * Byte-backed result codes for a team challenge: 0 is failure and 1 success, while 2 to 5 name the
 * reasons given for not going ahead.
 */
namespace zenvodor.app.scene
{
    public enum ErrorType : byte
    {
        //队伍挑战失败
        eCHALL_FAILED = 0,

        //队伍挑战成功
        eCHALL_SUCCESS = 1,

        //没有车队
        eCHALL_NO_GUILD = 2,

        //车队等级无效
        eCHALL_GUILD_LV_INVALID = 3,

        // 主车队内已经存在
        eCHALL_AREADY_IN_SLOT = 4,

        //主挑战队不在跨服
        eCHALL_NOT_IN_VALID_SERVER = 5,
    };
}
