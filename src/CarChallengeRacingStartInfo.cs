/// <summary>
/// Plain data holder bundling a race id, a car id and parking-item display info.
/// </summary>
public class CarChallengeRacingStartInfo
{
	public uint raceId;

	public UIShowParkingItemInfo TargetInfo;

	public uint carId;
}
