/*
 * Decodes most server-to-client packets: character and scene entry, items and chests, race cars
 * and paint, car girls, fleets (car teams), rankings, friends, tasks, activities, shops, notices,
 * mail and rank awards. Each packet class derives from PackBaseSTC and records its message id in
 * the constructor. Its FromBin lets the base read the common header, then reads its own fields in
 * order from the shared Net.ByteArray. Many lists are split in two: a Base class reads the fixed
 * leading fields, and a derived class then reads a count and that many elements into an array
 * sized by GrowToFit. Several replies branch on a type byte to choose which sub-structure follows,
 * and item operation elements are padded to a fixed width.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace zenvodor.protocol
{
    public partial class ss2c
    {      
        /// <summary>
        /// Returns the given array when it already has at least count slots, otherwise a new array
        /// of exactly count. For example, a 25-slot array with count 30 becomes a 30-slot array,
        /// while count 10 keeps all 25 slots. Contents are neither copied nor cleared, so callers
        /// fill indices 0 to count-1 and must rely on their own count, not on Length.
        /// </summary>
        private static T[] GrowToFit<T>(T[] array, int count)
        {
            // A null array is also replaced, which covers fields that start without an array.
            if (array == null || array.Length < count)
            {
                return new T[count];
            }
            return array;
        }

        public class CharacterInfo : PackBaseSTC
        {
            public zenvodor.app.unit.CharacterInfoForClient char_info = new zenvodor.app.unit.CharacterInfoForClient();
            public uint last_login_ip;

            public CharacterInfo()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_CHARACTER_INFO;
            }
            /// <summary>
            /// last_login_ip is read before char_info even though it is declared after it; the wire
            /// order decides.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.last_login_ip);
                this.char_info.FromBin(bin);
            }
        }
        public class EnterScene : PackBaseSTC
        {
            public zenvodor.app.scene.Location location = new zenvodor.app.scene.Location();
            public zenvodor.app.scene.CreateInstanceRule instance_create_rules = new zenvodor.app.scene.CreateInstanceRule();

            public EnterScene()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE;
            }
            /// <summary>
            /// The location is decoded first and the instance creation rules immediately after,
            /// each object consuming its own bytes.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                this.location.FromBin( bin );
                this.instance_create_rules.FromBin( bin );
            }
        }

        public class NotifyCharModification : PackBaseSTC
        {
            public enum ELimit
            {
                BUF_LEN = 4096,
            }
            public ushort length;
            public ushort mod_count;
            /// <summary>
            /// Starts as a 4096-byte buffer; FromBin replaces it with an array sized from the
            /// packet's own length field.
            /// </summary>
            public byte[] buffer = new byte[(int)ELimit.BUF_LEN];

            public NotifyCharModification()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_NOTIFY_CHAR_MODIFICATION;
            }
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.length);
                bin.Get_(out this.mod_count);
                // length counts the whole packet, so the 10-byte header and the two ushort fields
                // are taken off. For example, length 30 leaves 30 - 10 - 2 - 2 = 16 bytes of
                // modification data. mod_count is stored but plays no part in the size.
                this.buffer = bin.GetByteArray_( (ushort)( this.length - 10/*header*/ - sizeof(ushort)/*length*/ - sizeof(ushort)/*mod_count*/ ) );
            }
        }

        public class GlobalNameElem
        {
            public uint char_idx;
            public byte pic_id;
            public string char_name;
            public uint group_idx;
            public uint pvp_score;
            public uint morale;
            public string group_name;

            /// <summary>
            /// Wire order differs from declaration order: char_idx, pic_id, group_idx, morale,
            /// pvp_score, a 25-byte name, then a 19-byte group name.
            /// </summary>
            public void FromBin(Net.ByteArray bin)
            {
                bin.Get_(out this.char_idx);
                bin.Get_(out this.pic_id);
                bin.Get_(out this.group_idx);
                bin.Get_(out this.morale);
                bin.Get_(out this.pvp_score);
                this.char_name = bin.GetStringData(25);
                // Removes every whitespace character, inner ones included, so a name sent as "A B"
                // becomes "AB". group_name is not stripped.
                this.char_name = Regex.Replace(this.char_name, "\\s", string.Empty);
                this.group_name = bin.GetStringData(19);
            }
        }

        public class RepGlobalNameInitListBase : PackBaseSTC
        {
            public byte is_finish;
            public ushort amount;
            /// <summary>
            /// Starts with 25 slots; FromBin grows the array only when amount exceeds that.
            /// </summary>
            public GlobalNameElem[] elems = new GlobalNameElem[25];

            public RepGlobalNameInitListBase()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_GLOBAL_NAME_INIT_LIST;
            }
            /// <summary>
            /// Returns null for any index at or past amount, even when elems is longer. With 3
            /// entries, Get(3) is null although a 25-slot array has an index 3.
            /// </summary>
            public GlobalNameElem Get(ushort index)
            {
                if (index >= amount)
                {
                    return null;
                }
                return this.elems[index];
            }
            /// <summary>
            /// Reads is_finish and amount, then creates and decodes amount elements in slots 0 to
            /// amount-1.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.is_finish);
                bin.Get_(out this.amount);
                this.elems = GrowToFit(this.elems, this.amount);
                for (uint i = 0; i < amount; ++i)
                {
                    this.elems[i] = new GlobalNameElem();
                    this.elems[i].FromBin(bin);
                }
            }
        }

        public class ReqAwardResult : PackBaseSTC
        {
            public uint type;
            public byte num;
            /// <summary>
            /// Five slots by default; num is a byte, so at most 255 effects can follow.
            /// </summary>
            public RepCheskEffectElem[] elem = new RepCheskEffectElem[5];

            public ReqAwardResult()
            {
                SetHeader(GameEvent.WebEvent.kMSGIDX_REP_AWARD_RESULT);
            }
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.type);
                bin.Get_(out this.num);
                this.elem = GrowToFit(this.elem, this.num);
                for (int i = 0; i < num; i++)
                {
                    this.elem[i] = new RepCheskEffectElem();
                    // Passes true, so every effect in this packet carries an effect_expend ushort
                    // whatever its type.
                    this.elem[i].FromBin(bin, true);
                }
            }
        }

        public class RepCdTimeListElem
        {
            public ushort type_idx;
            public uint cd_sort;
            public uint cd_remain_time;

            /// <summary>
            /// A ushort type index followed by two uints.
            /// </summary>
            public void FromBin(Net.ByteArray bin)
            {
                bin.Get_(out this.type_idx);
                bin.Get_(out this.cd_sort);
                bin.Get_(out this.cd_remain_time);
            }
        }

        /// <summary>
        /// Reads only the common header; the derived class adds the count and elements, and the
        /// message id set here applies to every subclass.
        /// </summary>
        public class RepCdTimeListBase : PackBaseSTC
        {
            public RepCdTimeListBase()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_CD_TIME_LIST;
            }
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
            }
        }

        public class VarLenStruct_RepCdTimeList : RepCdTimeListBase
        {
            public ushort amount;
            /// <summary>
            /// 32 slots by default, grown by GrowToFit for larger counts.
            /// </summary>
            public RepCdTimeListElem[] elems = new RepCdTimeListElem[32];

            public RepCdTimeListElem Get(ushort index)
            {
                if (index >= amount)
                {
                    return null;
                }
                return this.elems[index];
            }
            /// <summary>
            /// Base header first, then amount and amount cooldown entries.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.amount);
                this.elems = GrowToFit(this.elems, this.amount);
                for (uint i = 0; i < amount; ++i)
                {
                    this.elems[i] = new RepCdTimeListElem();
                    this.elems[i].FromBin(bin);
                }
            }
        }

        /// <summary>
        /// Adds nothing; its implicit base constructor chain still sets the cooldown list message
        /// id.
        /// </summary>
        public class RepCdTimeList : VarLenStruct_RepCdTimeList
        {
            public RepCdTimeList()
            {
            }
        }

        public class SRaceCarModulePart
        {
            public uint type_idx;
            public uint exp;

            public void FromBin(Net.ByteArray bin)
            {
                bin.Get_(out this.type_idx);
                bin.Get_(out this.exp);
            }
        }

        public class SRaceCarColorGroup
        {
            public byte color_1;
            public byte color_2;
            public uint ageing_time;

            /// <summary>
            /// Full form: two colour bytes followed by a uint ageing_time.
            /// </summary>
            public void FromBin(Net.ByteArray bin)
            {
                bin.Get_(out this.color_1);
                bin.Get_(out this.color_2);
                bin.Get_(out this.ageing_time);
            }
            /// <summary>
            /// Short form with only the two colour bytes; ageing_time keeps its previous value. The
            /// caller picks the form that matches the packet layout.
            /// </summary>
            public void FromBin2(Net.ByteArray bin)
            {
                bin.Get_(out this.color_1);
                bin.Get_(out this.color_2);
            }
        }

        /// <summary>
        /// Five colour groups read in the fixed order body_rim, both_sides, top, front_cover,
        /// back_cover.
        /// </summary>
        public class SRaceCarColorInfo
        {
            public SRaceCarColorGroup body_rim = new SRaceCarColorGroup();
            public SRaceCarColorGroup both_sides = new SRaceCarColorGroup();
            public SRaceCarColorGroup top = new SRaceCarColorGroup();
            public SRaceCarColorGroup front_cover = new SRaceCarColorGroup();
            public SRaceCarColorGroup back_cover = new SRaceCarColorGroup();

            public void FromBin(Net.ByteArray bin)
            {
                this.body_rim.FromBin(bin);
                this.both_sides.FromBin(bin);
                this.top.FromBin(bin);
                this.front_cover.FromBin(bin);
                this.back_cover.FromBin(bin);
            }
            /// <summary>
            /// Same five groups in the same order, using the short two-byte form for each.
            /// </summary>
            public void FromBin2(Net.ByteArray bin)
            {
                this.body_rim.FromBin2(bin);
                this.both_sides.FromBin2(bin);
                this.top.FromBin2(bin);
                this.front_cover.FromBin2(bin);
                this.back_cover.FromBin2(bin);
            }
        }

        /// <summary>
        /// Wire values are 1 for forever and 2 for timed; a paint_time_type byte is cast to this
        /// enum.
        /// </summary>
        public enum ECarPaintTimeType
        {
            eCarPaintType_Forever = 1,
            eCarPaintTimeType_Time = 2,
        }

        public class CarPaintInfoObj
        {
            public uint paint_idx;
            public ECarPaintTimeType paint_time_type;
            public uint create_time;
            public uint dur_time;

            /// <summary>
            /// paint_idx, a time-type byte, then the creation time and duration as uints.
            /// </summary>
            public void FromBin(Net.ByteArray bin)
            {
                bin.Get_(out this.paint_idx);
                byte tempB;
                bin.Get_(out tempB);
                this.paint_time_type = (ECarPaintTimeType)tempB;
                bin.Get_(out this.create_time);
                bin.Get_(out this.dur_time);
            }
        }

        public class NotifyRaceCarSuitPaintList : PackBaseSTC
        {
            public ulong car_idx;
            public uint curr_idx;
            public ushort amount;
            public CarPaintInfoObj[] elems = new CarPaintInfoObj[50];

            public NotifyRaceCarSuitPaintList()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_RACE_CAR_SUIT_PAINT_LIST;
            }
            /// <summary>
            /// A ulong car id, the current paint index and a ushort count, followed by count paint
            /// entries; the default 50 slots grow if needed.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.car_idx);
                bin.Get_(out this.curr_idx);
                bin.Get_(out this.amount);
                this.elems = GrowToFit(this.elems, this.amount);
                for (uint i = 0; i < amount; ++i)
                {
                    this.elems[i] = new CarPaintInfoObj();
                    this.elems[i].FromBin(bin);
                }
            }
        }

        public class SRaceCarObjInfoClient
        {
            public ulong car_idx;
            public uint template_idx;
            public uint color;
            public SRaceCarModulePart[] modules = new SRaceCarModulePart[5];
            public SRaceCarModulePart[] parts = new SRaceCarModulePart[5];
            public SRaceCarColorInfo colorInfo = new SRaceCarColorInfo();

            /// <summary>
            /// Exactly five modules and then five parts, with no count on the wire, followed by the
            /// colour info in its full form.
            /// </summary>
            public void FromBin(Net.ByteArray bin)
            {
                bin.Get_(out this.car_idx);
                bin.Get_(out this.template_idx);
                // Each slot gets a new object, so no module entry is shared with another car.
                for (int i = 0; i < 5; i++)
                {
                    this.modules[i] = new SRaceCarModulePart();
                    this.modules[i].FromBin(bin);
                }
                for (int j = 0; j < 5; j++)
                {
                    this.parts[j] = new SRaceCarModulePart();
                    this.parts[j].FromBin(bin);
                }
                this.colorInfo.FromBin(bin);
            }
        }

        public class NotifyRaceCarListBase : PackBaseSTC
        {
            public byte is_over;
            public ulong curr_race_car_idx;

            public NotifyRaceCarListBase()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_RACE_CAR_LIST;
            }
            /// <summary>
            /// Header fields shared by every car list: is_over and the ulong id of the current car.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.is_over);
                bin.Get_(out this.curr_race_car_idx);
            }
        }

        public class VarLenStruct_NotifyRaceCarList : NotifyRaceCarListBase
        {
            public ushort amount;
            public SRaceCarObjInfoClient[] elems = new SRaceCarObjInfoClient[16];

            /// <summary>
            /// Returns null for an index at or past amount, as the other list Get methods do.
            /// </summary>
            public SRaceCarObjInfoClient Get(ushort index)
            {
                if (index >= amount)
                {
                    return null;
                }
                return this.elems[index];
            }
            /// <summary>
            /// After the base fields, amount and that many car records; each record has a fixed
            /// size made of ten module and part records plus the colour info.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.amount);
                this.elems = GrowToFit(this.elems, this.amount);
                for (uint i = 0; i < amount; ++i)
                {
                    this.elems[i] = new SRaceCarObjInfoClient();
                    this.elems[i].FromBin(bin);
                }
            }
        }

        /// <summary>
        /// Adds nothing; the message id comes from NotifyRaceCarListBase.
        /// </summary>
        public class NotifyRaceCarList : VarLenStruct_NotifyRaceCarList
        {
            public NotifyRaceCarList()
            {
            }
        }

        public class PaintRaceCarElemClientInfo
        {
            public byte pos;
            public byte color_1;
            public byte color_2;
            public uint ageing_time;

            /// <summary>
            /// pos, two colour bytes, then a uint ageing_time, the same fields as the full colour
            /// group plus a position.
            /// </summary>
            public void FromBin(Net.ByteArray bin)
            {
                bin.Get_(out this.pos);
                bin.Get_(out this.color_1);
                bin.Get_(out this.color_2);
                bin.Get_(out this.ageing_time);
            }
        }

        public class NotifyRaceCarPaintingUpdate : PackBaseSTC
        {
            public byte isOver;
            public ulong carId;
            public ushort num;
            public List<PaintRaceCarElemClientInfo> infoList = new List<PaintRaceCarElemClientInfo>();

            public NotifyRaceCarPaintingUpdate()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_RACE_CAR_PAINTING_UPDATE;
            }
            /// <summary>
            /// Reads isOver, the ulong car id and num, then appends num painting entries.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.isOver);
                bin.Get_(out this.carId);
                bin.Get_(out this.num);
                for (int i = 0; i < num; i++)
                {
                    PaintRaceCarElemClientInfo info = new PaintRaceCarElemClientInfo();
                    info.FromBin(bin);
                    this.infoList.Add(info);
                }
            }
        }

        public class NotifyRaceCarDecalsFlag
        {
            public byte decals_idx;
            public byte opt_type;

            /// <summary>
            /// Two bytes per decal entry.
            /// </summary>
            public void FromBin(Net.ByteArray bin)
            {
                bin.Get_(out this.decals_idx);
                bin.Get_(out this.opt_type);
            }
        }

        public class RaceMultipleResult : PackBaseSTC
        {
            public byte competition_type;
            public byte result_type;

            public RaceMultipleResult()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_CALC_RESULT_MULTIPLE_RESULT;
            }
            /// <summary>
            /// Both values are kept as raw bytes rather than cast to enums.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.competition_type);
                bin.Get_(out this.result_type);
            }
        }

        public class NotifyRaceCarDecalsFlagUpdate : PackBaseSTC
        {
            public ushort num;
            public List<NotifyRaceCarDecalsFlag> infoList = new List<NotifyRaceCarDecalsFlag>();

            public NotifyRaceCarDecalsFlagUpdate()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_RACE_CAR_DECALS_FLAG_UPDATE;
            }
            /// <summary>
            /// A ushort count followed by that many two-byte decal entries, appended to infoList.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.num);
                for (int i = 0; i < num; i++)
                {
                    NotifyRaceCarDecalsFlag info = new NotifyRaceCarDecalsFlag();
                    info.FromBin(bin);
                    this.infoList.Add(info);
                }
            }
        }

        public class NotifyRaceCarOptResult : PackBaseSTC
        {
            public zenvodor.app.item.ERaceCarOptResult result;

            public NotifyRaceCarOptResult()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_RACE_CAR_OPT_RESULT;
            }
            /// <summary>
            /// The result arrives as a four-byte int, unlike most enum results here, which arrive
            /// as single bytes.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                int tempI;
                bin.Get_(out tempI);
                this.result = (zenvodor.app.item.ERaceCarOptResult)tempI;
            }
        }

        public class NotifyAICarInfoBase : PackBaseSTC
        {
            public byte is_finish;
            public uint car_tmp_id;
            public zenvodor.app.scene.CompetitionType competition_type;

            public NotifyAICarInfoBase()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_AI_CAR_LIST;
            }
            /// <summary>
            /// is_finish, the car template id, then a competition type byte.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.is_finish);
                bin.Get_(out this.car_tmp_id);
                byte tempB;
                bin.Get_(out tempB);
                this.competition_type = (zenvodor.app.scene.CompetitionType)tempB;
            }
        }

        /// <summary>
        /// Adds the AI car list to the base fields; it sets no header of its own and uses the one
        /// from NotifyAICarInfoBase.
        /// </summary>
        public class NotifyAICarInfoList : NotifyAICarInfoBase
        {
            public ushort amount;
            /// <summary>
            /// 20 slots by default, grown when amount is larger.
            /// </summary>
            public zenvodor.app.scene.SRaceCarAIInfoClient[] elems = new zenvodor.app.scene.SRaceCarAIInfoClient[20];

            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.amount);
                this.elems = GrowToFit(this.elems, this.amount);
                for (uint i = 0; i < amount; ++i)
                {
                    this.elems[i] = new zenvodor.app.scene.SRaceCarAIInfoClient();
                    this.elems[i].FromBin(bin);
                }
            }
        }

        public class RepTotalOfferRewardTimes : PackBaseSTC
        {
            public uint times;

            public RepTotalOfferRewardTimes()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_TOTAL_OFFER_REWARD_TIMES;
            }
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.times);
            }
        }

        public class RepClassicalModelReward : PackBaseSTC
        {
            public byte is_success;

            public RepClassicalModelReward()
            {
                SetHeader(GameEvent.WebEvent.kMSGIDX_REP_CLASSIACL_MODEL_REWARD);
            }
            /// <summary>
            /// A single success byte after the header.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.is_success);
            }
        }

        public class SRaceCarObjInfo
        {
            public uint template_idx;
            public byte quality;
            public uint color;
            public float hp_max;
            public float speed_up;
            public float speed_max;
            public float speed_down;
            public float speed_up_extra;
            public float gas_capacity;
            public float gas_speed_time;
            public float gas_sec_recover;
            public float hp_sec_recover;

            /// <summary>
            /// template_idx, a quality byte, a uint colour and nine floats, read in declaration
            /// order.
            /// </summary>
            public void FromBin(Net.ByteArray bin)
            {
                bin.Get_(out this.template_idx);
                bin.Get_(out this.quality);
                bin.Get_(out this.color);
                bin.Get_(out this.hp_max);
                bin.Get_(out this.speed_up);
                bin.Get_(out this.speed_max);
                bin.Get_(out this.speed_down);
                bin.Get_(out this.speed_up_extra);
                bin.Get_(out this.gas_capacity);
                bin.Get_(out this.gas_speed_time);
                bin.Get_(out this.gas_sec_recover);
                bin.Get_(out this.hp_sec_recover);
            }
        }

        public class PVPPlayerUnion
        {
            public byte is_robot;
            public zenvodor.app.scene.RobotPlayerInfo robotInfo = new zenvodor.app.scene.RobotPlayerInfo();
            public zenvodor.app.scene.PvpPlayerCarInfo playerInfo = new zenvodor.app.scene.PvpPlayerCarInfo();

            /// <summary>
            /// is_robot selects the body: 0 decodes playerInfo, 1 decodes robotInfo, and any other
            /// value reads nothing further. The other object keeps its default contents.
            /// </summary>
            public void FromBin(Net.ByteArray bin)
            {
                bin.Get_(out this.is_robot);
                if (this.is_robot == 0)
                {
                    this.playerInfo.FromBin(bin);
                }
                else if (this.is_robot == 1)
                {
                    this.robotInfo.FromBin(bin);
                }
            }
        }

        public class RepCarrerChaterReward : PackBaseSTC
        {
            public byte is_success;

            public RepCarrerChaterReward()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_CARRER_CHATER_REWARD;
            }
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.is_success);
            }
        }

        public class RepTurnTableResult : PackBaseSTC
        {
            public uint add_copper;
            public ushort multiple;

            public RepTurnTableResult()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_TURN_TABLE_RESULT;
            }
            /// <summary>
            /// The copper gained as a uint, then a ushort multiplier.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.add_copper);
                bin.Get_(out this.multiple);
            }
        }

        public class RepItemOperationResultBase : PackBaseSTC
        {
            public zenvodor.app.item.ItemAction action;

            public RepItemOperationResultBase()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_ITEM_OPERATION_RESULT;
            }
            /// <summary>
            /// The action byte shared by all item operation results; the derived class reads the
            /// operation elements after it.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                byte tempB;
                bin.Get_(out tempB);
                this.action = (zenvodor.app.item.ItemAction)tempB;
            }
        }

        public class ItemOperationAddItem
        {
            public zenvodor.app.item.ItemOperationType op_type;
            public zenvodor.app.unit.UnitID unitID = new zenvodor.app.unit.UnitID();
            public NotifyItemListElem item_info = new NotifyItemListElem();

            public ItemOperationAddItem()
            {
                // Fixes op_type when the object is created; FromBin does not read it.
                this.op_type = zenvodor.app.item.ItemOperationType.ITEM_OPERATION_TYPE_ADD_ITEM;
            }
            /// <summary>
            /// Reads the unit id, the group byte, then the item's own fields.
            /// </summary>
            public void FromBin(Net.ByteArray bin)
            {
                this.unitID.FromBin(bin);
                byte tempB;
                bin.Get_(out tempB);
                // The group byte comes before item_info's fields and is assigned by hand because
                // NotifyItemListElem.FromBin does not read a group.
                this.item_info.group = tempB;
                this.item_info.FromBin(bin);
            }
        }

        public class ItemOperationAmountUpdate
        {
            private zenvodor.app.item.ItemOperationType op_type;
            public zenvodor.app.item.ItemGroupID group;
            public ushort slot;
            public uint item_type_idx;
            public ushort stackable_count;
            public zenvodor.app.unit.UnitID obj_id = new zenvodor.app.unit.UnitID();

            public ItemOperationAmountUpdate()
            {
                this.op_type = zenvodor.app.item.ItemOperationType.ITEM_OPERATION_TYPE_AMOUNT_UPDATE;
            }
            /// <summary>
            /// The owner id, a group byte, slot, item type and stack count, in that order.
            /// </summary>
            public void FromBin(Net.ByteArray bin)
            {
                this.obj_id.FromBin(bin);
                byte tempB;
                bin.Get_(out tempB);
                this.group = (zenvodor.app.item.ItemGroupID)tempB;
                bin.Get_(out this.slot);
                bin.Get_(out this.item_type_idx);
                bin.Get_(out this.stackable_count);
            }
        }

        public class ItemOperationPositionUpdate
        {
            private zenvodor.app.item.ItemOperationType op_type;
            public zenvodor.app.item.ItemGroupID src_group;
            public ushort src_slot;
            public zenvodor.app.item.ItemGroupID dst_group;
            public ushort dst_slot;
            public zenvodor.app.unit.UnitID src_unit = new zenvodor.app.unit.UnitID();
            public zenvodor.app.unit.UnitID dst_unit = new zenvodor.app.unit.UnitID();

            public ItemOperationPositionUpdate()
            {
                this.op_type = zenvodor.app.item.ItemOperationType.ITEM_OPERATION_TYPE_POSITION_CHANGE;
            }
            /// <summary>
            /// Source unit, group and slot, then the same three for the destination.
            /// </summary>
            public void FromBin(Net.ByteArray bin)
            {
                this.src_unit.FromBin(bin);
                byte srcB;
                bin.Get_(out srcB);
                this.src_group = (zenvodor.app.item.ItemGroupID)srcB;
                bin.Get_(out this.src_slot);
                this.dst_unit.FromBin(bin);
                byte dstB;
                bin.Get_(out dstB);
                this.dst_group = (zenvodor.app.item.ItemGroupID)dstB;
                bin.Get_(out this.dst_slot);
            }
        }

        public class ItemOperationDataUpdate
        {
            private zenvodor.app.item.ItemOperationType op_type;
            public zenvodor.app.unit.UnitID unitID = new zenvodor.app.unit.UnitID();
            public NotifyItemListElem item_info = new NotifyItemListElem();

            public ItemOperationDataUpdate()
            {
                this.op_type = zenvodor.app.item.ItemOperationType.ITEM_OPERATION_TYPE_DATA_CHANGE;
            }
            /// <summary>
            /// Same layout as the add-item case: unit id, group byte, then the item fields.
            /// </summary>
            public void FromBin(Net.ByteArray bin)
            {
                this.unitID.FromBin(bin);
                byte tempB;
                bin.Get_(out tempB);
                this.item_info.group = tempB;
                this.item_info.FromBin(bin);
            }
        }

        /// <summary>
        /// A tagged element: the op byte chooses which of the four member objects is filled, and
        /// the others keep their defaults.
        /// </summary>
        public class RepItemOperationResultElem
        {
            public zenvodor.app.item.ItemOperationType op_type;
            /// <summary>
            /// Fixed wire width of one element in bytes, counting the op byte.
            /// </summary>
            public int maxByte = 27;
            public ItemOperationAddItem add_item = new ItemOperationAddItem();
            public ItemOperationAmountUpdate update_amount = new ItemOperationAmountUpdate();
            public ItemOperationPositionUpdate move_item = new ItemOperationPositionUpdate();
            public ItemOperationDataUpdate item_data = new ItemOperationDataUpdate();

            public void FromBin(Net.ByteArray bin)
            {
                // Taken before the op byte, so the padding sum below includes that byte.
                int start_pos = bin.mRP;
                byte tempB;
                bin.Get_(out tempB);
                this.op_type = (zenvodor.app.item.ItemOperationType)tempB;
                switch (this.op_type)
                {
                    case zenvodor.app.item.ItemOperationType.ITEM_OPERATION_TYPE_ADD_ITEM:
                        this.add_item.FromBin(bin);
                        break;
                    case zenvodor.app.item.ItemOperationType.ITEM_OPERATION_TYPE_AMOUNT_UPDATE:
                        this.update_amount.FromBin(bin);
                        break;
                    case zenvodor.app.item.ItemOperationType.ITEM_OPERATION_TYPE_POSITION_CHANGE:
                        this.move_item.FromBin(bin);
                        break;
                    case zenvodor.app.item.ItemOperationType.ITEM_OPERATION_TYPE_DATA_CHANGE:
                        this.item_data.FromBin(bin);
                        break;
                }
                int end_pos = bin.mRP;
                // Pads up to maxByte. For example, a branch that consumed 20 bytes together with
                // the op byte leaves 27 - 20 = 7 to skip. An unknown op type consumes only its op
                // byte, so 26 are skipped, and the next element still starts 27 bytes after this
                // one began.
                int gap_len = this.maxByte - (end_pos - start_pos);
                bin.Move((byte)gap_len);
            }
        }

        public class RepItemOperationResult : RepItemOperationResultBase
        {
            public ushort amount;
            public RepItemOperationResultElem[] elems = new RepItemOperationResultElem[32];

            public RepItemOperationResultElem Get(ushort index)
            {
                if (index >= amount)
                {
                    return null;
                }
                return this.elems[index];
            }
            /// <summary>
            /// Base action byte first, then amount and that many 27-byte elements.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.amount);
                this.elems = GrowToFit(this.elems, this.amount);
                for (uint i = 0; i < amount; ++i)
                {
                    this.elems[i] = new RepItemOperationResultElem();
                    this.elems[i].FromBin(bin);
                }
            }
        }

        public class NotifyItemListBase : PackBaseSTC
        {
            public zenvodor.app.item.ItemGroupID group;
            public byte warehouse_bag_slot_count;

            public NotifyItemListBase()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_NOTIFY_ITEM_LIST;
            }
            /// <summary>
            /// A group byte cast to ItemGroupID and the warehouse bag slot count.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                byte tempB;
                bin.Get_(out tempB);
                this.group = (zenvodor.app.item.ItemGroupID)tempB;
                bin.Get_(out this.warehouse_bag_slot_count);
            }
        }

        public class NotifyItemList : NotifyItemListBase
        {
            public ushort amount;
            /// <summary>
            /// 100 slots by default, grown when amount is larger.
            /// </summary>
            public NotifyItemListElem[] elems = new NotifyItemListElem[100];

            public NotifyItemListElem Get(ushort index)
            {
                if (index >= amount)
                {
                    return null;
                }
                return this.elems[index];
            }
            /// <summary>
            /// Base fields, then amount and that many item entries. Each entry keeps its default
            /// group of 1 because the entry decoder does not read a group.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.amount);
                this.elems = GrowToFit(this.elems, this.amount);
                for (uint i = 0; i < amount; ++i)
                {
                    this.elems[i] = new NotifyItemListElem();
                    this.elems[i].FromBin(bin);
                }
            }
        }

        public class NotifyItemListElem
        {
            public ushort slot_idx;
            public uint item_type_idx;
            public uint amount;
            public uint item_flag;
            public uint exp;
            /// <summary>
            /// Defaults to 1; the item operation decoders overwrite it before calling FromBin.
            /// </summary>
            public byte group = 1;

            public void FromBin(Net.ByteArray bin)
            {
                bin.Get_(out this.slot_idx);
                bin.Get_(out this.item_type_idx);
                ushort tempAmount;
                bin.Get_(out tempAmount);
                // The count arrives as a ushort and is widened to uint, so it never exceeds 65535.
                this.amount = tempAmount;
                bin.Get_(out this.item_flag);
                bin.Get_(out this.exp);
            }
            /// <summary>
            /// Serialises only slot_idx into a new ByteArray; no other field is written.
            /// </summary>
            public byte[] ToBin()
            {
                Net.ByteArray bin = new Net.ByteArray();
                bin.Put(this.slot_idx);
                return bin.GetData();
            }
        }

        public class RepChestEffectBase : PackBaseSTC
        {
            public RepChestEffectBase()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_CHEST_EFFECT_LIST;
            }
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
            }
        }

        public class RepCheskEffectElem
        {
            public zenvodor.app.item.UseEffectType effect_type;
            public uint effect_value;
            public ushort effect_expend;

            /// <summary>
            /// Always reads the type byte and value. effect_expend follows when isEx is true, or
            /// when the type is SPECIFY_ITEM or RUNE. Otherwise it is not read and keeps its
            /// previous value, zero on a new element.
            /// </summary>
            public void FromBin(Net.ByteArray bin, bool isEx = false)
            {
                byte tempB;
                bin.Get_(out tempB);
                this.effect_type = (zenvodor.app.item.UseEffectType)tempB;
                bin.Get_(out this.effect_value);
                if (isEx)
                {
                    bin.Get_(out this.effect_expend);
                }
                else if (this.effect_type == zenvodor.app.item.UseEffectType.USE_ITEM_EFFECT_SPECIFY_ITEM
                    || this.effect_type == zenvodor.app.item.UseEffectType.USE_ITEM_EFFECT_RUNE)
                {
                    bin.Get_(out this.effect_expend);
                }
            }
        }

        public class RepChestEffectList : RepChestEffectBase
        {
            public ushort amount;
            public RepCheskEffectElem[] elems = new RepCheskEffectElem[32];

            public RepCheskEffectElem Get(ushort index)
            {
                if (index >= amount)
                {
                    return null;
                }
                return this.elems[index];
            }
            /// <summary>
            /// Passes false, so only SPECIFY_ITEM and RUNE effects carry the extra ushort, and
            /// element widths vary with the type.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.amount);
                this.elems = GrowToFit(this.elems, this.amount);
                for (uint i = 0; i < amount; ++i)
                {
                    this.elems[i] = new RepCheskEffectElem();
                    this.elems[i].FromBin(bin, false);
                }
            }
        }

        public class NotifyCarGirlListBase : PackBaseSTC
        {
            public uint curr_girl_id;
            public zenvodor.app.girl.OptResultType status;

            public NotifyCarGirlListBase()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_CAR_GIRL_LIST;
                this.curr_girl_id = 0;
            }
            /// <summary>
            /// The current girl id and a status byte; curr_girl_id starts at 0 in the constructor
            /// until a packet is read.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.curr_girl_id);
                byte tempB;
                bin.Get_(out tempB);
                this.status = (zenvodor.app.girl.OptResultType)tempB;
            }
        }

        public class NotifyCarGirlList : NotifyCarGirlListBase
        {
            public ushort amount;
            /// <summary>
            /// Eight slots by default, grown when amount is larger.
            /// </summary>
            public SCarGirlInfoClient[] elems = new SCarGirlInfoClient[8];

            public SCarGirlInfoClient Get(ushort index)
            {
                if (index >= amount)
                {
                    return null;
                }
                return this.elems[index];
            }
            /// <summary>
            /// Base fields, then amount and that many girl records.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.amount);
                this.elems = GrowToFit(this.elems, this.amount);
                for (uint i = 0; i < amount; ++i)
                {
                    this.elems[i] = new SCarGirlInfoClient();
                    this.elems[i].FromBin(bin);
                }
            }
        }

        public class SCarGirlInfoClient
        {
            public uint mainID;
            public uint ID;
            public byte lockState;
            public byte level;
            public uint exp;
            public uint timeliness;
            public ushort remainTimes;
            public byte timeliness_type;
            public byte buy_times;

            /// <summary>
            /// Reads every field except ID, which is computed from the others.
            /// </summary>
            public void FromBin(Net.ByteArray bin)
            {
                bin.Get_(out this.mainID);
                bin.Get_(out this.lockState);
                bin.Get_(out this.level);
                bin.Get_(out this.exp);
                bin.Get_(out this.timeliness);
                bin.Get_(out this.remainTimes);
                bin.Get_(out this.timeliness_type);
                bin.Get_(out this.buy_times);
                // Joins mainID and the level padded to two digits as text and parses the result.
                // mainID 123 with level 5 gives "12305", or 12305. Level 12 gives 12312, and a
                // three-digit level such as 100 gives 123100.
                this.ID = uint.Parse(this.mainID.ToString() + (this.level.ToString().Length == 1 ? "0" + this.level : this.level.ToString()));
            }
        }

        public class NotifyCarGirlOptResult : PackBaseSTC
        {
            public zenvodor.app.girl.ECarGirlOptResult result;
            public uint new_girl_id;

            public NotifyCarGirlOptResult()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_CAR_GIRL_OPT_RESULT;
                this.result = zenvodor.app.girl.ECarGirlOptResult.ECarGirl_Opt_Fail;
            }
            /// <summary>
            /// The result byte precedes new_girl_id but is cast only after both reads. The
            /// constructor's default of ECarGirl_Opt_Fail is always replaced.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                byte tempB;
                bin.Get_(out tempB);
                bin.Get_(out this.new_girl_id);
                this.result = (zenvodor.app.girl.ECarGirlOptResult)tempB;
            }
        }

        public class CarGirlBuyResult : PackBaseSTC
        {
            public byte result;

            public CarGirlBuyResult()
            {
                SetHeader(GameEvent.WebEvent.kMSGIDX_CAR_GIRL_BUY_RESULT);
            }
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.result);
            }
        }

        public class RepTreasureResult : PackBaseSTC
        {
            public zenvodor.app.treasure.TreasureResultType result_type;
            public ushort lattice_index;

            public RepTreasureResult()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_TREASURE_RESULT;
            }
            /// <summary>
            /// A result type byte followed by a ushort lattice index.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                byte tempB;
                bin.Get_(out tempB);
                this.result_type = (zenvodor.app.treasure.TreasureResultType)tempB;
                bin.Get_(out this.lattice_index);
            }
        }

        public class Compose_item
        {
            public uint item_type_idx;
            public uint item_count;

            public void FromBin(Net.ByteArray bin)
            {
                bin.Get_(out this.item_type_idx);
                bin.Get_(out this.item_count);
            }
        }

        public class RepItemShowResult : PackBaseSTC
        {
            public zenvodor.app.item.ItemAction action_type;
            public zenvodor.app.item.InventoryError err_type;
            public Compose_item composeItem = new Compose_item();

            public RepItemShowResult()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_ITEM_CLIENT_RESULT;
            }
            /// <summary>
            /// Reads the action and error bytes. The composed item follows only when the error is 0
            /// and the action is ITEM_ACTION_COMPOSE; otherwise composeItem keeps its defaults.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                byte tempB;
                bin.Get_(out tempB);
                this.action_type = (zenvodor.app.item.ItemAction)tempB;
                bin.Get_(out tempB);
                this.err_type = (zenvodor.app.item.InventoryError)tempB;
                if ((byte)this.err_type == 0 && this.action_type == zenvodor.app.item.ItemAction.ITEM_ACTION_COMPOSE)
                {
                    this.composeItem.FromBin(bin);
                }
            }
        }

        public class RepShowAchievementListBase : PackBaseSTC
        {
            public RepShowAchievementListBase()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_SHOW_ACHIEVEMENT_LIST_INFO;
            }
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
            }
        }

        public class RepShowAchievementList : RepShowAchievementListBase
        {
            public ushort amount;
            /// <summary>
            /// 32 slots by default, grown when amount is larger.
            /// </summary>
            public BinAchievementData2C[] elems = new BinAchievementData2C[32];

            public BinAchievementData2C Get(ushort index)
            {
                if (index >= amount)
                {
                    return null;
                }
                return this.elems[index];
            }
            /// <summary>
            /// Base header, then amount and that many achievement records.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.amount);
                this.elems = GrowToFit(this.elems, this.amount);
                for (uint i = 0; i < amount; ++i)
                {
                    this.elems[i] = new BinAchievementData2C();
                    this.elems[i].FromBin(bin);
                }
            }
        }

        public class BinAchievementData2C
        {
            public byte type;
            public uint progress_count;
            public byte achievement_stage;
            public byte drawAwardFlag;

            /// <summary>
            /// A type byte, a uint progress count, a stage byte and an award flag byte.
            /// </summary>
            public void FromBin(Net.ByteArray bin)
            {
                bin.Get_(out this.type);
                bin.Get_(out this.progress_count);
                bin.Get_(out this.achievement_stage);
                bin.Get_(out this.drawAwardFlag);
            }
        }

        public class RepAchievementChange : PackBaseSTC
        {
            public byte type;
            public byte updata_event;
            public uint progress_count;
            public uint praise_stage;
            public uint achievement_stage;

            public RepAchievementChange()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_ACHIEVEMENT_CHANGE;
            }
            /// <summary>
            /// After the type and event bytes, the event picks the payload: 1 reads
            /// achievement_stage then progress_count, 2 reads progress_count only, 3 reads
            /// praise_stage, and any other value reads nothing.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.type);
                bin.Get_(out this.updata_event);
                switch (this.updata_event)
                {
                    case 2:
                        bin.Get_(out this.progress_count);
                        break;
                    case 3:
                        bin.Get_(out this.praise_stage);
                        break;
                    case 1:
                        bin.Get_(out this.achievement_stage);
                        bin.Get_(out this.progress_count);
                        break;
                }
            }
        }

        public class RepDriveResult : PackBaseSTC
        {
            public zenvodor.app.unit.DriveLevelOptType opt_type;
            public zenvodor.app.unit.DriveType drive_type;
            public zenvodor.app.unit.DriveResultType result;
            public ushort level;

            public RepDriveResult()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_DRIVE_RESULT;
            }
            /// <summary>
            /// Three enum bytes for the option, drive type and result, then a ushort level.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                byte tempB;
                bin.Get_(out tempB);
                this.opt_type = (zenvodor.app.unit.DriveLevelOptType)tempB;
                bin.Get_(out tempB);
                this.drive_type = (zenvodor.app.unit.DriveType)tempB;
                bin.Get_(out tempB);
                this.result = (zenvodor.app.unit.DriveResultType)tempB;
                bin.Get_(out this.level);
            }
        }

        public class RepCarTeampOperationError : PackBaseSTC
        {
            public zenvodor.app.team.CarTeamEventType event_type;
            public zenvodor.app.team.CarTeamResultType result;
            public uint team_idx;
            public ulong list_id;

            public RepCarTeampOperationError()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_GROUP_OPERATION_ERROR;
            }
            /// <summary>
            /// After the event and result bytes, JOIN carries a uint team_idx and APPLY_LIST_TYPE a
            /// ulong list_id; other events end after the result byte.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                byte tempB;
                bin.Get_(out tempB);
                this.event_type = (zenvodor.app.team.CarTeamEventType)tempB;
                bin.Get_(out tempB);
                this.result = (zenvodor.app.team.CarTeamResultType)tempB;
                switch (this.event_type)
                {
                    case zenvodor.app.team.CarTeamEventType.CAR_TEAM_EVENT_TYPE_JOIN:
                        bin.Get_(out this.team_idx);
                        break;
                    case zenvodor.app.team.CarTeamEventType.GROUP_EVENT_TYPE_APPLY_LIST_TYPE:
                        bin.Get_(out this.list_id);
                        break;
                }
            }
        }

        public class RepCarTeamOperationResult : PackBaseSTC
        {
            public zenvodor.app.team.CarTeamEventType event_type;
            public uint char_idx;
            public byte pos;
            public byte shop_lv;
            public CreateCarTeam createTeam = new CreateCarTeam();
            public CarTeamRankData rankData = new CarTeamRankData();
            public NoticeMemberJoin memberJoin = new NoticeMemberJoin();
            public NoticeMemberQuit memberQuit = new NoticeMemberQuit();
            public MemberIntegerChange member_integer_change = new MemberIntegerChange();
            public TeamData teamData = new TeamData();
            public RankAwarnd rankAwarnd = new RankAwarnd();
            public RankUpdate rankUpdate = new RankUpdate();
            public MemberPower memberPower = new MemberPower();
            public MemberDonate memberDonate = new MemberDonate();
            public JoinStyle joinStyle = new JoinStyle();
            public TeamBaseData teamBaseData = new TeamBaseData();
            public LookFleetInfo lookFleetInfo = new LookFleetInfo();
            public FleetSkillData skill_data = new FleetSkillData();
            public FleetSkillUpgrade skill_up = new FleetSkillUpgrade();

            public RepCarTeamOperationResult()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_GROUP_OPERATION_RESULT;
            }
            /// <summary>
            /// The event byte picks which sub-structure or scalar follows. Each case reads only its
            /// own bytes, and every other member keeps its earlier value, zero or default on a new
            /// packet. An event with no case reads nothing more.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                byte tempB;
                bin.Get_(out tempB);
                this.event_type = (zenvodor.app.team.CarTeamEventType)tempB;
                switch (this.event_type)
                {
                    case zenvodor.app.team.CarTeamEventType.CAR_TEAM_EVENT_TYPE_CREATE:
                        this.createTeam.FromBin(bin);
                        break;
                    case zenvodor.app.team.CarTeamEventType.CAR_TEAM_EVENT_TYPE_NOTICE_MEMBER_JOIN:
                        this.memberJoin.FromBin(bin);
                        break;
                    case zenvodor.app.team.CarTeamEventType.CAR_TEAM_EVENT_TYPE_NOTICE_MEMBER_QUIT:
                        this.memberQuit.FromBin(bin);
                        break;
                    case zenvodor.app.team.CarTeamEventType.CAR_TEAM_EVENT_TYPE_INTEGER_CHANGE:
                        this.member_integer_change.FromBin(bin);
                        break;
                    case zenvodor.app.team.CarTeamEventType.CAR_TEAM_EVENT_TYPE_DATA:
                        this.teamData.FromBin(bin);
                        break;
                    case zenvodor.app.team.CarTeamEventType.CAR_TEAM_EVENT_TYPE_RANK_AWARD_TEAM:
                        this.rankAwarnd.FromBin(bin);
                        break;
                    case zenvodor.app.team.CarTeamEventType.CAR_TEAM_EVENT_TYPE_DP_RANK:
                        this.rankData.FromBin(bin);
                        break;
                    case zenvodor.app.team.CarTeamEventType.GROUP_EVENT_TYPE_PURVIEW_TYPE:
                        this.memberPower.FromBin(bin);
                        break;
                    case zenvodor.app.team.CarTeamEventType.GROUP_EVENT_TYPE_AIMS_FUNDS:
                        this.memberDonate.FromBin(bin);
                        break;
                    case zenvodor.app.team.CarTeamEventType.GROUP_EVENT_TYPE_SET_JOIN_TYPE:
                        this.joinStyle.FromBin(bin);
                        break;
                    // Deleting a member uses the same layout as a member quitting and fills the
                    // same memberQuit object.
                    case zenvodor.app.team.CarTeamEventType.CAR_TEAM_EVENT_TYPE_DELETE_MEMBER:
                        this.memberQuit.FromBin(bin);
                        break;
                    // The following cases write into teamBaseData directly, since that class has
                    // no decoder of its own.
                    case zenvodor.app.team.CarTeamEventType.GROUP_EVENT_TYPE_ADD_APPLY_LIST_TYPE:
                        // A uint fleet id, then a 19-byte team name.
                        bin.Get_(out this.teamBaseData.fleet_idx);
                        this.teamBaseData.team_name = bin.GetStringData(19);
                        break;
                    case zenvodor.app.team.CarTeamEventType.GROUP_EVENT_TYPE_UP_LEVEL_TYPE:
                        // Funds as a uint, then the new level byte.
                        bin.Get_(out this.teamBaseData.funds);
                        bin.Get_(out this.teamBaseData.lv);
                        break;
                    case zenvodor.app.team.CarTeamEventType.GROUP_EVENT_TYPE_MAINTAINING_TYPE:
                        bin.Get_(out this.teamBaseData.maintain_time);
                        bin.Get_(out this.teamBaseData.funds);
                        break;
                    case zenvodor.app.team.CarTeamEventType.GROUP_EVENT_TYPE_GROUP_DATA:
                        // The declared type is LookFleetInfo, so its own hiding FromBin runs, not
                        // TeamData's.
                        this.lookFleetInfo.FromBin(bin);
                        break;
                    case zenvodor.app.team.CarTeamEventType.GROUP_EVENT_TYPE_ADD_GROUP_LIST_TYPE:
                        bin.Get_(out this.teamBaseData.enlist_time);
                        break;
                    case zenvodor.app.team.CarTeamEventType.GROUP_EVENT_TYPE_SKIL_LEVEL_UP:
                        this.skill_up.FromBin(bin);
                        break;
                    case zenvodor.app.team.CarTeamEventType.GROUP_EVENT_TYPE_SKIL_LEVEL:
                        this.skill_data.FromBin(bin);
                        break;
                    case zenvodor.app.team.CarTeamEventType.GROUP_EVENT_TYPE_DELETE_MEMBER_APPLY:
                        bin.Get_(out this.char_idx);
                        break;
                    // The position byte comes before the character index.
                    case zenvodor.app.team.CarTeamEventType.GROUP_EVENT_TYPE_SET_MASTER:
                        bin.Get_(out this.pos);
                        bin.Get_(out this.char_idx);
                        break;
                    case zenvodor.app.team.CarTeamEventType.GROUP_EVENT_TYPE_SHOP_LEVEL_UP:
                        bin.Get_(out this.shop_lv);
                        break;
                }
            }
        }

        public class CreateCarTeam
        {
            public uint team_idx;
            public string team_name;
            public uint master_char_idx;
            public zenvodor.app.team.CarTeamsType team_type;
            private byte ser_morale_index;
            public int morale_index;
            public uint integer;
            public uint show_integer;
            public uint rank;
            public uint rank_time_refresh;
            public uint maintaining_time;

            /// <summary>
            /// The team id, a 19-byte name, the master id, a morale byte and the maintaining time.
            /// </summary>
            public void FromBin(Net.ByteArray bin)
            {
                bin.Get_(out this.team_idx);
                this.team_name = bin.GetStringData(19);
                bin.Get_(out this.master_char_idx);
                bin.Get_(out this.ser_morale_index);
                bin.Get_(out this.maintaining_time);
                // Turns the one-based byte into a zero-based index with a floor of 0: byte 3 gives
                // 2, and both 1 and 0 give 0. The subtraction is done in int, so a 0 byte does not
                // wrap.
                this.morale_index = UnityEngine.Mathf.Max(0, this.ser_morale_index - 1);
            }
        }

        public class CarTeamRankData
        {
            public uint show_integer;
            public uint rank;
            public uint rank_time_refresh;

            /// <summary>
            /// Three uints: the shown integral, the rank and the rank refresh time.
            /// </summary>
            public void FromBin(Net.ByteArray bin)
            {
                bin.Get_(out this.show_integer);
                bin.Get_(out this.rank);
                bin.Get_(out this.rank_time_refresh);
            }
        }

        public class NoticeMemberJoin
        {
            public byte member_count;
            public uint join_char_idx;
            public string name;
            public byte avatar_idx;
            public byte join_position;
            public uint pvp_score;
            public uint op_time;
            public byte honor_type;
            public uint honor_count;

            /// <summary>
            /// The name is a 25-byte field with all whitespace removed; the counts, ids and honor
            /// fields are read around it in fixed order.
            /// </summary>
            public void FromBin(Net.ByteArray bin)
            {
                bin.Get_(out this.member_count);
                bin.Get_(out this.join_char_idx);
                this.name = bin.GetStringData(25);
                this.name = Regex.Replace(this.name, "\\s", string.Empty);
                bin.Get_(out this.avatar_idx);
                bin.Get_(out this.join_position);
                bin.Get_(out this.pvp_score);
                bin.Get_(out this.op_time);
                bin.Get_(out this.honor_type);
                bin.Get_(out this.honor_count);
            }
        }

        public class NoticeMemberQuit
        {
            public uint master_char_idx;
            public uint integer;
            public byte member_count;
            public byte quit_position;

            /// <summary>
            /// Master id, integral, member count and the quitting member's position.
            /// </summary>
            public void FromBin(Net.ByteArray bin)
            {
                bin.Get_(out this.master_char_idx);
                bin.Get_(out this.integer);
                bin.Get_(out this.member_count);
                bin.Get_(out this.quit_position);
            }
        }

        public class MemberIntegerChange
        {
            public uint team_integer;
            public byte member_position;
            public byte integer_index;
            public uint member_integer;
            public uint instance_num;
            public byte isClear;

            /// <summary>
            /// Two uints and two bytes, then the instance count and a clear flag byte.
            /// </summary>
            public void FromBin(Net.ByteArray bin)
            {
                bin.Get_(out this.team_integer);
                bin.Get_(out this.member_position);
                bin.Get_(out this.integer_index);
                bin.Get_(out this.member_integer);
                bin.Get_(out this.instance_num);
                bin.Get_(out this.isClear);
            }
        }

        public class TeamData
        {
            public uint team_idx;
            public string team_name;
            public zenvodor.app.team.GroupJoinType join_type;
            /// <summary>
            /// Protected so that LookFleetInfo can use the same fields.
            /// </summary>
            protected byte ser_morale_index;
            public int morale_index;
            public uint master_char_idx;
            public string master_name;
            public uint fleet_funds;
            public byte fleet_level;
            public uint maintaining_time;
            public uint enlist_time;
            public string fleet_placard;
            public uint show_integer;
            public uint rank;
            public uint integer;
            public uint instance_num;
            public byte member_count;
            public uint rank_time_refresh;
            public uint shop_lv;

            /// <summary>
            /// The 19-byte team name and 193-byte placard are fixed-width fields. Morale uses the
            /// same clamped one-based conversion as CreateCarTeam. master_name is not part of this
            /// layout.
            /// </summary>
            public void FromBin(Net.ByteArray bin)
            {
                bin.Get_(out this.team_idx);
                this.team_name = bin.GetStringData(19);
                byte tempB;
                bin.Get_(out tempB);
                this.join_type = (zenvodor.app.team.GroupJoinType)tempB;
                bin.Get_(out this.ser_morale_index);
                this.morale_index = UnityEngine.Mathf.Max(0, this.ser_morale_index - 1);
                bin.Get_(out this.master_char_idx);
                bin.Get_(out this.fleet_funds);
                bin.Get_(out this.fleet_level);
                bin.Get_(out this.maintaining_time);
                this.fleet_placard = bin.GetStringData(193);
                bin.Get_(out this.show_integer);
                bin.Get_(out this.rank);
                bin.Get_(out this.integer);
                bin.Get_(out this.enlist_time);
                bin.Get_(out this.instance_num);
                bin.Get_(out this.member_count);
                bin.Get_(out this.rank_time_refresh);
                bin.Get_(out this.shop_lv);
            }
        }

        public class RankAwarnd
        {
            public uint show_integer;
            public uint rank;

            /// <summary>
            /// The shown integral, then the rank.
            /// </summary>
            public void FromBin(Net.ByteArray bin)
            {
                bin.Get_(out this.show_integer);
                bin.Get_(out this.rank);
            }
        }

        public class RankUpdate
        {
            public uint show_integer;
            public uint rank;
            public uint rank_time_refresh;

            public void FromBin(Net.ByteArray bin)
            {
                bin.Get_(out this.show_integer);
                bin.Get_(out this.rank);
                bin.Get_(out this.rank_time_refresh);
            }
        }

        public class MemberPower
        {
            public byte position;
            public zenvodor.app.team.PurviewType purview_type;

            /// <summary>
            /// A position byte and a purview type byte.
            /// </summary>
            public void FromBin(Net.ByteArray bin)
            {
                bin.Get_(out this.position);
                byte tempB;
                bin.Get_(out tempB);
                this.purview_type = (zenvodor.app.team.PurviewType)tempB;
            }
        }

        public class MemberDonate
        {
            public uint group_funds;
            public byte position;
            public uint alms_funds_count;

            /// <summary>
            /// The group funds as a uint, a position byte, then the donated amount.
            /// </summary>
            public void FromBin(Net.ByteArray bin)
            {
                bin.Get_(out this.group_funds);
                bin.Get_(out this.position);
                bin.Get_(out this.alms_funds_count);
            }
        }

        public class JoinStyle
        {
            public zenvodor.app.team.GroupJoinType join_type;
            private byte ser_morale_index;
            public int morale_index;

            /// <summary>
            /// A join type byte and a morale byte, converted with the same floor-of-0 rule as the
            /// other team records.
            /// </summary>
            public void FromBin(Net.ByteArray bin)
            {
                byte tempB;
                bin.Get_(out tempB);
                this.join_type = (zenvodor.app.team.GroupJoinType)tempB;
                bin.Get_(out this.ser_morale_index);
                this.morale_index = UnityEngine.Mathf.Max(0, this.ser_morale_index - 1);
            }
        }

        /// <summary>
        /// Has no decoder; RepCarTeamOperationResult fills its fields directly for several events.
        /// </summary>
        public class TeamBaseData
        {
            public uint fleet_idx;
            public string team_name;
            public uint funds;
            public byte lv;
            public uint maintain_time;
            public uint enlist_time;
        }

        public class TeamMemberList : PackBaseSTC
        {
            public byte is_over;
            public ushort num;
            public zenvodor.app.team.CarTeamMemberData[] elems = new zenvodor.app.team.CarTeamMemberData[20];

            public TeamMemberList()
            {
                SetHeader(GameEvent.WebEvent.kMSGIDX_REP_GROUP_MEMBER_LIST);
            }
            /// <summary>
            /// Bounded by num instead of amount, the count name this packet uses.
            /// </summary>
            public zenvodor.app.team.CarTeamMemberData Get(ushort index)
            {
                if (index >= num)
                {
                    return null;
                }
                return this.elems[index];
            }
            /// <summary>
            /// is_over and num, then num member records in a default 20-slot array that grows when
            /// needed.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.is_over);
                bin.Get_(out this.num);
                this.elems = GrowToFit(this.elems, this.num);
                for (int i = 0; i < num; i++)
                {
                    this.elems[i] = new zenvodor.app.team.CarTeamMemberData();
                    this.elems[i].FromBin(bin);
                }
            }
        }

        public class RepCarTeamList : PackBaseSTC
        {
            public byte is_over;
            public ushort num;
            public RepCarTeamListElem[] elems = new RepCarTeamListElem[20];

            public RepCarTeamList()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_GROUP_LIST;
            }
            public RepCarTeamListElem Get(ushort index)
            {
                if (index >= num)
                {
                    return null;
                }
                return this.elems[index];
            }
            /// <summary>
            /// Same count and array pattern as the member list, holding fleet list entries.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.is_over);
                bin.Get_(out this.num);
                this.elems = GrowToFit(this.elems, this.num);
                for (uint i = 0; i < num; ++i)
                {
                    this.elems[i] = new RepCarTeamListElem();
                    this.elems[i].FromBin(bin);
                }
            }
        }

        public class RepCarTeamListElem
        {
            public uint team_idx;
            public byte team_lv;
            public zenvodor.app.team.GroupJoinType join_type;
            public string team_name;
            public uint master_char_idx;
            public string master_name;
            private byte ser_morale_index;
            public int morale_index;
            public byte member_count;

            /// <summary>
            /// The team name comes right after team_idx, before the master id and master name, so
            /// the order differs from the field declarations.
            /// </summary>
            public void FromBin(Net.ByteArray bin)
            {
                bin.Get_(out this.team_idx);
                this.team_name = bin.GetStringData(19);
                bin.Get_(out this.master_char_idx);
                this.master_name = bin.GetStringData(25);
                this.master_name = Regex.Replace(this.master_name, "\\s", string.Empty);
                bin.Get_(out this.ser_morale_index);
                // Uses Math.Max rather than Mathf.Max; the result is the same, byte 0 or 1 giving
                // 0 and byte 4 giving 3.
                this.morale_index = Math.Max(0, this.ser_morale_index - 1);
                byte tempB;
                bin.Get_(out tempB);
                this.join_type = (zenvodor.app.team.GroupJoinType)tempB;
                bin.Get_(out this.team_lv);
                bin.Get_(out this.member_count);
            }
        }

        public class RepCarTeamRankList : PackBaseSTC
        {
            public bool is_over;
            public byte rank_version;
            public uint rank_time_refresh;
            public ushort num;
            public RepCarTeamRankListElem[] elems = new RepCarTeamRankListElem[20];

            public RepCarTeamRankList()
            {
                SetHeader(GameEvent.WebEvent.kMSGIDX_REP_GROUP_RANK_LIST);
            }
            /// <summary>
            /// The first byte becomes a bool, true for any non-zero value. Then the rank version,
            /// refresh time, num and the elements follow.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                byte tempB;
                bin.Get_(out tempB);
                this.is_over = tempB != 0;
                bin.Get_(out this.rank_version);
                bin.Get_(out this.rank_time_refresh);
                bin.Get_(out this.num);
                this.elems = GrowToFit(this.elems, this.num);
                for (uint i = 0; i < num; ++i)
                {
                    this.elems[i] = new RepCarTeamRankListElem();
                    this.elems[i].FromBin(bin);
                }
            }
        }

        public class RepCarTeamRankListElem
        {
            public uint team_idx;
            public string team_name;
            public uint master_char_idx;
            public string master_name;
            public uint rank;
            public uint show_integer;
            public byte lv;
            /// <summary>
            /// Starts at 1, but FromBin always overwrites it with the uint sent.
            /// </summary>
            public uint member_count = 1;

            public void FromBin(Net.ByteArray bin)
            {
                // Here the master id and 25-byte master name come before the 19-byte team name,
                // the reverse of the fleet list entry.
                bin.Get_(out this.team_idx);
                bin.Get_(out this.master_char_idx);
                this.master_name = bin.GetStringData(25);
                this.master_name = Regex.Replace(this.master_name, "\\s", string.Empty);
                this.team_name = bin.GetStringData(19);
                bin.Get_(out this.rank);
                bin.Get_(out this.show_integer);
                bin.Get_(out this.lv);
                bin.Get_(out this.member_count);
            }
        }

        public class RepSetGroupPlacard : PackBaseSTC
        {
            public string placard;

            public RepSetGroupPlacard()
            {
                SetHeader(GameEvent.WebEvent.kMSGIDX_REP_GROUP_SET_PLACARD);
            }
            /// <summary>
            /// Only the 193-byte placard follows the header.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                this.placard = bin.GetStringData(193);
            }
        }

        public class LookFleetInfo : TeamData
        {
            /// <summary>
            /// Declared with new, so it runs only when called through a LookFleetInfo reference; a
            /// TeamData reference would still run the base method. This layout places master_name
            /// after the morale byte and omits enlist_time, rank_time_refresh and shop_lv.
            /// </summary>
            public new void FromBin(Net.ByteArray bin)
            {
                bin.Get_(out this.team_idx);
                this.team_name = bin.GetStringData(19);
                byte tempB;
                bin.Get_(out tempB);
                this.join_type = (zenvodor.app.team.GroupJoinType)tempB;
                bin.Get_(out tempB);
                // Subtracts 1 with no floor, so byte 3 gives 2 and byte 0 gives -1.
                this.morale_index = tempB - 1;
                this.master_name = bin.GetStringData(25);
                bin.Get_(out this.master_char_idx);
                bin.Get_(out this.fleet_funds);
                bin.Get_(out this.fleet_level);
                bin.Get_(out this.maintaining_time);
                this.fleet_placard = bin.GetStringData(193);
                bin.Get_(out this.show_integer);
                bin.Get_(out this.rank);
                bin.Get_(out this.integer);
                bin.Get_(out this.instance_num);
                bin.Get_(out this.member_count);
            }
        }

        public class FleetSkillUpgrade
        {
            public uint funds;
            public byte skill_lv;
            public zenvodor.app.team.GroupSkillType skill_type;

            /// <summary>
            /// The skill type byte, the new skill level byte, then the remaining funds.
            /// </summary>
            public void FromBin(Net.ByteArray bin)
            {
                byte tempB;
                bin.Get_(out tempB);
                this.skill_type = (zenvodor.app.team.GroupSkillType)tempB;
                bin.Get_(out this.skill_lv);
                bin.Get_(out this.funds);
            }
        }

        public class FleetSkillData
        {
            public byte skil_0;
            public byte skil_1;
            public byte skil_2;
            public byte skil_3;
            public byte skil_4;
            public byte skil_5;
            public uint group_funds;

            /// <summary>
            /// Six level bytes in fixed order, then the group funds.
            /// </summary>
            public void FromBin(Net.ByteArray bin)
            {
                bin.Get_(out this.skil_0);
                bin.Get_(out this.skil_1);
                bin.Get_(out this.skil_2);
                bin.Get_(out this.skil_3);
                bin.Get_(out this.skil_4);
                bin.Get_(out this.skil_5);
                bin.Get_(out this.group_funds);
            }
        }

        public class RepGroupApplyListBase : PackBaseSTC
        {
            public byte list_count;
            public byte is_over;
            public byte max_count;

            public RepGroupApplyListBase()
            {
                SetHeader(GameEvent.WebEvent.kMSGIDX_REP_GROUP_APPLY_LIST);
            }
            /// <summary>
            /// Three bytes: list count, is_over and max count.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.list_count);
                bin.Get_(out this.is_over);
                bin.Get_(out this.max_count);
            }
        }

        public class RepGroupApplyListElem
        {
            public ulong time_char_idx;
            public ulong apply_time;
            public uint char_idx;
            public string name;
            public byte avatar_idx;
            public uint pvp_score;
            public uint morale;
            public byte honor_type;
            public uint honor_count;

            public void FromBin(Net.ByteArray bin)
            {
                // One ulong packs two uints.
                bin.Get_(out this.time_char_idx);
                // The low 32 bits become char_idx and the high 32 bits apply_time;
                // 0x0000000500000007 gives char_idx 7 and apply_time 5.
                this.char_idx = (uint)this.time_char_idx;
                this.apply_time = (uint)(this.time_char_idx >> 32);
                // This name is not stripped of whitespace, unlike most names in this file.
                this.name = bin.GetStringData(25);
                bin.Get_(out this.avatar_idx);
                bin.Get_(out this.pvp_score);
                bin.Get_(out this.morale);
                bin.Get_(out this.honor_type);
                bin.Get_(out this.honor_count);
            }
        }

        public class RepGroupApplyDataList : RepGroupApplyListBase
        {
            public ushort num;
            public RepGroupApplyListElem[] elems = new RepGroupApplyListElem[20];

            /// <summary>
            /// Base fields, then a ushort num and that many applicants in a default 20-slot array.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.num);
                this.elems = GrowToFit(this.elems, this.num);
                for (uint i = 0; i < num; ++i)
                {
                    this.elems[i] = new RepGroupApplyListElem();
                    this.elems[i].FromBin(bin);
                }
            }
        }

        public class RepCarrerTopRankBase : PackBaseSTC
        {
            public byte is_finish;
            public uint self_ranking;

            public RepCarrerTopRankBase()
            {
                SetHeader(GameEvent.WebEvent.kMSGIDX_REP_CARRER_TOP_RANK);
            }
            /// <summary>
            /// The shared lead of the career ranking: is_finish and the caller's own ranking.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.is_finish);
                bin.Get_(out this.self_ranking);
            }
        }

        public class RepCarrerTopRankItem
        {
            public uint char_idx;
            public uint star;
            public ushort carrer_index;

            public void FromBin(Net.ByteArray bin)
            {
                bin.Get_(out this.char_idx);
                bin.Get_(out this.star);
                bin.Get_(out this.carrer_index);
            }
        }

        public class RepCarrerTopRank : RepCarrerTopRankBase
        {
            public ushort num;
            public RepCarrerTopRankItem[] elems = new RepCarrerTopRankItem[100];

            /// <summary>
            /// The top ranking packets share this shape: base fields, then num and num items in an
            /// array that starts at 100 slots.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.num);
                this.elems = GrowToFit(this.elems, this.num);
                for (uint i = 0; i < num; ++i)
                {
                    this.elems[i] = new RepCarrerTopRankItem();
                    this.elems[i].FromBin(bin);
                }
            }
        }

        public class RepMoraleTopRankBase : PackBaseSTC
        {
            public byte is_finish;
            public uint self_ranking;

            public RepMoraleTopRankBase()
            {
                SetHeader(GameEvent.WebEvent.kMSGIDX_REP_MORALE_TOP_RANK);
            }
            /// <summary>
            /// Same lead fields as the career ranking, under the morale ranking message id.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.is_finish);
                bin.Get_(out this.self_ranking);
            }
        }

        public class RepMoraleTopRankItem
        {
            public uint char_idx;
            public uint morale;
            public uint car_tid;

            public void FromBin(Net.ByteArray bin)
            {
                bin.Get_(out this.char_idx);
                bin.Get_(out this.morale);
                bin.Get_(out this.car_tid);
            }
        }

        public class RepMoraleTopRank : RepMoraleTopRankBase
        {
            public ushort num;
            public RepMoraleTopRankItem[] elems = new RepMoraleTopRankItem[100];

            /// <summary>
            /// Base fields, then num and num morale entries, each three uints.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.num);
                this.elems = GrowToFit(this.elems, this.num);
                for (uint i = 0; i < num; ++i)
                {
                    this.elems[i] = new RepMoraleTopRankItem();
                    this.elems[i].FromBin(bin);
                }
            }
        }

        public class RepPvpTopRankBase : PackBaseSTC
        {
            public byte is_finish;
            public uint self_ranking;

            public RepPvpTopRankBase()
            {
                SetHeader(GameEvent.WebEvent.kMSGIDX_REP_PVP_TOP_RANK);
            }
            /// <summary>
            /// Same lead fields, under the PVP ranking message id.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.is_finish);
                bin.Get_(out this.self_ranking);
            }
        }

        public class RepPvpTopRankItem
        {
            public uint char_idx;
            public uint pvp_score;
            public uint win_times;
            public uint total_times;

            public void FromBin(Net.ByteArray bin)
            {
                bin.Get_(out this.char_idx);
                bin.Get_(out this.pvp_score);
                bin.Get_(out this.win_times);
                bin.Get_(out this.total_times);
            }
        }

        public class RepPvpTopRank : RepPvpTopRankBase
        {
            public ushort num;
            public RepPvpTopRankItem[] elems = new RepPvpTopRankItem[100];

            /// <summary>
            /// Base fields, then num and num PVP entries, each four uints.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.num);
                this.elems = GrowToFit(this.elems, this.num);
                for (uint i = 0; i < num; ++i)
                {
                    this.elems[i] = new RepPvpTopRankItem();
                    this.elems[i].FromBin(bin);
                }
            }
        }

        public class RepDriverEntry : PackBaseSTC
        {
            public ushort train_count;
            public uint curr_exp;

            public RepDriverEntry()
            {
                SetHeader(GameEvent.WebEvent.kMSGIDX_REP_DRIVER_ENTRY);
            }
            /// <summary>
            /// A ushort training count and a uint experience value.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.train_count);
                bin.Get_(out this.curr_exp);
            }
        }

        public class RepDriverTrain : PackBaseSTC
        {
            public byte multi;
            public uint add_exp;
            public byte curr_level;
            public uint curr_exp;
            public ushort train_count;

            public RepDriverTrain()
            {
                SetHeader(GameEvent.WebEvent.kMSGIDX_REP_DRIVER_TRAIN);
            }
            /// <summary>
            /// Multiplier byte, gained experience, level byte, current experience and the remaining
            /// training count.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.multi);
                bin.Get_(out this.add_exp);
                bin.Get_(out this.curr_level);
                bin.Get_(out this.curr_exp);
                bin.Get_(out this.train_count);
            }
        }

        public class RepHonorGainBase : PackBaseSTC
        {
            public zenvodor.app.unit.RankHonorType selected_type;

            public RepHonorGainBase()
            {
                SetHeader(GameEvent.WebEvent.kMSGIDX_REP_HONOR_GAIN);
            }
            /// <summary>
            /// The honor type currently selected, as a byte.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                byte tempB;
                bin.Get_(out tempB);
                this.selected_type = (zenvodor.app.unit.RankHonorType)tempB;
            }
        }

        public class RepHonorGainItem
        {
            public zenvodor.app.unit.RankHonorType honor_type;
            public byte ranking;

            public void FromBin(Net.ByteArray bin)
            {
                byte tempB;
                bin.Get_(out tempB);
                this.honor_type = (zenvodor.app.unit.RankHonorType)tempB;
                bin.Get_(out this.ranking);
            }
        }

        public class RepHonorGainList : RepHonorGainBase
        {
            public ushort num;
            public RepHonorGainItem[] elems = new RepHonorGainItem[10];

            /// <summary>
            /// Base fields, then num honor entries of two bytes each in a default 10-slot array.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.num);
                this.elems = GrowToFit(this.elems, this.num);
                for (uint i = 0; i < num; ++i)
                {
                    this.elems[i] = new RepHonorGainItem();
                    this.elems[i].FromBin(bin);
                }
            }
        }

        public class RepHonorSelected : PackBaseSTC
        {
            public byte is_succ;
            public zenvodor.app.unit.RankHonorType select_type;

            public RepHonorSelected()
            {
                SetHeader(GameEvent.WebEvent.kMSGIDX_REP_HONOR_SELECTED);
            }
            /// <summary>
            /// A success byte, then the honor type byte.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.is_succ);
                byte tempB;
                bin.Get_(out tempB);
                this.select_type = (zenvodor.app.unit.RankHonorType)tempB;
            }
        }

        public class RepFriendListDetailList : PackBaseSTC
        {
            public byte is_finished;
            public ushort num;
            public FriendlistForClient[] elems = new FriendlistForClient[32];

            public RepFriendListDetailList()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_FRIEND_DETAIL_INFO;
            }
            public FriendlistForClient Get(ushort index)
            {
                if (index >= num)
                {
                    return null;
                }
                return this.elems[index];
            }
            /// <summary>
            /// is_finished and num, then num friend records in a default 32-slot array.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.is_finished);
                bin.Get_(out this.num);
                this.elems = GrowToFit(this.elems, this.num);
                for (uint i = 0; i < num; ++i)
                {
                    this.elems[i] = new FriendlistForClient();
                    this.elems[i].FromBin(bin);
                }
            }
        }

        public class FriendlistForClient
        {
            public uint ranking;
            public uint char_idx;
            public uint worth;
            public uint cup;
            public byte be_present_energy_count;
            public uint be_present_energy_resettime;
            public bool be_present;
            public string name;
            public byte pic_id;
            public uint pvp_score;
            public byte vipLv;
            public byte carrer_open_idx;
            public uint classical_total;

            /// <summary>
            /// ranking is not in this layout and keeps its previous value. The name comes last,
            /// after pic_id, in a 25-byte field.
            /// </summary>
            public void FromBin(Net.ByteArray bin)
            {
                bin.Get_(out this.char_idx);
                bin.Get_(out this.worth);
                bin.Get_(out this.cup);
                bin.Get_(out this.be_present_energy_count);
                bin.Get_(out this.be_present_energy_resettime);
                byte tempB;
                bin.Get_(out tempB);
                // Only a byte of exactly 1 means true; 2 or any other non-zero value gives false.
                this.be_present = tempB == 1;
                bin.Get_(out this.pvp_score);
                bin.Get_(out this.vipLv);
                bin.Get_(out this.carrer_open_idx);
                bin.Get_(out this.classical_total);
                bin.Get_(out this.pic_id);
                this.name = bin.GetStringData(25);
                this.name = Regex.Replace(this.name, "\\s", string.Empty);
                // A zero friend id is logged as an error but the record is still kept.
                if (this.char_idx == 0)
                {
                    UnityEngine.Debug.LogError("[Ezra]Server to Client -> 非法的好友ID = " + this.char_idx);
                }
            }
        }

        public class RepFriendOPResult : PackBaseSTC
        {
            public byte opt_type;
            public FriendlistForClient info = new FriendlistForClient();

            public RepFriendOPResult()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_FRIEND_OP_RESULT;
            }
            /// <summary>
            /// An operation type byte, then one full friend record.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.opt_type);
                this.info.FromBin(bin);
            }
        }

        public class RepPlayerDetailInfo : PackBaseSTC
        {
            public byte op_type;
            public PlayerDetailInfo info = new PlayerDetailInfo();

            public RepPlayerDetailInfo()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_ROBOT_REP_PLAYER_DETAIL_INFO;
            }
            /// <summary>
            /// An op type byte, then the full detail record.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.op_type);
                this.info.FromBin(bin);
            }
        }

        public class PlayerDetailInfo
        {
            public uint char_id;
            public byte pic_id;
            public uint group_idx;
            public string group_name;
            public byte vip_level;
            public ushort gold_crown;
            public ushort silver_crown;
            public ushort copper_crown;
            public byte reaction_lv;
            public byte control_lv;
            public byte drift_lv;
            public byte injection_two_lv;
            public byte injection_ultimate_lv;
            public byte world_grade;
            public byte classify_times;
            public byte selected_honor_type;
            public byte honor_rank;
            public string name;
            public string sign_name;
            public uint cup;
            public uint morale;
            public uint cup_rank;
            public uint pvp_times;
            public uint pvp_win_time;
            public uint pvp_score;
            public zenvodor.app.unit.BinLookAchievementData achievement_data = new zenvodor.app.unit.BinLookAchievementData();
            public zenvodor.app.car.BinLookRaceCarData race_car_data = new zenvodor.app.car.BinLookRaceCarData();
            public zenvodor.app.girl.BinLookCarGirlData car_girl_data = new zenvodor.app.girl.BinLookCarGirlData();
            public zenvodor.app.car.BinLookRaceCarColorInfo bin_look_race_car_color_data = new zenvodor.app.car.BinLookRaceCarColorInfo();
            public uint[] bin_look_race_car_suit_paint = new uint[24];

            /// <summary>
            /// Counters and levels come first, then the 25-byte name and 91-byte signature, both
            /// stripped of whitespace, then the group id and 19-byte group name, four nested
            /// records, and finally 24 suit paint values.
            /// </summary>
            public void FromBin(Net.ByteArray bin)
            {
                bin.Get_(out this.char_id);
                bin.Get_(out this.cup);
                bin.Get_(out this.morale);
                bin.Get_(out this.pvp_times);
                bin.Get_(out this.pvp_win_time);
                bin.Get_(out this.pvp_score);
                bin.Get_(out this.pic_id);
                bin.Get_(out this.vip_level);
                bin.Get_(out this.gold_crown);
                bin.Get_(out this.silver_crown);
                bin.Get_(out this.copper_crown);
                bin.Get_(out this.reaction_lv);
                bin.Get_(out this.control_lv);
                bin.Get_(out this.drift_lv);
                bin.Get_(out this.injection_two_lv);
                bin.Get_(out this.injection_ultimate_lv);
                bin.Get_(out this.world_grade);
                bin.Get_(out this.classify_times);
                bin.Get_(out this.selected_honor_type);
                bin.Get_(out this.honor_rank);
                this.name = bin.GetStringData(25);
                this.name = Regex.Replace(this.name, "\\s", string.Empty);
                this.sign_name = bin.GetStringData(91);
                this.sign_name = Regex.Replace(this.sign_name, "\\s", string.Empty);
                bin.Get_(out this.group_idx);
                this.group_name = bin.GetStringData(19);
                this.achievement_data.FromBin(bin);
                this.race_car_data.FromBin(bin);
                this.car_girl_data.FromBin(bin);
                this.bin_look_race_car_color_data.FromBin(bin);
                // The bound is the array length, so exactly 24 uints are read; resizing the array
                // changes the wire layout.
                for (int i = 0; i < this.bin_look_race_car_suit_paint.Length; i++)
                {
                    bin.Get_(out this.bin_look_race_car_suit_paint[i]);
                }
            }
        }

        public class RepPresentResult : PackBaseSTC
        {
            public zenvodor.app.unit.PresentResult result;
            public uint char_idx;

            public RepPresentResult()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_PRESENT_RESULT;
            }
            /// <summary>
            /// A result byte and then the target character id.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                byte tempB;
                bin.Get_(out tempB);
                this.result = (zenvodor.app.unit.PresentResult)tempB;
                bin.Get_(out this.char_idx);
            }
        }

        public class RepGlobalPlayerCarrer : PackBaseSTC
        {
            public byte is_finished;
            public ushort num;
            public GlobalCarrerElem[] elems = new GlobalCarrerElem[12];

            public RepGlobalPlayerCarrer()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_GLOBAL_PLAYER_CARRER_INDEX;
            }
            public GlobalCarrerElem Get(ushort index)
            {
                if (index >= num)
                {
                    return null;
                }
                return this.elems[index];
            }
            /// <summary>
            /// is_finished and num, then num career entries in a default 12-slot array.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.is_finished);
                bin.Get_(out this.num);
                this.elems = GrowToFit(this.elems, this.num);
                for (uint i = 0; i < num; ++i)
                {
                    this.elems[i] = new GlobalCarrerElem();
                    this.elems[i].FromBin(bin);
                }
            }
        }

        public class GlobalCarrerElem
        {
            public uint char_idx;
            public byte carrer_idx;
            public string name;

            /// <summary>
            /// A uint id, a career index byte and a 25-byte name with whitespace removed.
            /// </summary>
            public void FromBin(Net.ByteArray bin)
            {
                bin.Get_(out this.char_idx);
                bin.Get_(out this.carrer_idx);
                this.name = bin.GetStringData(25);
                this.name = Regex.Replace(this.name, "\\s", string.Empty);
            }
        }

        public class RepShowTaskList : PackBaseSTC
        {
            public ushort num;
            public TaskInfo2c[] list = new TaskInfo2c[16];

            public RepShowTaskList()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_SHOW_TASK_LIST_INFO;
            }
            /// <summary>
            /// num and then num task records; list starts at 16 slots.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.num);
                this.list = GrowToFit(this.list, this.num);
                for (int i = 0; i < num; i++)
                {
                    this.list[i] = new TaskInfo2c();
                    this.list[i].FromBin(bin);
                }
            }
        }

        public class TaskInfo2c
        {
            public uint id;
            public zenvodor.app.task.TaskState state;
            public byte pos;
            public uint[] progress_count = new uint[2];

            /// <summary>
            /// Task id, state byte, position byte and two progress counters, the last bounded by
            /// the array length.
            /// </summary>
            public void FromBin(Net.ByteArray bin)
            {
                bin.Get_(out this.id);
                byte tempB;
                bin.Get_(out tempB);
                this.state = (zenvodor.app.task.TaskState)tempB;
                bin.Get_(out this.pos);
                for (int i = 0; i < this.progress_count.Length; i++)
                {
                    bin.Get_(out this.progress_count[i]);
                }
            }
        }

        public class RepTaskChange : PackBaseSTC
        {
            public byte updata_event;
            public uint taskID;
            public TaskInfo2c info = new TaskInfo2c();

            public RepTaskChange()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_TASK_CHANGE;
            }
            /// <summary>
            /// The event byte and task id come first. AWARD carries a full task record. TASK_STATE
            /// carries the two progress counters and then the state byte, in the reverse of the
            /// full record's order. Any other event is logged and nothing more is read.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.updata_event);
                bin.Get_(out this.taskID);
                switch ((zenvodor.app.task.TaskUpdataEvent)this.updata_event)
                {
                    case zenvodor.app.task.TaskUpdataEvent.UPDATE_TASK_EVENT_AWARD:
                        this.info.FromBin(bin);
                        break;
                    case zenvodor.app.task.TaskUpdataEvent.UPDATA_TASK_EVENT_TASK_STATE:
                        {
                            for (int i = 0; i < this.info.progress_count.Length; i++)
                            {
                                bin.Get_(out this.info.progress_count[i]);
                            }
                            byte tempB;
                            bin.Get_(out tempB);
                            this.info.state = (zenvodor.app.task.TaskState)tempB;
                        }
                        break;
                    default:
                        UnityEngine.Debug.LogError("[Ezra]-服->无效类型 = " + this.updata_event);
                        break;
                }
            }
        }

        public class RepVipCardReward : PackBaseSTC
        {
            public byte result;

            public RepVipCardReward()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_VIP_CARD_REWARD;
            }
            /// <summary>
            /// A single result byte.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.result);
            }
        }

        public class RepShowActiveListBase : PackBaseSTC
        {
            public byte is_over;

            public RepShowActiveListBase()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_SHOW_ACTIVE_LIST_INFO;
            }
            /// <summary>
            /// Base fields shared by the active list: only is_over.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.is_over);
            }
        }

        public class RepShowActiveList : RepShowActiveListBase
        {
            public ushort amount;
            public zenvodor.app.activity.BinActiveData2C[] elems;

            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.amount);
                // Allocated at exactly amount slots on every read, so amount 0 gives an empty
                // array, not null.
                this.elems = new zenvodor.app.activity.BinActiveData2C[this.amount];
                for (int i = 0; i < amount; i++)
                {
                    this.elems[i] = new zenvodor.app.activity.BinActiveData2C();
                    this.elems[i].FromBin(bin);
                }
            }
        }

        public class RepActiveChange : PackBaseSTC
        {
            public zenvodor.app.activity.ActiveType type;
            public zenvodor.app.activity.ActiveUpdataEvent updata_event;
            public active_progress activityProgress;

            public RepActiveChange()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_ACTIVE_CHANGE;
            }
            /// <summary>
            /// Type and event bytes come first. Only PROGRESS_COUNT carries a uint progress value;
            /// for every other event activityProgress stays null.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                byte typeB;
                bin.Get_(out typeB);
                this.type = (zenvodor.app.activity.ActiveType)typeB;
                byte eventB;
                bin.Get_(out eventB);
                this.updata_event = (zenvodor.app.activity.ActiveUpdataEvent)eventB;
                if (this.updata_event == zenvodor.app.activity.ActiveUpdataEvent.UPDATA_ACTIVE_EVENT_PROGRESS_COUNT)
                {
                    this.activityProgress = new active_progress();
                    this.activityProgress.FromBin(bin);
                }
            }
        }

        public class active_progress
        {
            public uint value;

            public void FromBin(Net.ByteArray bin)
            {
                bin.Get_(out this.value);
            }
        }

        public class active_layer
        {
            public uint stage;
            public uint value;

            /// <summary>
            /// Two uints, stage and value.
            /// </summary>
            public void FromBin(Net.ByteArray bin)
            {
                bin.Get_(out this.stage);
                bin.Get_(out this.value);
            }
        }

        public class RepActiveCodeResult : PackBaseSTC
        {
            public byte result;
            public byte key_type;
            public byte platform_id;

            public RepActiveCodeResult()
            {
                SetHeader(GameEvent.WebEvent.kMSGIDX_REP_ACTIVE_CODE_RESULT);
            }
            /// <summary>
            /// Three single bytes: result, key type and platform id.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.result);
                bin.Get_(out this.key_type);
                bin.Get_(out this.platform_id);
            }
        }

        public class ShopHandleResult : PackBaseSTC
        {
            public zenvodor.app.shop.CommodityMainType shop_type;
            public uint sub_type;
            public uint spread;
            public byte itemCount;
            public zenvodor.app.shop.ShopError err_type;

            public ShopHandleResult()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_MARKET_RESULT;
            }
            /// <summary>
            /// Shop type byte, a sub type byte widened to uint, a uint spread, an item count byte
            /// and an error byte.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                byte tempB;
                bin.Get_(out tempB);
                this.shop_type = (zenvodor.app.shop.CommodityMainType)tempB;
                bin.Get_(out tempB);
                this.sub_type = tempB;
                bin.Get_(out this.spread);
                bin.Get_(out this.itemCount);
                bin.Get_(out tempB);
                this.err_type = (zenvodor.app.shop.ShopError)tempB;
            }
        }

        /// <summary>
        /// Has no decoder; RepShopItemCountList fills it from two bytes per entry.
        /// </summary>
        public class ShopBuyNumInfo
        {
            public byte index;
            public byte count;
        }

        public class RepShopItemCountListBase : PackBaseSTC
        {
            public byte isOver;
            public zenvodor.app.shop.ShopCountType type;

            public RepShopItemCountListBase()
            {
                SetHeader(GameEvent.WebEvent.kMSGIDX_REP_SHOP_ITEM_COUNT_LIST_INFO);
            }
            /// <summary>
            /// isOver, then a count type byte that decides which list the derived class fills.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.isOver);
                byte tempB;
                bin.Get_(out tempB);
                this.type = (zenvodor.app.shop.ShopCountType)tempB;
            }
        }

        public class RepShopItemCountList : RepShopItemCountListBase
        {
            public ushort num;
            public List<ShopBuyNumInfo> infoList = new List<ShopBuyNumInfo>();
            public List<ShopBuyNumInfo> info2List = new List<ShopBuyNumInfo>();

            /// <summary>
            /// Every entry's two bytes are read whatever the type, so the stream stays aligned.
            /// ID_TYPE entries go to infoList and RESET_ID_TYPE entries to info2List; for any other
            /// type the entries are read and dropped.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.num);
                for (int i = 0; i < num; i++)
                {
                    ShopBuyNumInfo info = new ShopBuyNumInfo();
                    byte tempB;
                    bin.Get_(out tempB);
                    info.index = tempB;
                    bin.Get_(out tempB);
                    info.count = tempB;
                    switch (this.type)
                    {
                        case zenvodor.app.shop.ShopCountType.SHOP_COUNT_ID_TYPE:
                            this.infoList.Add(info);
                            break;
                        case zenvodor.app.shop.ShopCountType.SHOP_COUNT_RESET_ID_TYPE:
                            this.info2List.Add(info);
                            break;
                    }
                }
            }
        }

        public class PyhiscalOptResult : PackBaseSTC
        {
            public zenvodor.app.shop.PyhiscalOptResultType result;

            public PyhiscalOptResult()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_PYHSICAL_OPT_RESULT;
            }
            /// <summary>
            /// A single result byte cast to the operation result enum.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                byte tempB;
                bin.Get_(out tempB);
                this.result = (zenvodor.app.shop.PyhiscalOptResultType)tempB;
            }
        }

        public class GlobalSceneEle
        {
            public uint id;
            public uint scene_id;
            public uint car_id;

            /// <summary>
            /// Three uints per element: id, scene id and car id.
            /// </summary>
            public void FromBin(Net.ByteArray bin)
            {
                bin.Get_(out this.id);
                bin.Get_(out this.scene_id);
                bin.Get_(out this.car_id);
            }
        }

        public class RepGlobalInstanceBase : PackBaseSTC
        {
            public byte is_finish;
            public zenvodor.app.scene.CompetitionType competition_type;
            public byte level;

            public RepGlobalInstanceBase()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_GLOBAL_INSTANCE;
            }
            /// <summary>
            /// is_finish, a competition type byte and a level byte.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.is_finish);
                byte tempB;
                bin.Get_(out tempB);
                this.competition_type = (zenvodor.app.scene.CompetitionType)tempB;
                bin.Get_(out this.level);
            }
        }

        public class RepGlobalInstanceList : RepGlobalInstanceBase
        {
            public ushort amount;
            public GlobalSceneEle[] elems = new GlobalSceneEle[16];

            /// <summary>
            /// Base fields, then amount and amount scene elements in a default 16-slot array.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.amount);
                this.elems = GrowToFit(this.elems, this.amount);
                for (uint i = 0; i < amount; ++i)
                {
                    this.elems[i] = new GlobalSceneEle();
                    this.elems[i].FromBin(bin);
                }
            }
        }

        public class NotifyPlayerCompetitionBase : PackBaseSTC
        {
            public byte is_finish;

            public NotifyPlayerCompetitionBase()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_PLAYER_COMPETITION_INFO;
            }
            /// <summary>
            /// Only is_finish; the derived list reads the rest.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.is_finish);
            }
        }

        public class NotifyPlayerCompetitionList : NotifyPlayerCompetitionBase
        {
            public ushort amount;
            public zenvodor.app.scene.ClientCompetitionEle[] elems = new zenvodor.app.scene.ClientCompetitionEle[20];

            /// <summary>
            /// amount and then amount competition entries in a default 20-slot array.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.amount);
                this.elems = GrowToFit(this.elems, this.amount);
                for (uint i = 0; i < amount; ++i)
                {
                    this.elems[i] = new zenvodor.app.scene.ClientCompetitionEle();
                    this.elems[i].FromBin(bin);
                }
            }
        }

        public class InstancePassInfoBase : PackBaseSTC
        {
            public byte is_finish;

            public InstancePassInfoBase()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_INSTANCE_PASS_INFO;
            }
            /// <summary>
            /// Only is_finish after the header.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.is_finish);
            }
        }

        public class RepInstancePassInfo : InstancePassInfoBase
        {
            public ushort amount;
            public zenvodor.app.unit.CarrerClientEle[] pass_info = new zenvodor.app.unit.CarrerClientEle[32];

            /// <summary>
            /// amount and then amount career pass entries; pass_info starts at 32 slots.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.amount);
                this.pass_info = GrowToFit(this.pass_info, this.amount);
                for (int i = 0; i < amount; i++)
                {
                    this.pass_info[i] = new zenvodor.app.unit.CarrerClientEle();
                    this.pass_info[i].FromBin(bin);
                }
            }
        }

        public class RepMadManRankBase : PackBaseSTC
        {
            public byte is_finish;
            public zenvodor.app.rank.MadManRankType rank_type;

            public RepMadManRankBase()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_MADMAN_RACE_LIST;
            }
            /// <summary>
            /// is_finish, then the rank type byte.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.is_finish);
                byte tempB;
                bin.Get_(out tempB);
                this.rank_type = (zenvodor.app.rank.MadManRankType)tempB;
            }
        }

        public class RepMadManRankList : RepMadManRankBase
        {
            public ushort amount;
            public zenvodor.app.rank.MadManRankEle[] elems;

            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.amount);
                // A fresh exact-size array on every read; amount 0 leaves an empty array.
                this.elems = new zenvodor.app.rank.MadManRankEle[this.amount];
                for (int i = 0; i < amount; i++)
                {
                    this.elems[i] = new zenvodor.app.rank.MadManRankEle();
                    this.elems[i].FromBin(bin);
                }
            }
        }

        public class RepRankOperatorResult : PackBaseSTC
        {
            public enum ERankOptResult : byte
            {
                ERep_Rank_Opt_Result_Fail = 0,
                ERep_Rank_Opt_Result_Succ = 1,
                ERep_Rank_Opt_Result_Not_RankObj = 2,
                ERep_Rank_Opt_Result_Server_Busy = 3,
                ERep_Rank_Opt_Result_Not_Refresh = 4,
                ERep_Rank_Opt_Result_Refreshing = 5,
            }

            public ERankOptResult result;

            public RepRankOperatorResult()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_RANK_OBJ_RESULT;
            }
            /// <summary>
            /// One byte cast to ERankOptResult; values 0 to 5 have names.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                byte tempB;
                bin.Get_(out tempB);
                this.result = (ERankOptResult)tempB;
            }
        }

        public class RepFriendCompDataBase : PackBaseSTC
        {
            public byte is_finish;
            public byte idx;
            /// <summary>
            /// Fixed to eRELAY_COMPETITION and not read from the stream.
            /// </summary>
            public zenvodor.app.scene.CompetitionType data_type = zenvodor.app.scene.CompetitionType.eRELAY_COMPETITION;

            public RepFriendCompDataBase()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_FRIEND_COMP_DATA;
            }
            /// <summary>
            /// is_finish and an idx byte.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.is_finish);
                bin.Get_(out this.idx);
            }
        }

        public class RepFriendCompDataList : RepFriendCompDataBase
        {
            public ushort amount;
            public zenvodor.app.scene.CompDataEle[] elems = new zenvodor.app.scene.CompDataEle[10];

            /// <summary>
            /// amount and then amount competition data elements in a default 10-slot array.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.amount);
                this.elems = GrowToFit(this.elems, this.amount);
                for (int i = 0; i < amount; i++)
                {
                    this.elems[i] = new zenvodor.app.scene.CompDataEle();
                    this.elems[i].FromBin(bin);
                }
            }
        }

        public class RepActivityOpenInitListBase : PackBaseSTC
        {
            public RepActivityOpenInitListBase()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_ACTIVITY_OPEN_INIT_LIST;
            }
            /// <summary>
            /// Reads only the header; the derived list holds the entries.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
            }
        }

        public class ActivityOpenInitElem
        {
            public zenvodor.app.activity.ActivityType activity_Type;
            public zenvodor.app.activity.ActivityEvent status;
            public uint countdown_time;
            public uint car_team_period;

            /// <summary>
            /// The activity type arrives as a four-byte uint rather than a byte, then a status byte
            /// and two uints.
            /// </summary>
            public void FromBin(Net.ByteArray bin)
            {
                uint tempU;
                bin.Get_(out tempU);
                this.activity_Type = (zenvodor.app.activity.ActivityType)tempU;
                byte tempB;
                bin.Get_(out tempB);
                this.status = (zenvodor.app.activity.ActivityEvent)tempB;
                bin.Get_(out this.countdown_time);
                bin.Get_(out this.car_team_period);
            }
        }

        public class RepActivityOpenInitList : RepActivityOpenInitListBase
        {
            public ushort amount;
            public ActivityOpenInitElem[] elems = new ActivityOpenInitElem[16];

            /// <summary>
            /// amount and then amount activity entries in a default 16-slot array.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.amount);
                this.elems = GrowToFit(this.elems, this.amount);
                for (uint i = 0; i < amount; ++i)
                {
                    this.elems[i] = new ActivityOpenInitElem();
                    this.elems[i].FromBin(bin);
                }
            }
        }

        public class RepActivityStatusUpdate : PackBaseSTC
        {
            public class InnerUnion
            {
                public ActivityStatusUnion activityInfo;

                /// <summary>
                /// Makes a new ActivityStatusUnion on each call before filling it.
                /// </summary>
                public void FromBin(Net.ByteArray bin)
                {
                    this.activityInfo = new ActivityStatusUnion();
                    this.activityInfo.FromBin(bin);
                }
            }

            public zenvodor.app.activity.ActivityType activity_type;
            public zenvodor.app.activity.ActivityEvent status;
            public InnerUnion innerUnion = new InnerUnion();

            public RepActivityStatusUpdate()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_NOTICE_ACTIVITY_UPDATE;
            }
            /// <summary>
            /// The activity type uint and the status byte, followed by the countdown and fleet
            /// period inside innerUnion.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                uint tempU;
                bin.Get_(out tempU);
                this.activity_type = (zenvodor.app.activity.ActivityType)tempU;
                byte tempB;
                bin.Get_(out tempB);
                this.status = (zenvodor.app.activity.ActivityEvent)tempB;
                this.innerUnion.FromBin(bin);
            }
        }

        public class ActivityStatusUnion
        {
            public uint countdown_time;
            public uint car_team_period;

            public void FromBin(Net.ByteArray bin)
            {
                bin.Get_(out this.countdown_time);
                bin.Get_(out this.car_team_period);
            }
        }

        public class RepRankObjBase : PackBaseSTC
        {
            public zenvodor.app.rank.ERankType rank_type;
            public zenvodor.app.rank.ERankTimeType rank_time_type;
            public zenvodor.app.scene.CompetitionType instance_type;
            public byte instance_idx;
            public uint self_score;
            public uint self_ranking;
            public byte is_over;

            public RepRankObjBase()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_RANK_OBJ;
            }
            /// <summary>
            /// Three enum bytes, the instance index byte, the player's own score and ranking, then
            /// is_over.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                byte tempB;
                bin.Get_(out tempB);
                this.rank_type = (zenvodor.app.rank.ERankType)tempB;
                bin.Get_(out tempB);
                this.rank_time_type = (zenvodor.app.rank.ERankTimeType)tempB;
                bin.Get_(out tempB);
                this.instance_type = (zenvodor.app.scene.CompetitionType)tempB;
                bin.Get_(out this.instance_idx);
                bin.Get_(out this.self_score);
                bin.Get_(out this.self_ranking);
                bin.Get_(out this.is_over);
            }
        }

        public class RankOperatorResultList : RepRankObjBase
        {
            public ushort amount;
            public RepRankObjItemElem[] elems = new RepRankObjItemElem[16];

            public RepRankObjItemElem Get(ushort index)
            {
                if (index >= amount)
                {
                    return null;
                }
                return this.elems[index];
            }
            /// <summary>
            /// Base fields, then amount and amount ranking entries in a default 16-slot array.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.amount);
                this.elems = GrowToFit(this.elems, this.amount);
                for (uint i = 0; i < amount; ++i)
                {
                    this.elems[i] = new RepRankObjItemElem();
                    this.elems[i].FromBin(bin);
                }
            }
        }

        public class RepRankObjItemElem
        {
            public uint char_idx;
            public uint ranking;
            public uint score;

            /// <summary>
            /// Three uints: character id, ranking and score.
            /// </summary>
            public void FromBin(Net.ByteArray bin)
            {
                bin.Get_(out this.char_idx);
                bin.Get_(out this.ranking);
                bin.Get_(out this.score);
            }
        }

        public class RepFriendBigAwardDataBase : PackBaseSTC
        {
            public byte is_finish;
            public byte level;
            /// <summary>
            /// Fixed to eBIG_AWARD_COMPETITION and not read from the stream.
            /// </summary>
            public zenvodor.app.scene.CompetitionType competition_type = zenvodor.app.scene.CompetitionType.eBIG_AWARD_COMPETITION;

            public RepFriendBigAwardDataBase()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_FRIEND_BIG_AWARD_DATA;
            }
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.is_finish);
                bin.Get_(out this.level);
            }
        }

        public class RepFriendBigAwardDataList : RepFriendBigAwardDataBase
        {
            public ushort amount;
            public zenvodor.app.rank.BigAwardDataEle[] elems = new zenvodor.app.rank.BigAwardDataEle[18];

            /// <summary>
            /// amount and then amount award elements in a default 18-slot array.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.amount);
                this.elems = GrowToFit(this.elems, this.amount);
                for (int i = 0; i < amount; i++)
                {
                    this.elems[i] = new zenvodor.app.rank.BigAwardDataEle();
                    this.elems[i].FromBin(bin);
                }
            }
        }

        public class RepClassicalInstnaceResultList : PackBaseSTC
        {
            public byte is_finish;
            public byte idx;
            public uint integral;
            public ushort amount;
            public zenvodor.app.scene.CompDataEle[] elems = new zenvodor.app.scene.CompDataEle[10];

            public RepClassicalInstnaceResultList()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_CLASSICAL_INSTANCE_RESULT;
            }
            /// <summary>
            /// is_finish, idx, a uint integral and amount, then amount competition data elements in
            /// a default 10-slot array.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.is_finish);
                bin.Get_(out this.idx);
                bin.Get_(out this.integral);
                bin.Get_(out this.amount);
                this.elems = GrowToFit(this.elems, this.amount);
                for (int i = 0; i < amount; i++)
                {
                    this.elems[i] = new zenvodor.app.scene.CompDataEle();
                    this.elems[i].FromBin(bin);
                }
            }
        }

        public class RepCompetitionResetTime : PackBaseSTC
        {
            public uint weekly_reset_time;
            public uint classical_reset_time;
            public uint car_master_reset_time;
            public uint gold_reset_time;

            public RepCompetitionResetTime()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_COMPETITION_RESET_TIME;
            }
            /// <summary>
            /// Four uint reset times in fixed order: weekly, classical, car master, gold.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.weekly_reset_time);
                bin.Get_(out this.classical_reset_time);
                bin.Get_(out this.car_master_reset_time);
                bin.Get_(out this.gold_reset_time);
            }
        }

        public class RepCompetitionTimes : PackBaseSTC
        {
            public uint car_master_times;
            public uint gold_total_times;
            public zenvodor.app.unit.CharaGoldJoinInfo gold_info = new zenvodor.app.unit.CharaGoldJoinInfo();

            public RepCompetitionTimes()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_RESET_COMPETITION_TIMES;
            }
            /// <summary>
            /// Two uint counters followed by the gold join record.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.car_master_times);
                bin.Get_(out this.gold_total_times);
                this.gold_info.FromBin(bin);
            }
        }

        public class RepSingleCompetitionTimes : PackBaseSTC
        {
            public uint scene_id;
            public uint times;

            public RepSingleCompetitionTimes()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_SINGLE_COMPETITION_TIMES;
            }
            public override void FromBin(Net.ByteArray bin)
            {
                // The scene id, then its remaining times.
                base.FromBin(bin);
                bin.Get_(out this.scene_id);
                bin.Get_(out this.times);
            }
        }

        /// <summary>
        /// Shares its message id with RepCompetitionTimes and has no FromBin override, so only the
        /// common header is read.
        /// </summary>
        public class RepResetCompetitionTimes : PackBaseSTC
        {
            public RepResetCompetitionTimes()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_RESET_COMPETITION_TIMES;
            }
        }

        public class RepInstanceCarInfo : PackBaseSTC
        {
            public zenvodor.app.scene.ClientPVPInfo pvp_info;

            public RepInstanceCarInfo()
            {
                SetHeader(GameEvent.WebEvent.kMSGIDX_REP_INSTANCE_CAR_INFO);
            }
            /// <summary>
            /// Builds a new ClientPVPInfo on each read before decoding it.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                this.pvp_info = new zenvodor.app.scene.ClientPVPInfo();
                this.pvp_info.FromBin(bin);
            }
        }

        public class ClientWorldMachingInfo
        {
            public uint char_idx;
            public byte is_robot;
            public byte avatar_idx;
            public string name;
            public string host;

            /// <summary>
            /// Two ids and a byte, then a 25-byte name and a 64-byte host field; neither string is
            /// stripped.
            /// </summary>
            public void FromBin(Net.ByteArray bin)
            {
                bin.Get_(out this.char_idx);
                bin.Get_(out this.is_robot);
                bin.Get_(out this.avatar_idx);
                this.name = bin.GetStringData(25);
                this.host = bin.GetStringData(64);
            }
        }

        public class RepCompWorldMachingList : PackBaseSTC
        {
            public byte is_finish;
            public ushort num;
            public List<ClientWorldMachingInfo> infoList = new List<ClientWorldMachingInfo>();

            public RepCompWorldMachingList()
            {
                SetHeader(GameEvent.WebEvent.kMSGIDX_REP_COMP_WORLD_MACHING_LIST);
            }
            /// <summary>
            /// is_finish and num, then num matching entries appended to infoList.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.is_finish);
                bin.Get_(out this.num);
                for (int i = 0; i < num; i++)
                {
                    ClientWorldMachingInfo info = new ClientWorldMachingInfo();
                    info.FromBin(bin);
                    this.infoList.Add(info);
                }
            }
        }

        public class RepCompWorldAcceptAwardResult : PackBaseSTC
        {
            public byte result;

            public RepCompWorldAcceptAwardResult()
            {
                SetHeader(GameEvent.WebEvent.kMSGIDX_REP_COMP_WORLD_ACCEPT_AWARD_RESULT);
            }
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.result);
            }
        }

        public class RepPvpGroupInfoBase : PackBaseSTC
        {
            public byte is_finish;

            public RepPvpGroupInfoBase()
            {
                SetHeader(GameEvent.WebEvent.kMSGIDX_REP_PVP_GROUP_ADD);
            }
            /// <summary>
            /// Only is_finish after the header.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.is_finish);
            }
        }

        public class RepPvpGroupAdd : RepPvpGroupInfoBase
        {
            public ushort amount;
            public zenvodor.app.scene.GroupInfoEle[] elems = new zenvodor.app.scene.GroupInfoEle[5];

            /// <summary>
            /// amount and then amount group elements in a default 5-slot array.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.amount);
                this.elems = GrowToFit(this.elems, this.amount);
                for (int i = 0; i < amount; i++)
                {
                    this.elems[i] = new zenvodor.app.scene.GroupInfoEle();
                    this.elems[i].FromBin(bin);
                }
            }
        }

        public class RepPvpGroupQuit : PackBaseSTC
        {
            public uint char_idx;
            public zenvodor.app.scene.GroupOPType quit_type;

            public RepPvpGroupQuit()
            {
                SetHeader(GameEvent.WebEvent.kMSGIDX_REP_PVP_QUIT);
            }
            /// <summary>
            /// The leaving character's id, then a quit type byte.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.char_idx);
                byte tempB;
                bin.Get_(out tempB);
                this.quit_type = (zenvodor.app.scene.GroupOPType)tempB;
            }
        }

        public class NotifyPvpCarInfoBase : PackBaseSTC
        {
            public byte is_finish;

            public NotifyPvpCarInfoBase()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_NOTIFY_PVP_CAR_INFO;
            }
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.is_finish);
            }
        }

        public class NotifyPvpCarInfoList : NotifyPvpCarInfoBase
        {
            public ushort amount;
            public PVPPlayerUnion[] elems = new PVPPlayerUnion[5];

            /// <summary>
            /// amount and then amount union records; each one's is_robot byte decides its layout,
            /// so records can differ in width.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.amount);
                this.elems = GrowToFit(this.elems, this.amount);
                for (int i = 0; i < amount; i++)
                {
                    this.elems[i] = new PVPPlayerUnion();
                    this.elems[i].FromBin(bin);
                }
            }
        }

        public class RepPing : PackBaseSTC
        {
            public RepPing()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_PING;
            }
            /// <summary>
            /// Reads only the common header.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
            }
        }

        public class RepChallengeRangeBase : PackBaseSTC
        {
            public byte is_finish;
            public zenvodor.app.scene.CompetitionType competition_type;
            public uint totoal_join_count;

            public RepChallengeRangeBase()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_CHALLENGE_RANGE_LIST;
            }
            /// <summary>
            /// is_finish, a competition type byte and a uint total join count.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.is_finish);
                byte tempB;
                bin.Get_(out tempB);
                this.competition_type = (zenvodor.app.scene.CompetitionType)tempB;
                bin.Get_(out this.totoal_join_count);
            }
        }

        public class RangeEle
        {
            public uint idx;
            public uint range;

            /// <summary>
            /// Two uints, idx and range.
            /// </summary>
            public void FromBin(Net.ByteArray bin)
            {
                bin.Get_(out this.idx);
                bin.Get_(out this.range);
            }
        }

        public class RepChallengeRangeList : RepChallengeRangeBase
        {
            public ushort amount;
            public RangeEle[] elems;

            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.amount);
                // A fresh exact-size array each time; amount 0 gives an empty array.
                this.elems = new RangeEle[this.amount];
                for (int i = 0; i < amount; i++)
                {
                    this.elems[i] = new RangeEle();
                    this.elems[i].FromBin(bin);
                }
            }
        }

        public class RepChangePvpScene : PackBaseSTC
        {
            public byte change_type;
            public uint scene_id;
            public uint scene_obj_id;

            public RepChangePvpScene()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_CHANGE_PVP_SCENE;
            }
            /// <summary>
            /// A change type byte, then the scene id and scene object id.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.change_type);
                bin.Get_(out this.scene_id);
                bin.Get_(out this.scene_obj_id);
            }
        }

		//每天的在线奖励--返回领取结果
		public class RepOnlineAwardsData: PackBaseSTC
		{
			/// <summary>
			/// A struct, so FromBin fills its fields in place on a new packet.
			/// </summary>
			public zenvodor.app.award.OnlineAwardsData2C info;

			public RepOnlineAwardsData()
			{
				this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_ONLINE_AWARDS_INFO;
			}
			public override void FromBin(Net.ByteArray bin)
			{
				base.FromBin(bin);

				// One byte variable is reused for both enum reads, each value assigned before the
				// next read.
				byte op_type;

				// 设置结构
				bin.Get_(out op_type);
				info.online_type = (zenvodor.app.award.OnlineType)op_type;

                bin.Get_(out op_type);
				info.op_type = (zenvodor.app.award.OpOnlineAwardsType)op_type;
			}
		}
		
		//公告,添加或者更新服务器原来的公告 --20121023
		public class RepGameNoticeUpdate: PackBaseSTC
		{
			public uint message_idx;
            public zenvodor.app.game_notice.ENoticeStatus status;
			public zenvodor.app.game_notice.GameNoticeInfoDB data = new zenvodor.app.game_notice.GameNoticeInfoDB();   
			public uint cooldown;			
			public uint continued_seconds;

			public RepGameNoticeUpdate()
			{
				this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_GAME_NOTICE_UPDATE;
			}
			/// <summary>
			/// The message id and status byte come before the notice data record, and cooldown and
			/// duration follow it.
			/// </summary>
			public override void FromBin(Net.ByteArray bin)
			{
				base.FromBin(bin);
				bin.Get_(out this.message_idx);
                byte tempB;
                bin.Get_(out tempB);
                this.status = (zenvodor.app.game_notice.ENoticeStatus)tempB;
				this.data.FromBin(bin);
				bin.Get_(out this.cooldown);
				bin.Get_(out this.continued_seconds);		
			}

		}


		//公告,删除服务器原来的公告 --20121023
		public class RepGameNoticeDel: PackBaseSTC
		{
			public uint message_idx;
			public RepGameNoticeDel()
			{
				this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_GAME_NOTICE_DELETE;
			}
			/// <summary>
			/// Only the id of the notice to remove.
			/// </summary>
			public override void FromBin(Net.ByteArray bin)
			{
				base.FromBin(bin);
				bin.Get_(out this.message_idx);
			}

		}
		
		//公告友情提示
		public class NotifyCharNoticeList : PackBaseSTC
		{            
			public zenvodor.app.unit.ECharNoticeUpdateType type;
			public zenvodor.app.unit.CharacterNotices char_notices = new zenvodor.app.unit.CharacterNotices();			

			public NotifyCharNoticeList()
			{
				this.header = ( ushort )GameEvent.WebEvent.kMSGIDX_REP_CHAR_NOTICE_AWARD_LIST;
			}

			/// <summary>
			/// The update type byte, then the character's notice record.
			/// </summary>
			public override void FromBin(Net.ByteArray bin)
			{
				base.FromBin( bin );
				// 设置结构
				byte tempB;
				bin.Get_(out tempB);
				this.type = (zenvodor.app.unit.ECharNoticeUpdateType)tempB;
				this.char_notices.FromBin( bin );			
			}			
		}

		//下发公告
		public class NotifyNoticeListBase : PackBaseSTC
		{			
			/// <summary>
			/// Sets only the message id and adds no fields; reading stays with the base FromBin.
			/// </summary>
			public NotifyNoticeListBase()
			{
				this.header = ( ushort )GameEvent.WebEvent.kMSGIDX_REP_GAME_NOTICE_LIST;
			}

		}
		public class NotifyNoticeListElem
		{
			public NotifyNoticeListElem()
			{

			}
            public zenvodor.app.unit.ENoticeGetType get_type;			
			public zenvodor.app.game_notice.GameNoticeInfoDB data = new zenvodor.app.game_notice.GameNoticeInfoDB();   
			public uint cooldown;			
			public uint continued_seconds;  
			/// <summary>
			/// The notice record comes first, then the get type byte, cooldown and duration, unlike
			/// the update packet, which puts its scalars around the record.
			/// </summary>
			public void FromBin(Net.ByteArray bin)
			{
				// 设置结构
				this.data.FromBin( bin );
                byte tempB;
                bin.Get_(out tempB);
                this.get_type = (zenvodor.app.unit.ENoticeGetType)tempB;
				bin.Get_(out this.cooldown);
				bin.Get_(out this.continued_seconds);
			}
		}
		public class VarLenStruct_NotifyNoticeList : NotifyNoticeListBase
		{
			public VarLenStruct_NotifyNoticeList()
			{
			}
			public ushort  amount;
			public NotifyNoticeListElem[/*amount*/] elems;
			public override void FromBin(Net.ByteArray bin)
			{				
				base.FromBin(bin);		
				bin.Get_(out this.amount);
				// Allocated at exactly amount each time; amount 0 gives an empty array.
				this.elems = new NotifyNoticeListElem[this.amount];
				for (uint i = 0; i < amount; ++i)
				{
					elems[i] = new NotifyNoticeListElem();
					elems[i].FromBin(bin);					
				}
			}
		}
        public class NotifyNoticeList : VarLenStruct_NotifyNoticeList
        {
            public NotifyNoticeList()
            {
            }
        }

        //公告领取奖励的结果
        public class NotifyNoticeAwardResult : PackBaseSTC
        {
            public uint notice_idx;
            public zenvodor.app.unit.ECharNoticeAwardResultType result_type;

            public NotifyNoticeAwardResult()
            {
                this.header = ( ushort )GameEvent.WebEvent.kMSGIDX_REP_GET_NOTICE_RESULT;
            }

            /// <summary>
            /// The notice id, then a result type byte.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
			{
				base.FromBin( bin );
				bin.Get_( out this.notice_idx );

                // 设置结构
                byte tempB;
                bin.Get_( out tempB);
				this.result_type = (zenvodor.app.unit.ECharNoticeAwardResultType)tempB;				
			}
        }

		//获取邮件列表
		public class RepMailListBase: PackBaseSTC
		{
			public RepMailListBase()
			{
				this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_MAIL_LIST;
			}
		}
		/// <summary>
		/// One mail header entry of fixed width: the item and attachment arrays always take three
		/// slots whatever their counts say.
		/// </summary>
		public class RepMailListElem
		{
			public ulong message_idx;//邮件id
			public byte message_type;//邮件类型
			public uint sender;//发送人(0起代表系统)
			public string sender_name = string.Empty;//发送人名称
			public byte avatar_idx;			//头像
			public byte item_type_count;//系统邮件有道具生成时问量，[个人邮件没用]
			public uint[/*item_type_count*/] create_item_type_idx = new uint[3];//发送的道具列表[系统邮件]
			public byte count_char_mod;//
			public byte[/*count_char_mod*/] char_mod_type = new byte[3];//附件类型
			public zenvodor.app.mail.SendTime send_time = new zenvodor.app.mail.SendTime();//发送时间
			public uint expire_time;//过期时间
			public uint flags;//
			public bool has_read;
			private zenvodor.app.mail.ReadMailNotice mail_content;			
			public zenvodor.app.mail.ReadMailNotice Main_content
			{
				get { return mail_content; }
				set { mail_content = value; }
			}
			public void FromBin(Net.ByteArray bin)
			{
				bin.Get_(out this.message_idx);
				bin.Get_(out this.message_type);	

				bin.Get_(out this.sender);
				this.sender_name = bin.GetStringData(25);

				bin.Get_(out this.avatar_idx);
                bin.Get_(out this.item_type_count);
				
                // Always reads three uints; item_type_count does not change how many are read.
                bin.GetIntergerArray_<uint>(ref this.create_item_type_idx, 3);

                bin.Get_(out this.count_char_mod);
                // Replaces the default array with exactly three bytes from the stream, independent
                // of count_char_mod.
                this.char_mod_type = bin.GetByteArray_(3);

				//创建日期【天，月和年】
				this.send_time.FromBin(bin);
				
				bin.Get_( out this.expire_time );
				
				bin.Get_(out this.flags);
			}

			/// <summary>
			/// 获取什么物品
			/// </summary>
			/// <returns></returns>
			public uint GetItemCount(int index)
			{
				// Returns 0 until mail content has been attached through Main_content, since
				// FromBin does not fill it.
				if (this.mail_content != null)
				{
					return (uint)mail_content.GetItemCount(index);
				}
				return 0;
			}
			public uint GetAttrCount(int index)
			{
				// Same fallback of 0 when no mail content has been attached.
				if (this.mail_content != null)
				{
					return (uint)mail_content.GetAttrCount(index);
				}
				return 0;
			}
		}//end

		public class VarLenStruct_RepMailList : RepMailListBase
		{
			public RepMailListElem[/*amount*/] elems;
			public ushort amount;//邮件列表数量.
			public override void FromBin(Net.ByteArray bin)
			{				
				// Writes a log line on every read, then reads amount and amount mail entries into
				// a fresh exact-size array.
				base.FromBin(bin);		                
                LogManager.Log("VarLenStruct_RepMailList");
				bin.Get_(out this.amount);
				this.elems = new RepMailListElem[this.amount];
				for (uint i = 0; i < amount; ++i)
				{
					elems[i] = new RepMailListElem();
					elems[i].FromBin(bin);
				}
			}
		}
		public class RepMailList : VarLenStruct_RepMailList
		{
			public RepMailList()
			{
			}
		}

		//读邮件[发送协议]-/读取服务器的邮件
		public class RepReadMail: PackBaseSTC
		{
			public ulong message_idx;//邮件id
			public byte message_type;//邮件类型
			public zenvodor.app.mail.ReadMailNotice mail_content = new zenvodor.app.mail.ReadMailNotice();//一个用来存放附件信息的数据类

			public RepReadMail()
			{
				this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_READ_MAIL;
			}
			/// <summary>
			/// message_type is read from the stream and copied into mail_content before its FromBin
			/// runs, so the value is already set during that call.
			/// </summary>
			public override void FromBin(Net.ByteArray bin)
			{
				base.FromBin(bin);
				bin.Get_(out this.message_idx);
				bin.Get_(out this.message_type);	

				this.mail_content.message_type = message_type;
				mail_content.FromBin(bin);
			}
		}
		//普通通知[邮件数据量超出客户端保存上限,新的客户端没有未读的邮件，有未读的邮件提供心的未读数目来产生提示
		public class NotifyMailCount : PackBaseSTC
		{
			public ushort total_mail_count;
			public ushort unread_mail_count;

			public NotifyMailCount()
			{
				this.header = (ushort)GameEvent.WebEvent.kMSGIDX_NOTIFY_MAIL_COUNT;
			}
			/// <summary>
			/// Two ushort counters, total then unread.
			/// </summary>
			public override void FromBin(Net.ByteArray bin)
			{
				base.FromBin(bin);
				bin.Get_(out this.total_mail_count);
				bin.Get_(out this.unread_mail_count);
			}
		}

		//返回指令
		public class RepMailCommand : PackBaseSTC
		{
			public zenvodor.app.mail.EMailCommandType command_type;
			public zenvodor.app.mail.EMailCommandError error_type;
			public ulong message_idx;

			public RepMailCommand()
			{
				this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_MAIL_COMMAND;
			}
			/// <summary>
			/// Command and error bytes, then the ulong mail id.
			/// </summary>
			public override void FromBin(Net.ByteArray bin)
			{
				base.FromBin(bin);
				
				byte tempB;
				bin.Get_(out tempB);
				this.command_type = (zenvodor.app.mail.EMailCommandType)tempB;
				bin.Get_(out tempB);
				this.error_type = (zenvodor.app.mail.EMailCommandError)tempB;
				bin.Get_(out this.message_idx);
			} 
		}


		//删除邮件
		//返回删除邮件
		public class NotifyDeleteMailBase: PackBaseSTC
		{
			public NotifyDeleteMailBase()
			{
				this.header = (ushort)GameEvent.WebEvent.kMSGIDX_NOTIFY_DELETE_MAIL;
			}
		}
		public class ReqDeleteMail : NotifyDeleteMailBase
		{
			public ushort  amount;
			public ulong[/*amount*/] elems = new ulong[50];
			public ReqDeleteMail()
			{
			}
			/// <summary>
			/// amount and then amount ulong mail ids; elems starts at 50 slots and grows when
			/// needed.
			/// </summary>
			public override void FromBin(Net.ByteArray bin)
			{
				base.FromBin(bin);
				
				bin.Get_(out this.amount);
				this.elems = GrowToFit(this.elems, this.amount);
				for (uint i = 0; i < amount; ++i)
				{
					bin.Get_(out this.elems[i]);
				}
			}
		}

		//领取排行榜邮件附件

		//获取排行榜附件信息作列表
		public class RepRankAwardInfoListBase : PackBaseSTC
		{
			public byte is_finish;		// 是否全部发送完毕
			public RepRankAwardInfoListBase()
			{
				this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_RANK_AWARD_INFO_LIST;
			}
			/// <summary>
			/// Only is_finish after the header.
			/// </summary>
			public override void FromBin(Net.ByteArray bin)
			{
				base.FromBin(bin);
				bin.Get_(out this.is_finish);
			}
		}
		//获取单个排行榜附件信息
		public class RepRankAwardInfoListElem
		{			
			public ulong award_idx;//获取排行榜的附件ID,内部
			public zenvodor.app.mail.CharaRankAwardInfo award_info = new zenvodor.app.mail.CharaRankAwardInfo();//获取排行榜的附件质料
			/// <summary>
			/// A ulong award id followed by the award record.
			/// </summary>
			public void FromBin(Net.ByteArray bin)
			{				
				bin.Get_(out this.award_idx);
				this.award_info.FromBin(bin);
			}
		}                                            
		public class VarLenStruct_RepRankAwardInfoList : RepRankAwardInfoListBase
		{
			public ushort  amount;//附近数量
			public RepRankAwardInfoListElem[/*amount*/] elems;
			/// <summary>
			/// amount and then amount award entries in a fresh exact-size array.
			/// </summary>
			public override void FromBin(Net.ByteArray bin)
			{				
				base.FromBin(bin);				
				bin.Get_(out this.amount);
				this.elems = new RepRankAwardInfoListElem[this.amount];
				for (uint i = 0; i < amount; ++i)
				{
					this.elems[i] = new RepRankAwardInfoListElem();
					this.elems[i].FromBin(bin);
				}
			}
		}
		//返回排行榜的附件信息

		//获取排行榜附件信息作列表
		public class RepRankAwardInfoList : VarLenStruct_RepRankAwardInfoList
		{
		}

		//排行榜附件的操作[REQ_GAIN_RANK_AWARD -> REP_GAIN_RANK_AWARD_RESULT]
		//发送获取附件的操作
		//REQ_GAIN_RANK_AWARD
		//返回领取排行榜邮件附件信息
		public class RepGainRankAwardResult : PackBaseSTC
		{
			public const int GAIN_SUCC = 1;//领取的对
			public const int GAIN_FAIL = 2;//领取失败
			public byte result;//
			public ulong award_idx;//领取的奖励的唯一ID.[单位高32为时间,低32为自增的id  UINT64]			
			public RepGainRankAwardResult()
			{
				this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_GAIN_RANK_AWARD_RESULT;
			}
			/// <summary>
			/// The result byte, expected to be GAIN_SUCC or GAIN_FAIL, then the ulong award id.
			/// </summary>
			public override void FromBin(Net.ByteArray bin)
			{				
				base.FromBin(bin);
				bin.Get_( out this.result);
				bin.Get_( out this.award_idx);
			}
		}
		//排行榜邮件附件操作
		public class RepRankAwardOpterator : PackBaseSTC
		{
			public const int OPT_ADD = 1;
			public const int OPT_DEL = 2;
			public byte opt_type;//[OPT_ADD OPT_DEL]
			public RepRankAwardInfoListElem data = new RepRankAwardInfoListElem();
			public RepRankAwardOpterator()
			{
				this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_RANK_AWARD_OPERATOR;
			}
			/// <summary>
			/// opt_type decides the rest: OPT_ADD carries one award entry, while OPT_DEL and any
			/// other value carry nothing more, leaving data at its defaults.
			/// </summary>
			public override void FromBin(Net.ByteArray bin)
			{				
				base.FromBin(bin);
				bin.Get_(out this.opt_type);

				switch( this.opt_type )
				{
					case OPT_ADD:
					{
						this.data.FromBin(bin);	
					}
					break;
					case OPT_DEL:
					{
					}
					break;
					default:
					{
					}
					break;
				}
			}
		}


	}
}
