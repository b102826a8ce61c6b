/*
 * Describes one server entry; type holds EType bit flags, which combine because each is a power of
 * two.
 */
using UnityEngine;

public class ServerInfo
{
    public enum EType
    {
        ET_Normal = 1,
        ET_Hot = 2,
        ET_CanPay = 4,
        ET_AllCanPay = 8,
        ET_UserManager = 16,
        ET_CanLogin = 32,
    }
    public uint id = 0;
    public string name;
    public string desc;
    public int type;
}
