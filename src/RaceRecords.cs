using System.Collections.Generic;
using UnityEngine;
using zenvodor.app.scene;

/// <summary>
/// The race a selection screen hands to its start screen (ShowUIInfo.pSender): which competition,
/// the car quality or level it is raced at, a mode parameter (level index, PVP grade…) and the cars
/// the player picked for it.
/// </summary>
public class RaceInfo
{
    public CompetitionType competitionType;
    public PvpModel m_RaceModel;
    public int carQuality;
    public int param;
    public List<uint> selectedCarIDs = new List<uint>();
}

/// <summary>
/// Where an NPC car starts (GameStartNPCPos.GetInitStartPos) and the center path it follows.
/// </summary>
public class StructNPCInitPos
{
    public Vector3 InitPos;
    public List<Vector3> CenterPath = new List<Vector3>();
}

/// <summary>
/// Payload of EVENT_FIGHT_SHOW_HINT: which hint, its values and the hint state (0 common, 1 special,
/// 2 gold, 3 counter).
/// </summary>
public class StructShowGameHint
{
    public JalvoLiaHintType m_HintType;
    public int m_HintState;
    public object m_Value;
    public object m_SubValue;
}

/// <summary>
/// Skill marks the cameras look for: the player is "overloaded" while super speed runs.
/// </summary>
public class StructSkill
{
    public enum SkillSign : uint
    {
        ePlayerOverLoad = DataModelSkill.EModelSkill.eSuperSpeedUP,
    }
}
