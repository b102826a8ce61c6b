/// <summary>
/// Side of the paint pane a list belongs to: the left list holds body colours or decals, the
/// right list always colours.
/// </summary>
public enum Alin_Type
{
    Alin_Type_Left = 0,
    Alin_Type_Right = 1,
}

/// <summary>
/// What a paint list shows (UICarPaintListView.setInfo type): 1 colours, two per row; 2 decal
/// textures, one per row.
/// </summary>
public enum Grid_Type
{
    Grid_Type_Color = 1,
    Grid_Type_Texture = 2,
}
