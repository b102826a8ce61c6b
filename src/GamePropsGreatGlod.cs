/*
 * Larger coin pickup that keeps the box-coin behaviour, but after the base Awake it replaces the
 * cached amount with the configured min, mid or max value chosen by GreatGlodLevel; any other
 * level uses min.
 */
using UnityEngine;

public class GamePropsGreatGlod : GamePropsBoxOpen //大道具
{
    public int GreatGlodLevel;

    protected override void Awake()
    {
        base.Awake();
        switch (GreatGlodLevel)
        {
            case 0:
                m_CacheAddValue = DataConfigGame.m_GreatGlodNum_Min;
                break;
            case 1:
                m_CacheAddValue = DataConfigGame.m_GreatGlodNum_Mid;
                break;
            case 2:
                m_CacheAddValue = DataConfigGame.m_GreatGlodNum_Max;
                break;
            default:
                m_CacheAddValue = DataConfigGame.m_GreatGlodNum_Min;
                break;
        }
    }

}
