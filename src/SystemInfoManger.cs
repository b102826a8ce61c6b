using UnityEngine;

/// <summary>
/// Facts about the device that go to the servers (the login log's machine_no).
/// </summary>
public class SystemInfoManger
{
    public static string DeviceModel()
    {
        return SystemInfo.deviceModel;
    }
}
