/*
 * Sends the client's fleet requests to the server and keeps no fleet state of its own. Each public
 * method builds one request object, usually a ReqCarTeamOperation whose event_type picks the
 * operation. It fills only the fields that operation reads, calls ToBin(), and passes the object
 * to SendEvent, inherited from DataUserBase. All requests use the same car-team operation message
 * id. None of these methods read replies or change FleetMyData, so local fleet data stays as it
 * was until something else updates it.
 */
using UnityEngine;
using static zenvodor.protocol.c2ss;

/// <summary>
/// Builds and sends fleet requests; Instance holds the most recently constructed object, and stays
/// null until one is created.
/// </summary>
public class FleetNetManager : DataUserBase
{
    public FleetNetManager()
    {
        // Every construction replaces the shared instance.
        m_instance = this;
    }
    static FleetNetManager m_instance = null;
    public static FleetNetManager Instance
    {
        get
        {
            // Returns null if no FleetNetManager has been constructed yet, so a caller that can
            // run before construction has to check for null before calling a request method.
            return m_instance;
        }
    }

    /// <summary>
    /// Sends only the DATA event type, with no fleet id or character id, unlike ReqFleetInfo, which
    /// names the fleet to fetch.
    /// </summary>
    public void ReqMyCarTeamData()
    {
        ReqCarTeamOperation req = new ReqCarTeamOperation();
        req.event_type = zenvodor.app.team.CarTeamEventType.CAR_TEAM_EVENT_TYPE_DATA;
        // Each request is serialized with ToBin() before SendEvent.
        req.ToBin();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CAR_TEAM_OPERATION, req);
    }

    //加入车队
    public void ReqJoinCarTeam(uint team_id)
    {
        ReqCarTeamOperation req = new ReqCarTeamOperation();
        req.event_type = zenvodor.app.team.CarTeamEventType.CAR_TEAM_EVENT_TYPE_JOIN;
        // DRIVER type: the local player joins the fleet directly.
        req.join_member_type = zenvodor.app.team.JoinMemberType.JOIN_MEMBER_JOIN_TYPE;
        req.car_team_idx = team_id;
        req.ToBin();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CAR_TEAM_OPERATION, req);

    }
    //成员申请加入车队
    public void ReqApplyMemberJoin(uint team_id, uint char_id)
    {
        // Uses the same JOIN event as ReqJoinCarTeam. The two differ only in join_member_type and
        // in this method also setting char_idx to name the applicant.
        ReqCarTeamOperation req = new ReqCarTeamOperation();
        req.event_type = zenvodor.app.team.CarTeamEventType.CAR_TEAM_EVENT_TYPE_JOIN;
        // MEMBER type with char_idx: acts on another player's join application.
        req.join_member_type = zenvodor.app.team.JoinMemberType.JOIN_MEMBER_APPLY_TYPE;
        req.car_team_idx = team_id;
        req.char_idx = char_id;
        req.ToBin();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CAR_TEAM_OPERATION, req);
    }
    //修改成员权限
    public void ReqChangeMemberPower(uint char_id, byte pos, zenvodor.app.team.PurviewType purview_type)
    {
        // Sends both char_idx and pos, the two keys FleetMyData uses to find a member, through
        // GetMemberData by id or by position.
        ReqCarTeamOperation req = new ReqCarTeamOperation();
        req.event_type = zenvodor.app.team.CarTeamEventType.GROUP_EVENT_TYPE_PURVIEW_TYPE;
        req.purview_type = purview_type;
        req.pos = pos;
        req.char_idx = char_id;
        req.ToBin();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CAR_TEAM_OPERATION, req);
    }
    //踢出成员
    public void ReqKickMember(int pos, uint char_id)
    {
        // pos arrives as an int and is cast to byte, so out-of-range values wrap, e.g. 256 is sent
        // as 0. FleetMyData only looks up positions 0 to 99.
        ReqCarTeamOperation req = new ReqCarTeamOperation();
        req.event_type = zenvodor.app.team.CarTeamEventType.CAR_TEAM_EVENT_TYPE_DELETE_MEMBER;
        req.pos = (byte)pos;
        req.char_idx = char_id;
        req.ToBin();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CAR_TEAM_OPERATION, req);
    }
    //创建车队
    public void ReqCreateWorldCarTeam(string team_name, int morale_index)
    {
        ReqCarTeamOperation req = new ReqCarTeamOperation();
        req.event_type = zenvodor.app.team.CarTeamEventType.CAR_TEAM_EVENT_TYPE_CREATE;
        req.team_name = team_name;
        // The server expects a 1-based morale index, e.g. UI index 0 is sent as 1.
        req.morale_index = (byte)(morale_index + 1);
        req.ToBin();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CAR_TEAM_OPERATION, req);
    }

    /// <summary>
    /// Carries no fleet id or position, only the QUIT event type.
    /// </summary>
    public void ReqQuitCarTeam()
    {
        ReqCarTeamOperation req = new ReqCarTeamOperation();
        req.event_type = zenvodor.app.team.CarTeamEventType.CAR_TEAM_EVENT_TYPE_QUIT;
        req.ToBin();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CAR_TEAM_OPERATION, req);
    }

    //军团升级
    public void ReqUpgradeFleet(byte lv)
    {
        // Neither this request nor ReqMaintainFleet checks funds. FleetMyData.isEnoughUpgrade and
        // isEnoughMaintain compare funds with upgradeCost and maintainCost for a caller that wants
        // a local check first.
        ReqCarTeamOperation req = new ReqCarTeamOperation();
        req.event_type = zenvodor.app.team.CarTeamEventType.GROUP_EVENT_TYPE_UP_LEVEL_TYPE;
        req.fleet_lv = lv;
        req.ToBin();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CAR_TEAM_OPERATION, req);
    }
    //军团维护
    public void ReqMaintainFleet()
    {
        ReqCarTeamOperation req = new ReqCarTeamOperation();
        req.event_type = zenvodor.app.team.CarTeamEventType.GROUP_EVENT_TYPE_MAINTAINING_TYPE;
        req.ToBin();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CAR_TEAM_OPERATION, req);
    }
    //军团捐赠
    public void ReqMoneyDonateFleet(uint money)
    {
        ReqCarTeamOperation req = new ReqCarTeamOperation();
        // The amount goes out as given, with no check here for zero or for what the player holds.
        req.event_type = zenvodor.app.team.CarTeamEventType.GROUP_EVENT_TYPE_AIMS_FUNDS;
        req.alms_funds = money;
        req.ToBin();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CAR_TEAM_OPERATION, req);
    }
    //军团设置
    public void ReqChangeFleetSet(int morale_index, zenvodor.app.team.GroupJoinType join_type)
    {
        ReqCarTeamOperation req = new ReqCarTeamOperation();
        req.event_type = zenvodor.app.team.CarTeamEventType.GROUP_EVENT_TYPE_SET_JOIN_TYPE;
        // Uses the same 1-based morale offset as team creation.
        req.morale_index = (byte)(morale_index + 1);
        req.join_type = join_type;
        req.ToBin();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CAR_TEAM_OPERATION, req);
    }
    //获得车队列表
    public void ReqCarTeamList(uint team_id)
    {
        ReqCarTeamOperation req = new ReqCarTeamOperation();
        req.event_type = zenvodor.app.team.CarTeamEventType.CAR_TEAM_EVENT_TYPE_GLOBAL_CAR_TEAM_LIST;
        // The paging start for the fleet list goes in car_team_idx, the same field ReqJoinCarTeam
        // and ReqFleetInfo use for a single fleet.
        req.car_team_idx = team_id;
        // Asks for up to 50 fleets per page, starting from team_id.
        req.num = 50;
        req.ToBin();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CAR_TEAM_OPERATION, req);
    }
    //获得车队等级列表
    public void ReqFleetLvList(uint begin, uint count)
    {
        // begin and count are passed through unchanged, unlike the fixed page sizes that
        // ReqCarTeamList and ReqFleetApplyList use.
        ReqCarTeamLevelRank req = new ReqCarTeamLevelRank();
        req.begin_ranking = begin;
        req.count = count;
        req.ToBin();
        // Different request type, but sent under the same car-team operation message id.
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CAR_TEAM_OPERATION, req);
    }

    //车队积分列表
    public void ReqFleetPointList()
    {
        ReqCarTeamOperation req = new ReqCarTeamOperation();
        req.event_type = zenvodor.app.team.CarTeamEventType.CAR_TEAM_EVENT_TYPE_DP_RANK;
        req.ToBin();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CAR_TEAM_OPERATION, req);
    }
    //设置公告
    public void ReqSetGroupPlacard(string placard)
    {
        // Only sends the new text; FleetMyData.fleet_placard keeps its old value until UpdateData
        // writes data.fleet_placard.
        ReqSetGroupPlacard req = new ReqSetGroupPlacard();
        req.placard = placard;
        req.ToBin();
        // Also sent under the car-team operation message id.
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CAR_TEAM_OPERATION, req);
    }
    //军团申请列表
    public void ReqFleetApplyList(ulong list_id)
    {
        ReqCarTeamOperation req = new ReqCarTeamOperation();
        req.event_type = zenvodor.app.team.CarTeamEventType.GROUP_EVENT_TYPE_APPLY_LIST_TYPE;
        // The application list is paged by a 64-bit list_idx rather than by a fleet id.
        req.list_idx = list_id;
        // Asks for up to 40 applications per page, starting from list_id.
        req.num = 40;
        req.ToBin();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CAR_TEAM_OPERATION, req);
    }

    //发放终极奖励
    public void ReqDrawAward()
    {
        ReqCarTeamOperation req = new ReqCarTeamOperation();
        req.event_type = zenvodor.app.team.CarTeamEventType.CAR_TEAM_EVENT_TYPE_RANK_AWARD_TEAM;
        req.ToBin();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CAR_TEAM_OPERATION, req);
    }

    //其它车队信息
    public void ReqFleetInfo(uint fleet_id)
    {
        // fleet_id names any fleet; for the player's own fleet, ReqMyCarTeamData is the request
        // that sends no id.
        ReqCarTeamOperation req = new ReqCarTeamOperation();
        req.event_type = zenvodor.app.team.CarTeamEventType.GROUP_EVENT_TYPE_GROUP_DATA;
        req.car_team_idx = fleet_id;
        req.ToBin();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CAR_TEAM_OPERATION, req);
    }
    //初始化捐赠数据
    public void ReqEnlistFleet()
    {
        ReqCarTeamOperation req = new ReqCarTeamOperation();
        req.event_type = zenvodor.app.team.CarTeamEventType.GROUP_EVENT_TYPE_ADD_GROUP_LIST_TYPE;
        req.ToBin();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CAR_TEAM_OPERATION, req);
    }
    //删除车队申请
    public void ReqDelApplyMember(uint char_idx)
    {
        // The application to delete is named by char_idx alone, with no fleet id or position.
        ReqCarTeamOperation req = new ReqCarTeamOperation();
        req.event_type = zenvodor.app.team.CarTeamEventType.GROUP_EVENT_TYPE_DELETE_MEMBER_APPLY;
        req.char_idx = char_idx;
        req.ToBin();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CAR_TEAM_OPERATION, req);
    }
    //技能升级
    public void ReqUpgradeSkill(zenvodor.app.team.GroupSkillType type, byte lv)
    {
        // lv is sent exactly as the caller gives it. FleetMyData.GetSkillLv returns the current
        // level for the six skill types but 0 for the shop type, whose level is kept in shop_lv
        // and raised through ReqUpgradeShop.
        ReqCarTeamOperation req = new ReqCarTeamOperation();
        req.event_type = zenvodor.app.team.CarTeamEventType.GROUP_EVENT_TYPE_SKIL_LEVEL_UP;
        req.skill_type = type;
        req.skill_lv = lv;
        req.ToBin();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CAR_TEAM_OPERATION, req);
    }
    //更换队长
    public void ReqChangeLeader(uint id, byte pos)
    {
        // Sends the new leader's id and position. The local leader swap is
        // FleetMyData.UpdateLeader, which this method does not call.
        ReqCarTeamOperation req = new ReqCarTeamOperation();
        req.event_type = zenvodor.app.team.CarTeamEventType.GROUP_EVENT_TYPE_SET_MASTER;
        req.char_idx = id;
        req.pos = pos;
        req.ToBin();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CAR_TEAM_OPERATION, req);
    }
    //升级商店
    public void ReqUpgradeShop(uint shop_lv)
    {
        ReqCarTeamOperation req = new ReqCarTeamOperation();
        // Uses its own SHOP_LEVEL_UP event rather than the skill event in ReqUpgradeSkill,
        // although FleetMyData.UpdateSkill also accepts a shop type in a skill upgrade reply.
        req.event_type = zenvodor.app.team.CarTeamEventType.GROUP_EVENT_TYPE_SHOP_LEVEL_UP;
        // Values above 255 are truncated by the byte cast.
        req.shop_lv = (byte)shop_lv;
        req.ToBin();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CAR_TEAM_OPERATION, req);
    }

    public void ReqChangeInteger(int step = -1, uint point = 0)
    {
    }
}
