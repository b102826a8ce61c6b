using UnityEngine;

/// <summary>
/// Label colours shared by the tab bars.
/// </summary>
public static class ColorID
{
    /// <summary>
    /// Colour of a tab label (selected look).
    /// </summary>
    public static Color TAG_SELECTED = new Color(1f, 0.87f, 0.45f, 1f);
}
