/*
 * Internal protocol constants: both packet length caps are 4096, and the protocol version is 0.1.
 */
namespace zenvodor.protocol
{
internal enum EPacketLimit 
{
    //最大封包长度
    MSG_MAX_CTS_PACK_LEN = 4096,
	MSG_MAX_STC_PACK_LEN = 4096
};


internal enum EVersion
{
    //! 协议的主要版本号
    PROTOCOL_VERSION_MAJOR = 0,
    //!协议的次要版本号
    PROTOCOL_VERSION_MINOR = 1
};
}
