using System.Collections.Generic;
using zenvodor.app.girl;
using static zenvodor.protocol.ss2c;

/// <summary>
/// Another player's profile as the detail and search screens show it, built from the server's
/// RepPlayerDetailInfo: the plain fields, plus the owned cars, unlocked car girls, achievement
/// stages, PVP win rate and the title worn, worked out for display.
/// </summary>
public class PlayerDetailInfo
{
    public uint char_id;
    public byte pic_id;
    public string name = string.Empty;
    public string sign_name = string.Empty;
    public uint group_idx;
    public string group_name = string.Empty;
    public byte vip_level;
    public ushort gold_crown;
    public ushort silver_crown;
    public ushort copper_crown;
    public byte reaction_lv;
    public byte control_lv;
    public byte drift_lv;
    public byte injection_two_lv;
    public byte injection_ultimate_lv;
    public uint morale;
    public uint pvp_score;
    /// <summary>
    /// Percent of PVP races won, 0 when none was raced.
    /// </summary>
    public uint win_rate;
    /// <summary>
    /// World league grade, 0 until the placement races are done (as DataUserInfo.world_grade_show).
    /// </summary>
    public byte world_grade_show;
    /// <summary>
    /// Title worn: honor type and its rank, as ShowTitleEffect takes them.
    /// </summary>
    public uint type;
    public uint subType;
    public List<int> achievement_list = new List<int>();
    public List<PlayerCarInfo> car_list = new List<PlayerCarInfo>();
    public BinLookCarGirlData car_girl_data;
    /// <summary>
    /// Unlocked girls in config order, at their levels; open_girlDic holds the same keyed by type.
    /// </summary>
    public List<ModelConfigInfo> girl_list = new List<ModelConfigInfo>();
    public Dictionary<uint, ModelConfigInfo> open_girlDic = new Dictionary<uint, ModelConfigInfo>();

    public PlayerDetailInfo(RepPlayerDetailInfo msg)
    {
        zenvodor.protocol.ss2c.PlayerDetailInfo info = msg.info;
        char_id = info.char_id;
        pic_id = info.pic_id;
        name = info.name;
        sign_name = info.sign_name;
        group_idx = info.group_idx;
        group_name = info.group_name;
        vip_level = info.vip_level;
        gold_crown = info.gold_crown;
        silver_crown = info.silver_crown;
        copper_crown = info.copper_crown;
        reaction_lv = info.reaction_lv;
        control_lv = info.control_lv;
        drift_lv = info.drift_lv;
        injection_two_lv = info.injection_two_lv;
        injection_ultimate_lv = info.injection_ultimate_lv;
        morale = info.morale;
        pvp_score = info.pvp_score;
        win_rate = info.pvp_times == 0 ? 0 : info.pvp_win_time * 100 / info.pvp_times;
        world_grade_show = info.classify_times < DataConfigGame.WorldMatchClassifyTimes ? (byte)0 : info.world_grade;
        type = info.selected_honor_type;
        subType = info.honor_rank;

        for (int i = 0; i < info.achievement_data.achievement_stage.Length; i++)
        {
            achievement_list.Add((int)info.achievement_data.achievement_stage[i]);
        }

        // Slot i of the car scores is car id 1001 + i; a car not owned has no score.
        uint[] scores = info.race_car_data.race_car_score;
        for (int i = 0; i < scores.Length; i++)
        {
            if (scores[i] == 0)
            {
                continue;
            }
            CarConfigInfo config = DataConfigCar.Singleton().getCarConfigInfo((uint)(1001 + i));
            if (config == null)
            {
                LogManager.LogError("PlayerDetailInfo -> no car config, id = " + (1001 + i));
                continue;
            }
            PlayerCarInfo car = new PlayerCarInfo();
            car.car_id = config.TypeId;
            car.paint_id = info.bin_look_race_car_suit_paint[i];
            car.score = (int)scores[i];
            car_list.Add(car);
        }

        car_girl_data = info.car_girl_data;
        girl_list = FriendsDataManager.Instance.GetGirlList(car_girl_data);
        for (int i = 0; i < girl_list.Count; i++)
        {
            open_girlDic[girl_list[i].MainID] = girl_list[i];
        }
    }
}
