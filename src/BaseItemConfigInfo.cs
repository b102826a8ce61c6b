using UnityEngine;

/// <summary>
/// Name and icon of anything a lottery cell can give (car, girl, currency or item), as
/// DataConfigLottery.getBaseItemConfig builds it for display.
/// </summary>
public class BaseItemConfigInfo
{
    public string Name;
    public string Icon;
    public Texture texture;
}
