/// <summary>
/// Effect prefab names for ResourcesManager.LoadGameEffectObj, as SoundID holds the sound names.
/// GAIN_GOLD is the coin that flies from a claimed reward to the top bar's coin icon; the prefab
/// name is a guess, as no effect prefab is in the repo.
/// </summary>
public class EffectID
{
    public static string GAIN_GOLD = "UI_GainGold";
}
