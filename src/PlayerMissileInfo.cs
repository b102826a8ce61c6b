/// <summary>
/// Holds missile damage and count for a missile pickup's event payload.
/// </summary>
public class PlayerMissileInfo
{
	public uint m_damageHp;

	public uint m_missileCount;
}
