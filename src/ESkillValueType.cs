/// <summary>
/// Skill ids read with GameCarSkill.GetSkillValue besides the model skills. NOATTACK is the
/// damage-reduction buff of the car (JalvoLiaBuffType.BuffType_BaseProp_ATK), which GameCarProps
/// keeps as skill EOST_Attract + buff type with the value as a fraction.
/// </summary>
public static class ESkillValueType
{
    public const int NOATTACK = (int)OwnSkillType.EOST_Attract + (int)JalvoLiaBuffType.BuffType_BaseProp_ATK;
}
