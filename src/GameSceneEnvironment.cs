using UnityEngine;

/// <summary>
/// Weather and light of a race map, set on the map prefab. GameSceneMainGame reads it once the cars
/// are built: rain and snow above 0 start the weather effects, IsNight switches the scene to dark.
/// </summary>
public class GameSceneEnvironment : MonoBehaviour
{
    public bool IsNight;
    public int RainLevel;
    public int SnowLevel;
}
