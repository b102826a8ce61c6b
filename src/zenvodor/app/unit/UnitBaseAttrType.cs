namespace zenvodor.app.unit
{
    /// <summary>
    /// Attribute icons by attribute number (ResourcesManager.LoadIconAttrTexture names them by the
    /// UnitModType number). VIP tiers are bought with diamonds, so the VIP screen's currency icon
    /// is the diamond's.
    /// </summary>
    public enum UnitBaseAttrType
    {
        vip = (int)UnitModType.UMT_gold,
    }
}
