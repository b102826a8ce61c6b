/*
 * Builds the binary request messages the client sends to the server, one nested class per message,
 * each deriving from PackBaseCTS. A caller creates a message, whose constructor stamps the message
 * id, fills its public fields, and calls ToBin to get the bytes to send. The id comes either from
 * assigning header a ushort, often one of the constants declared here, or from calling SetHeader
 * with a WebEvent value. Each ToBin puts base.ToBin() into a fresh Net.ByteArray first and then
 * appends fields in a fixed order, which can differ from declaration order and is what the server
 * reads by position. Enum fields are mostly narrowed to a byte, nested structures add their own
 * ToBin output, and variable-length parts carry a count that the caller must keep consistent with
 * the data.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using zenvodor.app;
using zenvodor.app.scene;
using zenvodor.app.item;
using zenvodor.app.unit;
using zenvodor.app.team;
using zenvodor.app.achievement;
using zenvodor.app.activity;
using zenvodor.app.rank;
using zenvodor.app.chat;
using zenvodor.app.award;
using zenvodor.app.rune;
using static GameEvent;
namespace zenvodor.protocol
{
    /// <summary>
    /// 客户端->服务器的消息
    /// </summary>
    public partial class c2ss
    {
        /// <summary>
        /// 场景号资源加载完成
        /// </summary>
        public const ushort kMSGIDX_SCENE_RES_LOADED = 5001;
        /// <summary>
        /// 调试命令请求
        /// </summary>
        public const ushort kMSGIDX_DEBUG_COMMAND = 5002;
        /// <summary>
        /// 请求切场
        /// </summary>
        public const ushort kMSGIDX_REQ_TRANSFER = 5004;
        /// <summary>
        /// 请求改变城市XLS编号
        /// </summary>
        public const ushort kMSGIDX_REQ_CHANE_CITY = 5016;
        /// <summary>
        /// 请求角色名称列表
        /// </summary>
        public const ushort kMSGIDX_REQ_CHAR_NAME_LIST = 5020;
        /// <summary>
        /// 请求在线领取的物品
        /// </summary>
        public const ushort kMSGIDX_REQ_ONLINE_RECEIVE_AWARDS = 5130;
        /// <summary>
        /// 请求在自选商品商店进行购买商品
        /// </summary>
        public const ushort kMSGIDX_REQ_MALL_BUY_TYPE = 5110;
        /// <summary>
        /// 购买体力
        /// </summary>
        public const ushort kMSGIDX_REQ_BUY_PHYSICAL = 5080;
        /// <summary>
        /// 请求副本通关情况
        /// </summary>
        public const ushort kMSGIDX_REQ_INSTANCE_PASS_INFO = 5301;
        /// <summary>
        /// 请求客户端刷新当前副本的复活次数
        /// </summary>
        public const ushort kMSGIDX_REQ_GLOBAL_REFLASH_SCENE_INFO = 5302;

        /// <summary>
        /// Id that ReqRankObj assigns as its header for ranking-list requests.
        /// </summary>
        public const ushort kMSGIDX_REQ_RANK_OBJ = 5600;

        /// <summary>
        /// 请求领取公告邮件的附件
        /// </summary>
        public const ushort kMSGIDX_REQ_NOTICE_AWARD = 5160;
        /// <summary>
        /// 请求公告消息列表数据
        /// </summary>
        public const ushort kMSGIDX_REQ_GET_CHAR_NOTICE_LIST = 5161;
        /// <summary>
        /// 请求邮件列表
        /// </summary>
        public const ushort kMSGIDX_REQ_MAIL_LIST = 5090;
        /// <summary>
        /// 请求阅读邮件
        /// </summary>
        public const ushort kMSGIDX_REQ_READ_MAIL = 5091;
        /// <summary>
        /// //请求领取邮件附件
        /// </summary>
        public const ushort kMSGIDX_REQ_TAKE_MAIL = 5093;
        /// <summary>
        /// 请求删除指定邮件
        /// </summary>
        public const ushort kMSGIDX_REQ_DELETE_MAIL = 5094;
        /// <summary>
        /// 请求构造邮件数据
        /// </summary>
        public const ushort kMSGIDX_REQ_MAIL_TEST = 5095;

        /// <summary>
        /// 请求全局成就奖励列表
        /// </summary>
        public const ushort kMSGIDX_REQ_GLOBAL_TIME_RANK_AWARD_LIST = 5700;
        /// <summary>
        /// 领取全局成就的附件
        /// </summary>
        public const ushort kMSGIDX_REQ_GAIN_GLOBAL_TIME_RANK_AWARD = 5701;
        /// <summary>
        /// 构造一个全局成就奖励列表
        /// </summary>
        public const ushort kMSGIDX_REQ_TEST_CREATE_GLOBAL_TIEM_RANK_AWARD = 5709;
        /// <summary>
        /// 聊天
        /// </summary>
        public const ushort kMSGIDX_REQ_CHAT = 5003;

        /// <summary>
        /// 获取BAND初始聊天数据  获取缓存的聊天消息
        /// </summary>
        public const ushort kMSGIDX_REQ_CAR_BAND_CHAT_LIST = 5330;

        /// <summary>
        /// 发送服务器通知
        /// </summary>
        public const ushort kMSGIDX_REQ_NOTICE_SYSTEM = 5200;

        /// <summary>
        /// 请求战车场上角色的职业排名变化
        /// </summary>
        public const ushort kMSGIDX_REQ_CARRER_RANK_CHANGE = 5311;
        /// <summary>
        /// Id for the signature-settings request, used by reqSignName, which passes this ushort
        /// constant to SetHeader rather than a WebEvent value.
        /// </summary>
        public const ushort kMSGIDX_REQ_SIGN_NAME_SETTINGS = 5012;
        /// <summary>
        /// Id for the name-change request, used by reqChamgeName, which passes it to SetHeader in
        /// the same way as the signature constant above.
        /// </summary>
        public const ushort kMSGIDX_REQ_CHANE_NAME = 5017;
        /// <summary>
        /// 漆改车身请求
        /// </summary>
        public const ushort KMSGIDX_REQ_PAINT_RACE_CAR = 5141;
        /// <summary>
        /// 进入游戏上传客户端配置文件
        /// </summary>
        public const ushort kMSGIDX_REQ_CLIENT_SETTINGS = 5010;

        /// <summary>
        /// 请求金币经验回收/转换
        /// </summary>
        public const ushort kMSGIDX_REQ_SAVE_MONEY_COUNT = 5611;

        #region 场景
        /// <summary>
        /// 场景号资源加载完成
        /// </summary>
        public class SceneResLoaded : PackBaseCTS
        {
            public SceneResLoaded()
            {
                // Only the header is sent.
                header = kMSGIDX_SCENE_RES_LOADED;
            }

            /// <summary>
            /// Adds nothing after the base bytes, so the message is exactly what base.ToBin
            /// returns.
            /// </summary>
            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                return bytes.GetData();
            }
        }

        /// <summary>
        /// 调试命令请求
        /// </summary>
        public class DebugCommand : PackBaseCTS
        {
            /// <summary>
            /// Number of bytes from content to send. It goes on the wire as a ushort ahead of those
            /// bytes.
            /// </summary>
            public ushort content_len;
            /// <summary>
            /// Fixed buffer that the caller fills from index 0. Bytes at or past content_len are
            /// not put on the wire.
            /// </summary>
            public byte[] content = new byte[401];

            public DebugCommand()
            {
                header = kMSGIDX_DEBUG_COMMAND;
            }

            /// <summary>
            /// Layout is the base bytes, the 2-byte length and then content_len single bytes,
            /// written one Put at a time. For example, content_len 3 sends the length field
            /// followed by content[0], content[1] and content[2], which is 5 bytes after the base.
            /// </summary>
            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put(content_len);
                // Only the first content_len bytes are sent. content_len must not exceed the
                // 401-byte buffer or indexing throws.
                for (ushort i = 0; i < content_len; i++)
                {
                    bytes.Put(content[i]);
                }
                return bytes.GetData();
            }

            /// <summary>
            /// 400 content bytes plus one spare byte gives the 401-byte buffer above.
            /// </summary>
            private enum ELimit : int
            {
                CONTENT_LIMIT = 400,
            }
        }

        /// <summary>
        /// 请求副本AI车辆信息
        /// </summary>
        public class ReqInsAICarInfo : PackBaseCTS
        {
            /// <summary>
            /// Template id of the car whose AI info is requested. It is written first, as a uint.
            /// </summary>
            public uint car_tmp_id;
            /// <summary>
            /// Number of AI cars requested. Because the field is a byte, it cannot exceed 255.
            /// </summary>
            public byte amount;
            /// <summary>
            /// Narrowed to its byte value and written last, after amount.
            /// </summary>
            public CompetitionType competition_type;

            /// <summary>
            /// The id comes from WebEvent cast to ushort rather than from the constants declared in
            /// this class.
            /// </summary>
            public ReqInsAICarInfo()
            {
                header = (ushort)WebEvent.kMSGIDX_REQ_INS_CAR_AI_INFO;
            }

            /// <summary>
            /// The body is 4 + 1 + 1 = 6 bytes after the base: car_tmp_id, then amount, then
            /// competition_type.
            /// </summary>
            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put(car_tmp_id);
                bytes.Put(amount);
                bytes.Put((byte)competition_type);
                return bytes.GetData();
            }
        }

        /// <summary>
        /// 请求切场
        /// </summary>
        public class ReqTransfer : PackBaseCTS
        {
            /// <summary>
            /// Target scene instance id. It is written after the scene type id even though it is
            /// declared before it.
            /// </summary>
            public ulong dst_scene_obj_idx;
            /// <summary>
            /// Written third, after both ids, through the bool overload of Put.
            /// </summary>
            public bool is_backup;
            /// <summary>
            /// This defaults to the main UI scene, so a transfer with nothing else set targets it.
            /// </summary>
            public uint dst_scene_type_idx = GlobalCacheValueManager.MainUISceneId;
            /// <summary>
            /// Created together with the message so that ToBin can call condition.ToBin directly.
            /// If the field is set to null, ToBin throws at that call.
            /// </summary>
            public EnterInstanceCondition condition = new EnterInstanceCondition();

            public ReqTransfer()
            {
                header = kMSGIDX_REQ_TRANSFER;
            }

            /// <summary>
            /// Wire order is the scene type id, the scene object id, the backup flag and then the
            /// condition's own bytes, which end the message.
            /// </summary>
            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put(dst_scene_type_idx);
                bytes.Put(dst_scene_obj_idx);
                bytes.Put(is_backup);
                bytes.Put(condition.ToBin());
                return bytes.GetData();
            }
        }

        /// <summary>
        /// 请求改变城市XLS编号
        /// </summary>
        public class ReqChangeCity : PackBaseCTS
        {
            /// <summary>
            /// City table id, sent as the only body field.
            /// </summary>
            public uint city_idx;

            public ReqChangeCity()
            {
                header = kMSGIDX_REQ_CHANE_CITY;
            }

            /// <summary>
            /// The body is a single 4-byte uint right after the base bytes.
            /// </summary>
            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put(city_idx);
                return bytes.GetData();
            }
        }

        /// <summary>
        /// 请求转盘
        /// </summary>
        public class ReqTurnTable : PackBaseCTS
        {
            /// <summary>
            /// This request has no body, so the WebEvent id alone identifies the turntable request.
            /// </summary>
            public ReqTurnTable()
            {
                header = (ushort)WebEvent.kMSGIDX_REQ_TURN_TABLE;
            }

            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                return bytes.GetData();
            }
        }
        #endregion

        #region 一期活动
        /// <summary>
        /// 全服cost积分礼包奖励
        /// </summary>
        public class ReqAwardCostGift : PackBaseCTS
        {
			public ReqAwardCostGift() 
			{
				header = (ushort)WebEvent.kMSGIDX_REQ_AWACD_COST_GIFT;
			}

			/// <summary>
			/// Writes nothing after the base bytes.
			/// </summary>
			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
                return bytes.GetData();
			}
        }

        /// <summary>
        /// Body-less request that the server tells apart only by its WebEvent header.
        /// </summary>
        public class ReqReceiveVipCardReward : PackBaseCTS
        {
			public ReqReceiveVipCardReward() 
			{
				header = (ushort)WebEvent.kMSGIDX_REQ_RECEIVE_VIP_CARD_REWARD;
			}

			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
                return bytes.GetData();
			}
        }        
        /// <summary>
        /// 领取对应的活动奖励
        /// </summary>
        public class ReqActiveAward : PackBaseCTS
        {
			/// <summary>
			/// Rule selector sent as one byte, so only values 0 to 255 can be expressed.
			/// </summary>
			public byte rule;

            public ReqActiveAward()
            {
				// Sets the id by passing the WebEvent value to SetHeader instead of assigning
				// header directly.
				SetHeader(WebEvent.kMSGIDX_ACTIVE_AWARD);
			}

			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
				bytes.Put(rule);
                return bytes.GetData();
			}
        }
        /// <summary>
        /// 活动系统字段测试
        /// </summary>
        public class ReqActiveTest : PackBaseCTS
        {
			/// <summary>
			/// Narrowed to a byte in ToBin, so only enum values in 0 to 255 reach the server
			/// unchanged.
			/// </summary>
			public ActiveType type;
			/// <summary>
			/// Test value, sent as a 4-byte uint after the type byte.
			/// </summary>
			public uint value;
            public ReqActiveTest()
            {
				SetHeader(WebEvent.kMSGIDX_REQ_ACTIVE_TEST);
			}
			public override byte[] ToBin()
			{
               var  bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
				bytes.Put((byte)type);
				bytes.Put(value);
				return bytes.GetData();
			}
        }
        /// <summary>
        /// 请求领取礼包码的奖励
        /// </summary>
        public class ReqActiveCodePrize : PackBaseCTS
        {
			/// <summary>
			/// Gift code text. ToBin writes it together with codeLen, and the two must describe the
			/// same code.
			/// </summary>
			public string code;
			/// <summary>
			/// Defaults to 0. With the + 1 in ToBin that gives a 1-byte slot, so codeLen has to be
			/// set before sending any real code.
			/// </summary>
			public uint codeLen = 0;
            public ReqActiveCodePrize()
            {
				SetHeader(WebEvent.kMSGIDX_REQ_GET_ACTIVE_CODE_PRIZE);
			}
			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
				// The code goes into a slot of codeLen + 1 bytes. For example, an 8-character code
				// with codeLen 8 gets 9 bytes, leaving room for a terminator. codeLen must be set
				// to match code.
				bytes.Put(code, ((int)codeLen + 1));
				return bytes.GetData();
			}
        }

        /// <summary>
        /// Body-less request: only the base bytes are sent.
        /// </summary>
        public class ReqTotalOfferRewardTimes : PackBaseCTS
        {
			public ReqTotalOfferRewardTimes() 
			{
				header = (ushort)WebEvent.kMSGIDX_REQ_TOTAL_OFFER_REWARD_TIMES;
			}

			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
                return bytes.GetData();
			}
        }
        #endregion

        //////////////////////////////////////////////////////////////////////////
        #region 物品系统
        
        /// <summary>
        /// 请求使用物品    
        ///     物品使用目标只允许是用户
        ///     一次请求只允许使用一种物品，但是可以使用一种物品的多个实例
        /// </summary>
        public class ItemUse : PackBaseCTS
        {
            /// <summary>
            /// 物品容器分类
            /// </summary>
            public byte group = 0;
            /// <summary>
            /// 使用物品源索引
            /// </summary>
            public ushort slot_id = 0;
            /// <summary>
            /// 使用的个数
            /// </summary>
            public ushort count;
            /// <summary>
            /// 使用目标列表
            /// </summary>
            public UseDstObject dst_object = new UseDstObject();

            #region 方法
            /// <summary>
            /// The item-use id is set through SetHeader from WebEvent.
            /// </summary>
            public ItemUse()
            {
                SetHeader(WebEvent.kMSGIDX_REQ_ITEM_USE);
            }

            /// <summary>
            /// The body is the group byte, the slot ushort and the count ushort, followed by
            /// whatever dst_object.ToBin produces. dst_object is created with the message, so it
            /// needs no setup unless it is replaced.
            /// </summary>
            public override byte[] ToBin()
            {
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
                bytes.Put(group);
                bytes.Put(slot_id);
                bytes.Put(count);
                bytes.Put(dst_object.ToBin());
                return bytes.GetData();
            }
            #endregion
        }

        /// <summary>
        /// 装备请求
        /// </summary>
        public class ItemEquip : PackBaseCTS
        {
            /// <summary>
            /// 目标的动态数据id
            /// </summary>
            public UnitID src_unit_id;
            /// <summary>
            /// 目标的的物品源容器
            /// </summary>
            public ItemGroupID scr_group;
            /// <summary>
            /// 目标的物品源索引
            /// </summary>
            public ushort scr_index = 0;

            /// <summary>
            /// 角色唯一ID
            /// </summary>
            public UnitID dst_unit_id;
            /// <summary>
            /// 卸装备到达的容器
            /// </summary>
            public ItemGroupID dst_group;
            /// <summary>
            /// 卸装备到达的索引
            /// </summary>
            public ushort dst_index = 0;

            #region 方法
            public ItemEquip()
            {
                SetHeader(WebEvent.kMSGIDX_REQ_ITEM_EQUIP);
            }

            /// <summary>
            /// Source and destination are written in the same shape: unit id bytes, group narrowed
            /// to a byte, then index as a ushort. The source comes first and the destination
            /// second.
            /// </summary>
            public override byte[] ToBin()
            {
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
                bytes.Put(src_unit_id.ToBin());
                bytes.Put((byte)scr_group);
                bytes.Put(scr_index);
                bytes.Put(dst_unit_id.ToBin());
                bytes.Put((byte)dst_group);
                bytes.Put(dst_index);
                return bytes.GetData();
            }
            #endregion
        }

        /// <summary>
        /// 卸装备请求
        /// </summary>
        public class ItemUnladeEquip : PackBaseCTS
        {
            /// <summary>
            /// 角色的动态数据id
            /// </summary>
            public UnitID src_unit_id;
            /// <summary>
            /// 物品源容器，只允许使用角色容器
            /// </summary>
            public ItemGroupID scr_group;
            /// <summary>
            /// 物品源索引
            /// </summary>
            public ushort scr_index = 0;

            /// <summary>
            /// 角色唯一ID
            /// </summary>
            public UnitID dst_unit_id;
            /// <summary>
            /// 卸装备到达的容器
            /// </summary>
            public ItemGroupID dst_group;
            /// <summary>
            /// 卸装备到达的索引
            /// </summary>
            public ushort dst_index = 0;

            #region 方法
            public ItemUnladeEquip()
            {
                SetHeader(WebEvent.kMSGIDX_REQ_ITEM_UNEQUIP);
            }

            /// <summary>
            /// Uses the same wire layout as ItemEquip. Only the header differs, so the server can
            /// tell equip from unequip only by the message id.
            /// </summary>
            public override byte[] ToBin()
            {
				var bytes = new Net.ByteArray();
				 bytes.Put(base.ToBin());
                bytes.Put(src_unit_id.ToBin());
                bytes.Put((byte)scr_group);
                bytes.Put(scr_index);
                bytes.Put(dst_unit_id.ToBin());
                bytes.Put((byte)dst_group);
                bytes.Put(dst_index);
                return  bytes.GetData();
            }
            #endregion
        }

        /// <summary>
        /// 请求部件升级
        /// </summary>
        public class ItemLevelUp : PackBaseCTS
        {
            /// <summary>
            /// 角色id
            /// </summary>
            public UnitID unit_id;
            /// <summary>
            /// 原部件容器分组
            /// </summary>
            public ItemGroupID group_id;
            /// <summary>
            /// 原部件所在位置
            /// </summary>
            public ushort index = 0;
            /// <summary>
            /// 消耗部件容器分组
            /// </summary>
            public ItemGroupID consume_group;
            /// <summary>
            /// 消耗部件所在位置
            /// </summary>
            public ushort consume_index = 0;

			#region 方法
			public ItemLevelUp()
			{
				SetHeader(WebEvent.kMSGIDX_REQ_ITEM_LEVELUP);
			}

			/// <summary>
			/// Layout is the unit id bytes, source group byte, source index ushort, consume group
			/// byte and consume index ushort. That covers one upgraded part and one consumed part
			/// per request.
			/// </summary>
			public override byte[] ToBin()
		   {
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
				bytes.Put(unit_id.ToBin());
				bytes.Put((byte)group_id);
				bytes.Put(index);
				bytes.Put((byte)consume_group);
				bytes.Put(consume_index);
				return bytes.GetData();
			}
			#endregion
        }

        /// <summary>
        /// 请求部件的合成、拆分、重铸
        /// </summary>
        public class ItemCompose : PackBaseCTS
        {
            /// <summary>
            /// Operation kind, narrowed to a byte and written as the first body byte, before the
            /// unit id.
            /// </summary>
            public PartActionTypeLevelUpType levelup_type;
            /// <summary>
            /// 角色id  传 uint64.max
            /// </summary>
            public UnitID unit_id;
            /// <summary>
            /// 原部件容器分组
            /// </summary>
            public ItemGroupID group;
            /// <summary>
            /// 原部件所在位置
            /// </summary>
            public ushort index = 0;
            /// <summary>
            /// 消耗部件容器分组
            /// </summary>
            public ArrayList list;

			#region 方法
			public ItemCompose()
			{
				SetHeader(WebEvent.kMSGIDX_REQ_ITEM_COMPOSE);
			}

			/// <summary>
			/// The fixed part goes out first: levelup type byte, unit id bytes, group byte and
			/// index ushort. For example, two consumed parts then add a 2-byte count and 2 × 5 = 10
			/// bytes.
			/// </summary>
			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
				bytes.Put((byte)levelup_type);
				bytes.Put(unit_id.ToBin());
				bytes.Put((byte)group);
				bytes.Put(index);
				// list must be non-null. Each entry is cast with as, so a non-PartsCompostElem
				// entry becomes null and throws on access.
				bytes.Put((ushort)list.Count);
                for (var i = 0; i < list.Count; ++i)
                {
                    // Each element goes out as group byte, slot ushort and count ushort, 5 bytes
                    // in total.
                    var info = list[i] as PartsCompostElem;
                    bytes.Put((byte)info.consume_part_group_idx);
                    bytes.Put(info.consume_part_slot_idx);
                    bytes.Put(info.count);
                }
				return bytes.GetData();
			}
			#endregion
        }

        /// <summary>
        /// Plain holder for one consumed part in ItemCompose.list. It has no ToBin of its own, so
        /// ItemCompose writes its fields one by one.
        /// </summary>
        public class PartsCompostElem
        {
            /// <summary>
            /// 消耗部件容器分组
            /// </summary>
            public ItemGroupID consume_part_group_idx;
            /// <summary>
            /// 消耗部件所在位置
            /// </summary>
            public ushort consume_part_slot_idx = 0;
            /// <summary>
            /// How many of this part are consumed, sent as a ushort after the slot index.
            /// </summary>
            public ushort count = 0;
        }

        /// <summary>
        /// 请求主线物品升级
        /// </summary>
        public class ItemMainThingLevelUp : PackBaseCTS
        {
            /// <summary>
            /// Written first in the body, through its own ToBin.
            /// </summary>
            public UnitID unit_id;
            /// <summary>
            /// 原装备容器分组
            /// </summary>
            public ItemGroupID group_id;
            /// <summary>
            /// 原装备所在位置
            /// </summary>
            public ushort index = 0;
            /// <summary>
            /// Item table id, sent as a uint after the slot index.
            /// </summary>
            public uint item_idx = 0;
            /// <summary>
            /// Upgrade kind, stored as a raw byte rather than an enum and written last.
            /// </summary>
            public byte levelup_type;
            /// <summary>
            /// 消耗部件容器分组
            /// </summary>
            public ArrayList list = new ArrayList();

			#region 方法
			public ItemMainThingLevelUp()
			{
				SetHeader(WebEvent.kMSGIDX_REQ_MAIN_THING_LEVELUP);
			}

			/// <summary>
			/// Layout is the unit id bytes, group byte, index ushort, item_idx uint and
			/// levelup_type byte.
			/// </summary>
			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
				bytes.Put(unit_id.ToBin());
				bytes.Put((byte)group_id);
				bytes.Put(index);
				// The list field is never serialized; only these five fields go out.
				bytes.Put(item_idx);
				bytes.Put(levelup_type);
				return bytes.GetData();
			}
			#endregion
        }

        /// <summary>
        /// 请求物品的创造
        /// </summary>
        public class ItemCreate : PackBaseCTS
        {
            /// <summary>
            /// 原装备容器分组
            /// </summary>
            public ItemGroupID group;
            /// <summary>
            /// 原装备所在位置
            /// </summary>
            public ushort index = 0;
            /// <summary>
            /// 表ID
            /// </summary>
            public uint item_type = 0;
            /// <summary>
            /// 数量
            /// </summary>
            public uint count = 0;

			#region 方法
			public ItemCreate()
			{
				SetHeader(WebEvent.kMSGIDX_REQ_ITEM_CREATE);
			}

			/// <summary>
			/// The body is 1 + 2 + 4 + 4 = 11 bytes: group byte, index ushort, item_type uint and
			/// count uint.
			/// </summary>
			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
				bytes.Put((byte)group);
				bytes.Put(index);
				bytes.Put(item_type);
				bytes.Put(count);
				return bytes.GetData();
			}
			#endregion
        }

        /// <summary>
        /// 请求服务器出售装备，数据检查后，通知DB物品数减一,扣钱
        /// </summary>
        public class ReqItemSell : PackBaseCTS
        {
            /// <summary>
            /// Container group of the item being sold, narrowed to a byte.
            /// </summary>
            public ItemGroupID group;
            /// <summary>
            /// Slot index inside that group.
            /// </summary>
            public ushort index = 0;
            /// <summary>
            /// Item table id, sent as a uint after the slot index.
            /// </summary>
            public uint item_idx = 0;
            /// <summary>
            /// Number to sell, sent as a ushort. ItemCreate sends its count as a uint instead.
            /// </summary>
            public ushort item_count = 0;

			#region 方法
			public ReqItemSell()
			{
				SetHeader(WebEvent.kMSGIDX_REQ_ITEM_SELL);
			}

			/// <summary>
			/// The body is 1 + 2 + 4 + 2 = 9 bytes, in declaration order.
			/// </summary>
			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
				bytes.Put((byte)group);
				bytes.Put(index);
				bytes.Put(item_idx);
				bytes.Put(item_count);
				return bytes.GetData();
			}
			#endregion
        }
        //////////////////////////////////////////////////////////////////////////
        #region 道具合成

        public class ReqItemComposeElem
        {
            /// <summary>
            /// Slot index of one material stack.
            /// </summary>
            public ushort index = 0;
            /// <summary>
            /// Amount taken from that stack.
            /// </summary>
            public ushort item_count = 0;
        }

        /// <summary>
        /// 请求物品合成
        /// </summary>
        public class ReqItemCompose : PackBaseCTS
        {
            /// <summary>
            /// Compose rule id, written first as a uint.
            /// </summary>
            public uint rule_id = 0;
            /// <summary>
            /// Written as a ushort directly after rule_id, separately from the length of infoList.
            /// </summary>
            public ushort count = 0;
            /// <summary>
            /// Null by default. ToBin checks for null and then writes only rule_id and count.
            /// </summary>
            public List<ReqItemComposeElem> infoList = null;

            #region 方法
            public ReqItemCompose()
            {
                SetHeader(WebEvent.kMSGIDX_REQ_ITEM_COMPOSE_MATER);
            }

            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put(rule_id);
                bytes.Put(count);
                // A null or empty infoList writes no count field at all, so the message ends after
                // count. It does not send a zero count.
                ushort length = null != infoList ? (ushort)infoList.Count : (ushort)0;
                if (null != infoList && length > 0)
                {
                    // The list length is written only here, ahead of the pairs, and each pair adds
                    // 4 bytes. For example, 3 elements add 2 + 3 × 4 = 14 bytes after count.
                    bytes.Put(length);
                    for (int i = 0; i < length; i++)
                    {
                        // A null entry in infoList throws when its fields are read here.
                        ReqItemComposeElem elem = infoList[i];
                        bytes.Put(elem.index);
                        bytes.Put(elem.item_count);
                    }
                }
                return bytes.GetData();
            }
            #endregion
        }

        #endregion



        #endregion
        //////////////////////////////////////////////////////////////////////////
        #region 任务
        /// <summary>
        /// 请求领取任务奖励

        /// </summary>
        public class ReqGetTaskAward : PackBaseCTS
        {
            public uint id = 0;
            /// <summary>
            /// 任务分类
            /// </summary>
            public byte task_type;
            /// <summary>
            /// 列表序号
            /// </summary>
            public byte pos = 0;

			#region 方法
			public ReqGetTaskAward()
			{
				SetHeader(WebEvent.kMSGIDX_REQ_GET_TASK_AWARD);
			}

			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
				// id is not written; the server sees only task_type and pos.
				bytes.Put(task_type);
				// pos is a byte, so list positions above 255 cannot be sent.
				bytes.Put(pos);
				return bytes.GetData();
			}
			#endregion
        }

        /// <summary>
        /// 客户端请求测试的任务
        /// </summary>
        public class ReqTaskTest : PackBaseCTS
        {
            public uint task_id = 0;
            public uint progress_count = 0;
            /// <summary>
            /// 任务类型
            /// </summary>
            public byte task_type;
            #region 方法
            public ReqTaskTest()
            {
                SetHeader(WebEvent.kMSGIDX_REQ_TASK_TEST);
            }

            /// <summary>
            /// task_type is written first even though it is declared last, followed by task_id and
            /// progress_count: 1 + 4 + 4 = 9 bytes.
            /// </summary>
            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put(task_type);
                bytes.Put(task_id);
                bytes.Put(progress_count);
                return bytes.GetData();
            }
            #endregion
        }
        #endregion

        //////////////////////////////////////////////////////////////////////////
        #region 角色
        /// <summary>
        /// 请求选择出战车辆
        /// </summary>
        public class ReqSelectRaceCar : PackBaseCTS
        {
			public ReqSelectRaceCar()
			{
				header = (ushort)WebEvent.kMSGIDX_REQ_SELECT_RACE_CAR;
			}
			/// <summary>
			/// Car id as an 8-byte ulong. It is declared after the constructor but is still written
			/// straight after the base bytes.
			/// </summary>
			public ulong car_idx = 0;
			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
			    bytes.Put(base.ToBin());
				bytes.Put(car_idx);
				return bytes.GetData();
			}
        }

        /// <summary>
        /// 请求查询背包
        /// </summary>
        public class ReqQueryItemBag : PackBaseCTS
        {
            #region 方法
            public ReqQueryItemBag()
            {
                SetHeader(WebEvent.kMSGIDX_REQ_ITEM_QUERYBAG);
            }

            /// <summary>
            /// Body-less request: only the base bytes are sent.
            /// </summary>
            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                return bytes.GetData();
            }
            #endregion
        }

        /// <summary>
        /// 设置跑车女郎
        /// </summary>
        public class ReqSelectCarGirl : PackBaseCTS
        {
            /// <summary>
            /// 女郎类别表ID
            /// </summary>
            public uint girl_id;
            #region 方法
            public ReqSelectCarGirl()
            {
                SetHeader(WebEvent.kMSGIDX_REQ_SELECT_CAR_GIRL);
            }
            
            /// <summary>
            /// The body is the 4-byte girl_id alone.
            /// </summary>
            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put(girl_id);
                return bytes.GetData();
            }
            #endregion
        }

        /// <summary>
        /// One message for several car-girl operations. opt_type selects the operation, and every
        /// field is sent whether or not that operation uses it.
        /// </summary>
        public class ReqOperatorCarGirl : PackBaseCTS
        {
            public byte opt_type = 0;
            public uint girl_id;
            public ItemGroupID group;
            public ushort index = 0;
            public ushort rose_count = 0;

        #region 方法
            public ReqOperatorCarGirl()
            {
                SetHeader(WebEvent.kMSGIDX_REQ_OPERATOR_CAR_GIRL);
            }
            
            /// <summary>
            /// The body is 1 + 4 + 1 + 2 + 2 = 10 bytes: opt_type, girl_id, group byte, index and
            /// rose_count.
            /// </summary>
            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put(opt_type);
                bytes.Put(girl_id);
                bytes.Put((byte)group);
                bytes.Put(index);
                bytes.Put(rose_count);
                return bytes.GetData();
            }
        #endregion
        }

        /// <summary>
        /// 购买跑车女郎
        /// </summary>
        public class ReqBuyCarGirl : PackBaseCTS
        {
            public uint girl_idx;
            public ushort times;

            #region 方法
            /// <summary>
            /// Sets both fields to 0 explicitly, which is the same as their default values.
            /// </summary>
            public ReqBuyCarGirl()
            {
                SetHeader(WebEvent.kMSGIDX_REQ_BUY_CAR_GIRL);
                girl_idx = 0;
                times = 0;
            }
            
            /// <summary>
            /// The body is girl_idx as a uint followed by times as a ushort, 6 bytes.
            /// </summary>
            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put(girl_idx);
                bytes.Put(times);
                return bytes.GetData();
            }
            #endregion
        }

        /// <summary>
        /// 请求开宝箱
        /// </summary>
        public class ReqOpenIndiana : PackBaseCTS
        {
            public zenvodor.app.treasure.TreasureModeType type;

			#region 方法
			public ReqOpenIndiana()
			{
				SetHeader(WebEvent.kMSGIDX_REQ_GET_TREASURE);
			}
			
			/// <summary>
			/// The treasure mode, narrowed to a byte, is the only body byte.
			/// </summary>
			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
				bytes.Put((byte)type);
				return bytes.GetData();
			}
			#endregion
        }

        /// <summary>
        /// 请求分解物品
        /// </summary>
        public class ReqSeparate : PackBaseCTS
        {
			#region 字段
			public uint rule_idx = 0;
			/// <summary>
			/// Defaults to the inventory warehouse group, so callers only set it when the item sits
			/// elsewhere.
			/// </summary>
			public ItemGroupID group = ItemGroupID.ITEM_STORAGE_TYPE_INVENTORY_WAREHOUSE;
			public ushort index = 0;
			#endregion

			#region 方法
			public ReqSeparate()
			{
				// This class uses the OPEN_INDIANA id, while ReqOpenIndiana uses GET_TREASURE; the
				// two headers are paired crosswise as written.
				SetHeader(WebEvent.kMSGIDX_REQ_OPEN_INDIANA);
			}

			/// <summary>
			/// The body is rule_idx uint, group byte and index ushort, 7 bytes.
			/// </summary>
			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
				bytes.Put(rule_idx);
				bytes.Put((byte)group);
				bytes.Put(index);
				return bytes.GetData();
			}
			#endregion
        }

        #endregion

        //////////////////////////////////////////////////////////////////////////
        #region 成就
        /// <summary>
        /// 请求领取成就奖励
        /// </summary>
        public class ReqGetAchievementAward : PackBaseCTS
        {
            public AchievementType achievement_type;
            /// <summary>
            /// 领取到第几档奖励（从 0 开始）
            /// </summary>
            public byte award_progress = 0;
			#region 方法
			public ReqGetAchievementAward()
			{
				SetHeader(WebEvent.kMSGIDX_REQ_GET_ACHIEVEMENT_AWARD);
			}

			/// <summary>
			/// Two body bytes: the achievement type, then the zero-based reward tier.
			/// </summary>
			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
				bytes.Put((byte)achievement_type);
				bytes.Put(award_progress);

				return bytes.GetData();
			}
			#endregion
        }

        /// <summary>
        /// 客户端请求测试的成就
        /// </summary>
        public class ReqAchievementTest : PackBaseCTS
        {
            public AchievementType achievement_type;
            public uint progress_count = 0;
			#region 方法
			public ReqAchievementTest()
			{
				SetHeader(WebEvent.kMSGIDX_REQ_ACHIEVEMENT_TEST);
			}

			/// <summary>
			/// The body is the type byte followed by progress_count as a uint, 5 bytes.
			/// </summary>
			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
				bytes.Put((byte)achievement_type);
				bytes.Put(progress_count);

				return bytes.GetData();
			}
			#endregion
        }
        #endregion
        //////////////////////////////////////////////////////////////////////////
        #region 会员礼包
        /// <summary>
        /// 请求领取会员礼包
        /// </summary>
        public class ReqReceiveVIPPresent : PackBaseCTS
        {
            /// <summary>
            /// 把下标idx对应的二进制位置为1，表示已领取
            /// </summary>
            public ulong reward_flag;
        #region 方法

			public ReqReceiveVIPPresent()
			{
				SetHeader(WebEvent.kMSGIDX_REQ_RECEIVE_VIP_PRESENT);
			}

			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
				// The whole 64-bit mask goes out as one ulong. For example, marking entries 0 and
				// 2 gives 1 + 4 = 5.
				bytes.Put(reward_flag);

				return bytes.GetData();
			}
        #endregion
        }
        #endregion
        //////////////////////////////////////////////////////////////////////////
        #region 驾驶等级
        public class ReqDriveLevel : PackBaseCTS
        {
            public DriveLevelOptType opt_type;
            public DriveType drive_type;
            /// <summary>
            /// opt_type=1 时使用。如为0，则根据消耗计算提升等级。
            /// </summary>
            public byte level = 0;
			public ReqDriveLevel()
			{
				SetHeader(WebEvent.kMSGIDX_REQ_DRIVE_LEVEL);
			}

			/// <summary>
			/// Three body bytes in declaration order. level is sent even when opt_type does not use
			/// it.
			/// </summary>
			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
				bytes.Put((byte)opt_type);
				bytes.Put((byte)drive_type);
				bytes.Put(level);
				return bytes.GetData();
			}
        }
        #endregion
        #region 车队
        /// <summary>
        /// Single message for many car-team actions. event_type decides which of the fields below
        /// are written, and the others are ignored for that event. Because every body is padded to
        /// the same size, the server can read a fixed-length message whatever the event.
        /// </summary>
        public class ReqCarTeamOperation : PackBaseCTS
        {
            public CarTeamEventType event_type;
            public uint car_team_idx = 0;
            public JoinMemberType join_member_type;
            #region 成员操作相关字段
            public uint char_idx = 0;

            #endregion
            #region 职位操作相关字段
            public ulong list_idx;
            #endregion
            #region  车队改变字段
            /// <summary>
            /// 士气下标
            /// </summary>
            public byte morale_index = 0;
            #endregion
            #region 成员信息更新
            public byte pos = 0;
            public PurviewType purview_type;
            #endregion

            #region 设置救济金
            public uint alms_funds = 0;
            #endregion

            #region 车队信息更新
            /// <summary>
            /// 申请列表一次下载多少个
            /// </summary>
            public byte num = 0;
            /// <summary>
            /// Written only for the CREATE event, where it fills the 19-byte name slot.
            /// </summary>
            public string team_name;
            public byte fleet_lv = 0;
            #endregion
            #region 车队加入模式
            public GroupJoinType join_type;
            #endregion
            #region 车队技能升级
            public GroupSkillType skill_type;
            public byte skill_lv = 0;
            #endregion
            #region car_team_instance_station
            /// <summary>
            /// Written only for INTEGER_CHANGE, where it comes ahead of max_integer.
            /// </summary>
            public byte car_team_instance_station;
            /// <summary>
            /// The 4-byte value that follows car_team_instance_station in INTEGER_CHANGE.
            /// </summary>
            public uint max_integer;
            /// <summary>
            /// Written only for SHOP_LEVEL_UP, as its single byte.
            /// </summary>
            public byte shop_lv;
            #endregion
            #region 方法
            public ReqCarTeamOperation()
            {
                SetHeader(WebEvent.kMSGIDX_REQ_CAR_TEAM_OPERATION);
            }

            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put((byte)event_type);
                // Records the buffer length right after the event byte, so the 20-byte body is
                // measured from here and not from the start of the message.
                int begin = bytes.Length;
                // Every car-team operation body is padded to a fixed 20 bytes after the event type
                // byte. The margin below fills the gap, so no case may write more than 20 bytes,
                // or the byte cast in appendMargin wraps around.
                int end = begin + 20;
                switch (event_type)
                {
                    case CarTeamEventType.CAR_TEAM_EVENT_TYPE_CREATE:
                        // The team name takes a fixed 19-byte slot, so with the morale byte this
                        // case fills the 20-byte body exactly.
                        bytes.Put(team_name, 19);
                        bytes.Put(morale_index);
                        break;
                    // JOIN writes 4 + 1 + 4 = 9 bytes: team id, join member type and character id.
                    // It is padded with 11 bytes.
                    case CarTeamEventType.CAR_TEAM_EVENT_TYPE_JOIN:
                        bytes.Put(car_team_idx);
                        bytes.Put((byte)join_member_type);
                        bytes.Put(char_idx);
                        break;
                    // INTEGER_CHANGE writes 1 + 4 = 5 bytes and is padded with 15.
                    case CarTeamEventType.CAR_TEAM_EVENT_TYPE_INTEGER_CHANGE:
                        bytes.Put(car_team_instance_station);
                        bytes.Put(max_integer);
                        break;
                    // The order here is pos then char_idx. PURVIEW_TYPE and SET_MASTER use
                    // char_idx then pos, so each case's field order must be kept as written.
                    case CarTeamEventType.CAR_TEAM_EVENT_TYPE_DELETE_MEMBER:
                        bytes.Put(pos);
                        bytes.Put(char_idx);
                        break;
                    // PURVIEW_TYPE writes 4 + 1 + 1 = 6 bytes: character id, position and purview
                    // type as a byte.
                    case CarTeamEventType.GROUP_EVENT_TYPE_PURVIEW_TYPE:
                        bytes.Put(char_idx);
                        bytes.Put(pos);
                        bytes.Put((byte)purview_type);
                        break;
                    // The funds amount is a 4-byte uint, padded with 16.
                    case CarTeamEventType.GROUP_EVENT_TYPE_AIMS_FUNDS:
                        bytes.Put(alms_funds);
                        break;
                    // Reuses morale_index as its second byte, after the join type.
                    case CarTeamEventType.GROUP_EVENT_TYPE_SET_JOIN_TYPE:
                        bytes.Put((byte)join_type);
                        bytes.Put(morale_index);
                        break;
                    // The 8-byte list_idx plus num gives 9 bytes, padded with 11.
                    case CarTeamEventType.GROUP_EVENT_TYPE_APPLY_LIST_TYPE:
                        bytes.Put(list_idx);
                        bytes.Put(num);
                        break;
                    // A single level byte, padded with 19.
                    case CarTeamEventType.GROUP_EVENT_TYPE_UP_LEVEL_TYPE:
                        bytes.Put(fleet_lv);
                        break;
                    // The team id alone, 4 bytes.
                    case CarTeamEventType.GROUP_EVENT_TYPE_GROUP_DATA:
                        bytes.Put(car_team_idx);
                        break;
                    // Same team id as GROUP_DATA plus num, 5 bytes.
                    case CarTeamEventType.CAR_TEAM_EVENT_TYPE_GLOBAL_CAR_TEAM_LIST:
                        bytes.Put(car_team_idx);
                        bytes.Put(num);
                        break;
                    // Skill type byte and skill level byte, padded with 18.
                    case CarTeamEventType.GROUP_EVENT_TYPE_SKIL_LEVEL_UP:
                        bytes.Put((byte)skill_type);
                        bytes.Put(skill_lv);
                        break;
                    // The character id alone, 4 bytes.
                    case CarTeamEventType.GROUP_EVENT_TYPE_DELETE_MEMBER_APPLY:
                        bytes.Put(char_idx);
                        break;
                    // Same order as PURVIEW_TYPE but without the purview byte, 5 bytes.
                    case CarTeamEventType.GROUP_EVENT_TYPE_SET_MASTER:
                        bytes.Put(char_idx);
                        bytes.Put(pos);
                        break;
                    // A single shop level byte.
                    case CarTeamEventType.GROUP_EVENT_TYPE_SHOP_LEVEL_UP:
                        bytes.Put(shop_lv);
                        break;
                    default:
                        {

                        } break;
                }
                // The pad length is end minus the bytes written so far. For example, CREATE writes
                // 19 + 1 = 20 bytes and pads 0, while GROUP_DATA writes 4 bytes and pads 16. The
                // default case writes nothing and pads all 20.
                bytes.appendMargin((byte)(end - bytes.Length));
                return bytes.GetData();
            }
            #endregion
        }
        /// <summary>
        /// Asks for a page of the car-team level ranking, starting at begin_ranking and covering
        /// count entries.
        /// </summary>
        public class ReqCarTeamLevelRank : PackBaseCTS
        {
            /// <summary>
            /// 开始排名
            /// </summary>
            public uint begin_ranking = 0;
            /// <summary>
            /// 共有多少车队数据
            /// </summary>

            public uint count = 0;

			public ReqCarTeamLevelRank()
			{
				SetHeader(WebEvent.kMSGIDX_REQ_CAR_TEAM_LEVEL_RANK);
			}

			/// <summary>
			/// The body is begin_ranking and count, both uint, 8 bytes.
			/// </summary>
			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
				bytes.Put(begin_ranking);
				bytes.Put(count);
				return bytes.GetData();
			}
        }
        /// <summary>
        /// 车队宣言修改
        /// </summary>
        public class ReqSetGroupPlacard : PackBaseCTS
        {
            /// <summary>
            /// Team declaration text, written into a slot whose length is given in ToBin.
            /// </summary>
            public string placard;

			public ReqSetGroupPlacard()
			{
				SetHeader(WebEvent.kMSGIDX_REQ_GROUP_SET_PLACARD);
			}


			/// <summary>
			/// Passes the placard to Put with a fixed length of 193, the same pattern the team name
			/// uses with 19, so the body size does not depend on the text.
			/// </summary>
			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
				bytes.Put(placard, 193);
				return bytes.GetData();
			}
        }
        #endregion


        #region 排行榜
        /// <summary>
        /// 职业排行榜
        /// </summary>
        public class ReqCarrerTopRank : PackBaseCTS
        {
            /// <summary>
            /// 区域位置
            /// </summary>
            public byte idx = 0;
            /// <summary>
            /// 角色唯一标识
            /// </summary>
            public uint char_idx = 0;

			#region 方法
			public ReqCarrerTopRank()
			{
				SetHeader(WebEvent.kMSGIDX_REQ_CARRER_TOP_RANK);
			}

			/// <summary>
			/// The body is the region byte idx followed by the 4-byte char_idx.
			/// </summary>
			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
				bytes.Put(idx);
				bytes.Put(char_idx);


				return bytes.GetData();
			}
			#endregion
        }

        /// <summary>
        /// 士气排行榜
        /// </summary>
        public class ReqMoraleTopRank : PackBaseCTS
        {
            /// <summary>
            /// 区域位置
            /// </summary>
            public byte idx = 0;
            /// <summary>
            /// 角色唯一标识
            /// </summary>
            public uint char_idx = 0;

			#region 方法
			public ReqMoraleTopRank()
			{
				SetHeader(WebEvent.kMSGIDX_REQ_MORALE_TOP_RANK);
			}

			/// <summary>
			/// Same 5-byte body as the career ranking request; only the header differs.
			/// </summary>
			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
				bytes.Put(idx);
				bytes.Put(char_idx);


				return bytes.GetData();
			}
			#endregion
        }

        /// <summary>
        /// 角色pvp分数等级排行榜
        /// </summary>
        public class ReqPvpTopRank : PackBaseCTS
        {
            /// <summary>
            /// 区域位置
            /// </summary>
            public byte idx = 0;
            /// <summary>
            /// 角色唯一标识
            /// </summary>
            public uint char_idx = 0;

			#region 方法
			public ReqPvpTopRank()
			{
				SetHeader(WebEvent.kMSGIDX_REQ_PVP_TOP_RANK);
			}

			/// <summary>
			/// Same 5-byte body as the other ranking requests; only the header selects the PvP
			/// list.
			/// </summary>
			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
				bytes.Put(idx);
				bytes.Put(char_idx);


				return bytes.GetData();
			}
			#endregion
        }
        #endregion
        #region 车手系统
        /// <summary>
        /// 请求车手联赛界面所需的信息
        /// </summary>
        public class ReqDriverEntry : PackBaseCTS
        {


			#region 方法
			public ReqDriverEntry()
			{
                SetHeader(WebEvent.kMSGIDX_REQ_DRIVER_ENTRY);
			}

			/// <summary>
			/// Body-less request: only the base bytes are sent.
			/// </summary>
			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());


				return bytes.GetData();
			}
			#endregion
        }
        /// <summary>
        /// 请求车手群修
        /// </summary>
        public class ReqDriverTrain : PackBaseCTS
        {


			#region 方法
			public ReqDriverTrain()
			{
                SetHeader(WebEvent.kMSGIDX_REQ_DRIVER_TRAIN);
			}

			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());


				return bytes.GetData();
			}
			#endregion
        }

        /// <summary>
        /// 荣耀值领取
        /// </summary>
        public class ReqHonorGain : PackBaseCTS
        {
			public ReqHonorGain()
			{
				SetHeader(WebEvent.kMSGIDX_REQ_HONOR_GAIN);
			}

			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());


				return bytes.GetData();
			}
        }
        /// <summary>
        /// 荣耀值选择
        /// </summary>
        public class ReqHonorSelected : PackBaseCTS
        {
            public RankHonorType select_type;
            public ReqHonorSelected()
            {
                SetHeader(WebEvent.kMSGIDX_REQ_HONOR_SELECTED);
            }

            /// <summary>
            /// The selected honor type, narrowed to a byte, is the whole body.
            /// </summary>
            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put((byte)select_type);
                return bytes.GetData();
            }
        }
        #endregion

        #region 好友系统

        /// <summary>
        /// 赠送体力
        /// </summary>
        public class ReqPresentEnergy : PackBaseCTS
        {
            /// <summary>
            /// 好友的char_id
            /// </summary>
            public uint char_id;
			public ReqPresentEnergy()
			{
				SetHeader(WebEvent.kMSGIDX_REQ_PRESENT_ENERGY);
			}

			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
				bytes.Put(char_id);

				return bytes.GetData();
			}
        }
        /// <summary>
        /// 请求拉取qq好友列表
        /// </summary>
        public class ReqLoadTXFriendList : PackBaseCTS
        {

            /// <summary>
            /// Sent as the first body byte, ahead of the id list.
            /// </summary>
            public byte is_finish = 0;

            /// <summary>
            /// Sized to 32 by default. ToBin loops over char_id.Length, so assigning a different
            /// array changes how many ids are sent.
            /// </summary>
            public uint[] char_id = new uint[32];
			public ReqLoadTXFriendList()
			{
				SetHeader(WebEvent.kMSGIDX_REQ_LOAD_TX_FRIEND_LIST);
			}

			/// <summary>
			/// There is no count field here. The body is 1 + 4 × char_id.Length bytes, which is 1 +
			/// 128 = 129 with the default array.
			/// </summary>
			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
				bytes.Put(is_finish);
				// All 32 slots are always sent, so unused entries go out as 0.
				for (int i = 0; i < (char_id.Length); ++i)
				{
					bytes.Put(char_id[i]);
				}

				return bytes.GetData();
			}
        }
        /// <summary>
        /// 处理好友请求
        /// </summary>
        public class ReqFriendOP : PackBaseCTS
        {

            public byte is_finish = 0;

            public byte op_type = 0;

            /// <summary>
            /// Has no default array, so it has to be assigned before ToBin reads its length.
            /// </summary>
            public uint[] char_id;
            public ReqFriendOP()
            {
                SetHeader(WebEvent.kMSGIDX_REQ_FRIEND_OPERATOR);
            }

            /// <summary>
            /// Unlike ReqLoadTXFriendList, this message sends a ushort count before the ids. For
            /// example, 3 ids give 1 + 1 + 2 + 12 = 16 body bytes.
            /// </summary>
            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put(is_finish);
                bytes.Put(op_type);
                // char_id must be non-null. The length is truncated to ushort, so more than 65535
                // ids would send a wrong count.
                ushort count = (ushort)char_id.Length;
                bytes.Put(count);
                for (int i = 0; i < count; ++i)
                {
                    bytes.Put(char_id[i]);
                }
                return bytes.GetData();
            }
        }

        /// <summary>
        /// 客户端请求查看好友详细信息
        /// </summary>
        public class ReqPlayerDetailInfo : PackBaseCTS
        {

            public uint char_id;

            public byte op_type = 0;

            public ReqPlayerDetailInfo()
            {
                SetHeader(WebEvent.kMSGIDX_REQ_PLAYER_DETAIL_INFO);
            }

            /// <summary>
            /// The body is the 4-byte char_id followed by op_type, 5 bytes.
            /// </summary>
            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put(char_id);
                bytes.Put(op_type);
                return bytes.GetData();
            }
        }
        /// <summary>
        /// 搜索好友
        /// </summary>
        public class ReqSearchPlayer : PackBaseCTS
        {

            public uint char_id = 0;
            public ReqSearchPlayer()
            {
                SetHeader(WebEvent.kMSGIDX_REQ_SEARCH_PLAYER);
            }

            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put(char_id);
                return bytes.GetData();
            }
        }
        #endregion

        #region 商城系统
        /// <summary>
        /// Mall purchase request. Its id is a literal, while most messages further down use
        /// SetHeader.
        /// </summary>
        public class ShopBuyObject : PackBaseCTS
        {

            public app.shop.CommodityMainType type;

            public uint object_idx = 0;

            /// <summary>
            /// Quantity sent as one byte, so a single request can carry at most 255.
            /// </summary>
            public byte num = 0;

            public ShopBuyObject()
            {
                // The literal equals kMSGIDX_REQ_MALL_BUY_TYPE.
                header = 5110;
            }

            /// <summary>
            /// The body is the type byte, object_idx as a uint and num as a byte, 6 bytes.
            /// </summary>
            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put((byte)type);
                bytes.Put(object_idx);
                bytes.Put(num);
                return bytes.GetData();
            }
        }
        #endregion

        #region 神秘商店
        /// <summary>
        /// 客户端请求神秘商店数据
        /// </summary>
        public class ReqMysticShop : PackBaseCTS
        {
            public ReqMysticShop()
            {
                header = (ushort)WebEvent.kMSGIDX_REQ_MYSTIC_SHOP;
            }

            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                return bytes.GetData();
            }
        }
        /// <summary>
        /// 请求系统刷新
        /// </summary>
        public class ReqMysticShopRefresh : PackBaseCTS
        {
            public ReqMysticShopRefresh()
            {
                header = (ushort)WebEvent.kMSGIDX_REQ_MYSTIC_SHOP_REFRESH;
            }

            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                return bytes.GetData();
            }
        }
        /// <summary>
        /// 请求购买物品
        /// </summary>
        public class ReqMysticShopBuy : PackBaseCTS
        {
            /// <summary>
            /// 购买物品rule
            /// </summary>
            public uint rule_idx;
            public ReqMysticShopBuy()
            {
                header = (ushort)WebEvent.kMSGIDX_REQ_MYSTIC_SHOP_BUY;

            }

            public override byte[] ToBin()
            {
                var  bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put(rule_idx);
                return bytes.GetData();
            }
        }
        #endregion

        #region 积分副本
        public class ReqCalcResultMultiple : PackBaseCTS
        {
            /// <summary>
            /// Stored as a raw byte rather than the CompetitionType enum that several other
            /// messages use, and sent unchanged.
            /// </summary>
            public byte competition_type;
            public ReqCalcResultMultiple()
            {
                header = (ushort)WebEvent.kMSGIDX_REQ_CALC_RESULT_MULTIPLE;
            }

            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put(competition_type);
                return bytes.GetData();
            }
        }
        #endregion

        #region 请求购买体力
        public class PhysicalBuyObject : PackBaseCTS
        {
            public PhysicalBuyObject()
            {
                // The literal equals kMSGIDX_REQ_BUY_PHYSICAL.
                header = 5080;
            }

            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                return bytes.GetData();
            }
        }
        #endregion
        #region 副本信息

        #region 副本通知完成率 
        /// <summary>
        /// 请求副本信息
        /// </summary>
        public class ReqInstancePassInfo : PackBaseCTS
        {

            public ReqInstancePassInfo()
            {
                // The literal equals kMSGIDX_REQ_INSTANCE_PASS_INFO.
                header = 5301;
            }

            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                return bytes.GetData();
            }
        }
        #endregion

        #region 客户端刷新当前副本的复活次数
        /// <summary>
        /// 请求刷新信息
        /// </summary>
        public class ReqGlabalReflashSceneInfo : PackBaseCTS
        {

            public ReqGlabalReflashSceneInfo()
            {
                // The literal equals kMSGIDX_REQ_GLOBAL_REFLASH_SCENE_INFO.
                header = (ushort)5302;
            }

            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                return bytes.GetData();
            }
        }
        #endregion

        #endregion

        #region 排行信息
        /// <summary>
        /// 请求排行榜数据
        /// </summary>
        public class ReqRankObj : PackBaseCTS
        {

            public ERankType rank_type;

            public ERankTimeType rank_time_type;

            public CompetitionType instance_type;

            public byte instance_idx = 0;
            public ReqRankObj()
            {
                header = kMSGIDX_REQ_RANK_OBJ;
            }

            /// <summary>
            /// Four body bytes: rank type, time-window type, instance type and instance index, each
            /// narrowed to a byte.
            /// </summary>
            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put((byte)rank_type);
                bytes.Put((byte)rank_time_type);
                bytes.Put((byte)instance_type);
                bytes.Put(instance_idx);
                return bytes.GetData();
            }
        }
        /// <summary>
        /// 请求大奖赛第一名
        /// </summary>
        public class ReqBigLeagueRankLast : PackBaseCTS
        {
            public uint char_id;
            public ReqBigLeagueRankLast()
            {
                SetHeader(WebEvent.kMSGIDX_REQ_BIG_LEAGUE_RANK_LAST);
            }

            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put(char_id);
                return bytes.GetData();
            }
        }
        /// <summary>
        /// 请求大奖赛首位排行榜
        /// </summary>
        public class ReqBigLeagueRank : PackBaseCTS
        {
            public uint char_id;
            public ReqBigLeagueRank()
            {
                SetHeader(WebEvent.kMSGIDX_REQ_BIG_LEAGUE_RANK);
            }

            /// <summary>
            /// Same 4-byte char_id body as ReqBigLeagueRankLast; only the header differs.
            /// </summary>
            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put(char_id);
                return bytes.GetData();
            }
        }
        /// <summary>
        /// 请求本服排名
        /// </summary>
        public class ReqBigAwardRanking : PackBaseCTS
        {
            public uint char_id;
            public byte race_id;
            public ReqBigAwardRanking()
            {
                header = (ushort)WebEvent.kMSGIDX_REQ_BIG_AWARD_SELF_RANK;
            }

            /// <summary>
            /// The body is char_id as a uint followed by race_id as a byte.
            /// </summary>
            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put(char_id);
                bytes.Put(race_id);
                return bytes.GetData();
            }
        }
        /// <summary>
        /// 跨服大奖赛本服排名
        /// </summary>
        public class ReqBigLeagueRanking : PackBaseCTS
        {
            public uint char_id;
            public ReqBigLeagueRanking()
            {
                header = (ushort)WebEvent.kMSGIDX_REQ_BIG_LEAGUE_SELF_RANK;
            }

            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put(char_id);
                return bytes.GetData();
            }
        }
        /// <summary>
        /// 请求车神本服排名
        /// </summary>
        public class ReqCarMasterRanking : PackBaseCTS
        {
            public uint char_id;
            public byte race_id;
            public ReqCarMasterRanking()
            {
                header = (ushort)WebEvent.kMSGIDX_REQ_CAR_MASTER_SELF_RANK;      
            }

            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put(char_id);
                bytes.Put(race_id);
                return bytes.GetData();
            }
        }
        #endregion
        #region 角色name
        /// <summary>
        /// 请求玩家名字列表
        /// </summary>
        public class ReqCharNameListBase : PackBaseCTS
        {
            /// <summary>
            /// Has 50 slots by default. ToBin uses the array length for both the count and the
            /// loop, so a different array changes both.
            /// </summary>
            public uint[] char_id = new uint[50];
            public ReqCharNameListBase()
            {
                // The literal equals kMSGIDX_REQ_CHAR_NAME_LIST.
                header = 5020;
            }

            /// <summary>
            /// With the default array the body is 2 + 50 × 4 = 202 bytes, and unused zero ids are
            /// included in it.
            /// </summary>
            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());

                // The whole 50-entry array is sent, zeros included, and the count always equals
                // the array length.
                ushort amount = (ushort)char_id.Length;
                bytes.Put(amount);
                for (int i = 0; i < char_id.Length; ++i)
                {
                    bytes.Put(char_id[i]);
                }

                return bytes.GetData();
            }
        }
        #endregion
        #region 请求活动初始化列表
        /// <summary>
        /// 请求活动列表
        /// </summary>
        public class ReqOpenActivityList : PackBaseCTS
        {
            public ReqOpenActivityList()
            {
                header = (ushort)WebEvent.kMSGIDX_REQ_OPEN_ACTIVITY_INIT_LIST;
            }

            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                return bytes.GetData();
            }
        }


        #endregion
        #region 活动系统
        /// <summary>
        /// 请求领取在线奖励
        /// </summary>
        public class ReqOnlineReceiveAwards : PackBaseCTS
        {
            public OnlineType online_type;

            public ReqOnlineReceiveAwards()
            {
                // The literal equals kMSGIDX_REQ_ONLINE_RECEIVE_AWARDS. The body is the online
                // type narrowed to a byte.
                header = 5130;
            }

            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put((byte)online_type);
                return bytes.GetData();
            }
        }

        #endregion

        #region 公告系统
        /// <summary>
        /// 请求提取公告附件
        /// </summary>
        public class ReqGetNoticeAward : PackBaseCTS
        {
            public uint message_idx = 0;

            public ReqGetNoticeAward()
            {
                // The literal equals kMSGIDX_REQ_NOTICE_AWARD.
                header = 5160;
            }

            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put(message_idx);
                return bytes.GetData();
            }
        }

        /// <summary>
        /// 请求公告消息列表数据
        /// </summary>
        public class ReqGetCharNoticeList : PackBaseCTS
        {

            public ReqGetCharNoticeList()
            {
                // The literal equals kMSGIDX_REQ_GET_CHAR_NOTICE_LIST. The message has no body.
                header = 5161;
            }

            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                return bytes.GetData();
            }
        }
        #endregion
        #region 邮件系统
        /// <summary>
        /// 请求获取邮件列表
        /// </summary>
        public class ReqMailList : PackBaseCTS
        {

            public ReqMailList()
            {
                // The literal equals kMSGIDX_REQ_MAIL_LIST. The message has no body.
                header = 5090;
            }

            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                return bytes.GetData();
            }
        }
        /// <summary>
        /// 请求阅读邮件
        /// </summary>
        public class ReqReadMail : PackBaseCTS
        {
            public ulong mail_message_idx = 0;

            public ReqReadMail()
            {
                // The literal equals kMSGIDX_REQ_READ_MAIL. The body is the 8-byte mail id.
                header = 5091;
            }

            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put(mail_message_idx);
                return bytes.GetData();

            }
        }
        /// <summary>
        /// 请求领取邮件附件
        /// </summary>
        public class ReqTakeMail : PackBaseCTS
        {
            public ulong mail_message_idx = 0;
            /// <summary>
            /// Byte flag sent after the mail id.
            /// </summary>
            public byte delete_mail = 0;

            public ReqTakeMail()
            {
                // The literal equals kMSGIDX_REQ_TAKE_MAIL. The body is 8 + 1 = 9 bytes.
                header = 5093;
            }

            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put(mail_message_idx);
                bytes.Put(delete_mail);
                return bytes.GetData();
            }
        }
        /// <summary>
        /// 请求删除邮件
        /// </summary>
        public class ReqDeleteMailBase : PackBaseCTS
        {
            /// <summary>
            /// Body-less on its own. ReqDeleteMail derives from it and appends the id list after
            /// these bytes.
            /// </summary>
            public ReqDeleteMailBase()
            {
                header = 5094;
            }

            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                return bytes.GetData();
            }
        }

        /// <summary>
        /// Inherits the delete-mail id from ReqDeleteMailBase's constructor, so its own constructor
        /// has nothing to set.
        /// </summary>
        public class ReqDeleteMail : ReqDeleteMailBase
        {
            /// <summary>
            /// 邮件数
            /// </summary>
            public ushort amount = 0;
            /// <summary>
            /// Holds up to 50 mail ids. Only the first amount entries are sent.
            /// </summary>
            public ulong[] elems = new ulong[50];
            public ReqDeleteMail()
            {

            }

            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                // base.ToBin here is ReqDeleteMailBase.ToBin, which already contains the
                // PackBaseCTS bytes, so they are not written twice.
                bytes.Put(base.ToBin());
                // The count is clamped to the 50-entry elems array, and the clamp also changes the
                // amount field itself. For example, amount 60 sends 50 ids and leaves amount at
                // 50.
                if (amount > 50)
                {
                    amount = 50;
                }
				bytes.Put(amount);
                // The body is 2 + 8 × amount bytes. For example, 3 mails give 26 bytes.
                for (uint i = 0; i < amount; i ++)
                {
                    bytes.Put(elems[i]);
                }
                return bytes.GetData();
            }
        }
        /// <summary>
        /// 客户端请求构建一些邮件消息
        /// </summary>
        public class ReqMailTest : PackBaseCTS
        {

            public ReqMailTest()
            {
                // The literal equals kMSGIDX_REQ_MAIL_TEST. The message has no body.
                header = 5095;
            }

            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                return bytes.GetData();
            }
        }
        #endregion

        #region 全局成就
        /// <summary>
        /// 请求领取全局成就
        /// </summary>
        public class ReqGlobalTimeRankAwardList : PackBaseCTS
        {


            public ReqGlobalTimeRankAwardList()
            {
                // The literal equals kMSGIDX_REQ_GLOBAL_TIME_RANK_AWARD_LIST.
                header = 5700;
            }

            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                return bytes.GetData();
            }
        }
        /// <summary>
        /// 请求领取全部成就奖励
        /// </summary>
        public class ReqGainGlobalTimeRankAward : PackBaseCTS
        {

            public ulong award_idx = 0;

            public ReqGainGlobalTimeRankAward()
            {
                // The literal equals kMSGIDX_REQ_GAIN_GLOBAL_TIME_RANK_AWARD. The body is the
                // 8-byte award_idx.
                header = 5701;
            }

            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put(award_idx);
                return bytes.GetData();
            }
        }

        /// <summary>
        /// 客户端请求构建一个临时的排名邮件
        /// </summary>
        public class ReqTestCreateGlobalTimeRankAward : PackBaseCTS
        {

            /// <summary>
            /// Created with the message. Its ToBin output is the entire body.
            /// </summary>
            public zenvodor.app.mail.CharaRankAwardInfo award_info = new zenvodor.app.mail.CharaRankAwardInfo();
            public ReqTestCreateGlobalTimeRankAward()
            {
                // The literal equals kMSGIDX_REQ_TEST_CREATE_GLOBAL_TIEM_RANK_AWARD.
                header = 5709;
            }

            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put(award_info.ToBin());
                return bytes.GetData();
            }
        }
        #endregion
        #region 副本信息
        /// <summary>
        /// 请求服务器副本结果奖励
        /// </summary>
        public class ReqCalcInstanceResult : PackBaseCTS
        {
            /// <summary>
            /// Created with the message, so a caller fills its fields in place before ToBin
            /// serializes it as the whole body.
            /// </summary>
            public zenvodor.app.scene.InstanceResult result = new zenvodor.app.scene.InstanceResult();
            public ReqCalcInstanceResult()
            {
                header = (ushort)WebEvent.kMSGIDX_REQ_CALC_INSTANCE_RESULT;
            }

            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put(result.ToBin());
                return bytes.GetData();
            }
        }

        /// <summary>
        /// 请求在副本中购买物品
        /// </summary>
        public class ReqInstanceBuyItem : PackBaseCTS
        {
            public ReqInstanceBuyItem()
            {
                header = (ushort)WebEvent.kMSGIDX_REQ_INSTANCE_BUY_ITEM;
            }

            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                return bytes.GetData();
            }
        }
        #endregion

        #region 转换系统时间
        /// <summary>
        /// Sends a calendar date and time as six ushort fields from year down to second. Values are
        /// passed through as given.
        /// </summary>
        public class ReqChangeWinSysTime : PackBaseCTS
        {
            #region 字段
            public ushort year = 0;
            public ushort month = 0;
            public ushort day = 0;
            public ushort hour = 0;
            public ushort minute = 0;
            public ushort second = 0;
            #endregion

            #region 方法
            public ReqChangeWinSysTime()
            {
                SetHeader(WebEvent.kMSGIDX_REQ_CHANGE_WINDOWS_SYS_TIME);
            }

            /// <summary>
            /// The body is 6 × 2 = 12 bytes in declaration order.
            /// </summary>
            public override byte[] ToBin()
            {
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
				bytes.Put(year);
				bytes.Put(month);
				bytes.Put(day);
				bytes.Put(hour);
				bytes.Put(minute);
				bytes.Put(second);
				return bytes.GetData();
			}
            #endregion
        }
        #endregion

        #region 副本使用的投币物品
        /// <summary>
        /// One used-item entry, with its own ToBin so that ReqDeleteInsUsedItem can append it
        /// whole.
        /// </summary>
        public class ClientPropEle
        {
            public ushort amount = 0;
            public uint prop_id = 0;
            public ClientPropEle()
            {

            }
            /// <summary>
            /// Produces 6 bytes: amount as a ushort, then prop_id as a uint, in declaration order.
            /// </summary>
            public byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(amount);
                bytes.Put(prop_id);
                return bytes.GetData();
            }
        }

        /// <summary>
        /// Sends a byte count followed by that many ClientPropEle entries.
        /// </summary>
        public class ReqDeleteInsUsedItem : PackBaseCTS
        {
            /// <summary>
            /// Count of entries to send. Being a byte, it caps the list at 255 entries on the wire.
            /// </summary>
            public byte use_amount = 0;
            /// <summary>
            /// Starts empty. The caller adds entries and sets use_amount to match.
            /// </summary>
            public List<ClientPropEle> prop_use_list = new List<ClientPropEle>();
            public ReqDeleteInsUsedItem()
            {
                SetHeader(WebEvent.kMSGIDX_REQ_INS_DELETE_USED_ITEM);
            }

            /// <summary>
            /// Each entry adds 6 bytes. For example, 2 entries give 1 + 12 = 13 body bytes.
            /// </summary>
            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put(use_amount);
                // use_amount drives the loop, not the list size, so it must not exceed
                // prop_use_list.Count.
                for (int i = 0; i < use_amount; i++)
                {
                    bytes.Put(prop_use_list[i].ToBin());
                }
                return bytes.GetData();
            }
        }
        #endregion

        #region 改名字

        /// <summary>
        /// Name-change request with a fixed 25-byte name field.
        /// </summary>
        public class reqChamgeName : PackBaseCTS
        {

            /// <summary>
            /// Raw name bytes. The default array is already full size, so it needs no padding.
            /// </summary>
            public byte[] name = new byte[16 + 9];
            public reqChamgeName()
            {
                SetHeader(kMSGIDX_REQ_CHANE_NAME);
            }

            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                // The name is written at its full array length. The margin pads it to 25 bytes, so
                // an array assigned with more than 25 bytes makes the byte cast wrap.
                bytes.Put(name, name.Length);
                // For example, a 10-byte array is followed by 15 margin bytes, and the default
                // 25-byte array by none.
                bytes.appendMargin((byte)(16 + 9 - name.Length));
                return bytes.GetData();

            }
        }

        #endregion

        #region 签名

        public class reqSignName : PackBaseCTS
        {

            /// <summary>
            /// 91-byte signature buffer. At the default size the margin written after it is 0.
            /// </summary>
            public byte[] sign_name = new byte[60 + 31];
            public reqSignName()
            {
                SetHeader(kMSGIDX_REQ_SIGN_NAME_SETTINGS);
            }

            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put(sign_name, sign_name.Length);
                // The same padding rule applies here, with the signature held to a 91-byte slot.
                bytes.appendMargin((byte)(60 + 31 - sign_name.Length));
                return bytes.GetData();

            }
        }

        #endregion

        #region chat
        /// <summary>
        /// Chat message with a fixed-size text field and an explicit length field.
        /// </summary>
        public class ReqChat : PackBaseCTS
        {
            /// <summary>
            /// 如果是对话就不是超级喇叭etc
            /// </summary>
            public ChatType chat_type;

            /// <summary>
            /// Recipient id, written right after the chat type.
            /// </summary>
            public uint receiver_idx;

            /// <summary>
            /// Used only to compute the length field. The text bytes themselves are sent at the
            /// fixed buffer size.
            /// </summary>
            public ushort chat_size = 0;

            /// <summary>
            /// Narrowed to a byte on the wire, after the length field.
            /// </summary>
            public HornType horn_type;

            /// <summary>
            /// Sent as a ushort after the horn byte.
            /// </summary>
            public ushort slot = 0;

            /// <summary>
            /// 61-byte text buffer. ToBin sends exactly 61 bytes from it.
            /// </summary>
            public byte[] chat_txt = new byte[61];


            public ReqChat()
            {
                SetHeader(WebEvent.kMSGIDX_REQ_CHAT);
            }

            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                //计算
                ushort dataLen = (ushort)(bytes.Length + sizeof(uint) + sizeof(uint) + chat_size + sizeof(ushort) + sizeof(byte) + sizeof(ushort));
                uint convertChatType = (uint)chat_type;
                // The chat type goes out as a 4-byte uint, unlike most enum fields here, which are
                // narrowed to a byte.
                bytes.Put(convertChatType);
                bytes.Put(receiver_idx);
                // Written after both ids, so the server meets the length before the horn byte,
                // slot and text.
                bytes.Put(dataLen);
                // convertChatType is reused here to hold the horn type; only its low byte goes
                // out.
                convertChatType = (byte)horn_type;
                bytes.Put((byte)convertChatType);
                bytes.Put(slot);
                // The chat text always occupies 61 bytes whatever chat_size says, so the server
                // must take the real text length from the length field above.
                bytes.Put(chat_txt, 61);
                return bytes.GetData();
            }
        }
        /// <summary>
        /// 请求获取BAND初始聊天数据  获取缓存的聊天消息
        /// </summary>
        public class ReqCarBandChatList : PackBaseCTS
        {
            public ReqCarBandChatList()
            {
                SetHeader(WebEvent.kMSGIDX_REQ_CAR_BAND_CHAT_LIST);
            }
            public override byte[] ToBin()
            {
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
				return bytes.GetData();
			}
        }
        #endregion

        #region noticeSys
        /// <summary>
        /// 请求服务器通知
        /// </summary>
        public class ReqNoticeSystem : PackBaseCTS
        {
            #region call fields
            public NoticeSystemType type;
            #endregion
            public ReqNoticeSystem()
            {
                SetHeader(WebEvent.kMSGIDX_REQ_NOTICE_SYSTEM);
            }

            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put((byte)type);
                return bytes.GetData();
            }
        }
        #endregion

        #region sync car info
        /// <summary>
        /// 同步战场的PVP角色带来车辆的经验到场景服务器
        /// </summary>
        public class ReqSyncCarInfo : PackBaseCTS
        {
            /// <summary>
            /// Bit mask of players, built up by AddPlayer. It starts at 0 for each new message.
            /// </summary>
            public ushort player_location_flag = 0;

            /// <summary>
            /// Created with the message. Its ToBin output comes first in the body.
            /// </summary>
            public ClientPVPInfo pvp_info = new ClientPVPInfo();

            public ReqSyncCarInfo()
            {
                SetHeader(WebEvent.kMSGIDX_REQ_SYNC_CAR_INFO);
            }

            /// <summary>
            /// Each call ORs in one more bit, so adding the same player twice leaves the mask
            /// unchanged.
            /// </summary>
            public void AddPlayer(int PlayerID)
            {
                // This sets bit PlayerID in a 16-bit mask, so PlayerID should be in 0..15. For
                // example, players 0 and 3 give 0x0009.
                player_location_flag = (ushort)((ushort)player_location_flag | 1 << PlayerID);
            }

            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                // pvp_info goes before the flag mask, which is the reverse of the field
                // declaration order.
                bytes.Put(pvp_info.ToBin());
                bytes.Put(player_location_flag);
                return bytes.GetData();
            }
        }

        #endregion
        /// <summary>
        /// 车队竞技分组请求
        /// </summary>
        public class ReqGroupOperator : PackBaseCTS
        {
            /// <summary>
            /// Narrowed to a byte through temp and written first.
            /// </summary>
            public GroupOPType operator_type;
            public PvpModel model_type;
            public ulong car_id;
            public ReqGroupOperator()
            {
                SetHeader(WebEvent.kMSGIDX_REQ_GROUP_OPERATOR);
            }
            /// <summary>
            /// The body is the operation byte, the model byte and the 8-byte car id, 10 bytes.
            /// </summary>
            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                byte temp = (byte)operator_type;
                bytes.Put(temp);
                temp = (byte)model_type;
                bytes.Put(temp);
                bytes.Put(car_id);

                return bytes.GetData();
            }
        }
        /// <summary>
        /// 延迟时间
        /// </summary>
        public class ReqPing : PackBaseCTS
        {
            public ReqPing()
            {
                SetHeader(WebEvent.kMSGIDX_REQ_PING);
            }
            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                return bytes.GetData();
            }
        }
        /// <summary>
        /// pvp客户端资源已经加载完成
        /// </summary>
        public class PvpResLoaded : PackBaseCTS
        {
            public uint char_idx;

            public uint scene_obj_idx;

            public PvpResLoaded()
            {
                SetHeader(WebEvent.kMSGIDX_PVP_RES_LOADED);
            }

            /// <summary>
            /// The body is char_idx and scene_obj_idx, two uints, 8 bytes.
            /// </summary>
            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put(char_idx);
                bytes.Put(scene_obj_idx);
                return bytes.GetData();
            }
        }
        /// <summary>
        /// 请求战场PVP结果
        /// </summary>
        public class ReqCalcPvpResult : PackBaseCTS
        {
            public uint char_idx;

            public uint total_distance = 0;

            public uint cost_time = 0;

            /// <summary>
            /// Exactly two entries are sent, because the loop bound in ToBin is the literal 2 and
            /// not the array length.
            /// </summary>
            public ushort[] eject_use_info = new ushort[2];
            public ReqCalcPvpResult()
            {
                SetHeader(WebEvent.kMSGIDX_CALC_PVP_RESULT);
            }

            /// <summary>
            /// The body is 4 + 4 + 4 + 2 × 2 = 16 bytes.
            /// </summary>
            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put(char_idx);
                bytes.Put(total_distance);
                bytes.Put(cost_time);
                for (int i = 0; i < 2; ++i)
                {
                    bytes.Put(eject_use_info[i]);
                }
                return bytes.GetData();
            }
        }
        /// <summary>
        /// 请求退出pvp
        /// </summary>
        public class ReqQuitPvp : PackBaseCTS
        {
            public uint char_idx;
            public uint scene_obj_idx;
            public ReqQuitPvp()
            {
                SetHeader(WebEvent.kMSGIDX_REQ_QUIT_PVP);
            }

            /// <summary>
            /// Same 8-byte body as PvpResLoaded; only the header differs.
            /// </summary>
            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put(char_idx);
                bytes.Put(scene_obj_idx);
                return bytes.GetData();
            }
        }

        /// <summary>
        /// Requests one kind of friend data, selected by data_type.
        /// </summary>
        public class ReqFriendSpecialData : PackBaseCTS
        {
            public byte idx = 0;
            public CompetitionType data_type;
            public ReqFriendSpecialData()
            {
                SetHeader(WebEvent.kMSGIDX_REQ_FRIEND_SPECIAL_DATA);
            }

            /// <summary>
            /// The body is idx followed by data_type narrowed to a byte, 2 bytes.
            /// </summary>
            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put(idx);
                bytes.Put((byte)data_type);
                return bytes.GetData();
            }
        }
        /// <summary>
        /// 领取积分副本通用奖励 
        /// </summary>
        public class ReqClassicalItegralReward : PackBaseCTS
        {
            public byte instance_rule_type;

            public ReqClassicalItegralReward()
            {
                SetHeader(WebEvent.kMSGIDX_REQ_CLASSICAL_INTEGRAL_REWARD);
            }

            /// <summary>
            /// The rule type byte is the whole body.
            /// </summary>
            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put(instance_rule_type);
                return bytes.GetData();

            }
        }

        /// <summary>
        /// There is no ToBin override, so only the base header is sent.
        /// </summary>
        public class ReqCarrerRankChange : PackBaseCTS
        {
            public ReqCarrerRankChange()
            {
                SetHeader(WebEvent.kMSGIDX_REQ_CARRER_RANK_CHANGE);
            }
        }
		/// <summary>
		/// Requests the challenge list for one competition type.
		/// </summary>
		public class ReqChallengeRangList : PackBaseCTS
		{
			#region 字段
			public CompetitionType competition_type;
			#endregion

			#region 方法
			public ReqChallengeRangList()
			{
				SetHeader(WebEvent.kMSGIDX_REQ_CHALLENGE_RANG_LIST);
			}

			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
				bytes.Put((byte)competition_type);
				return bytes.GetData();
			}
			#endregion
		}


        /// <summary>
        /// 疯狂车神等级榜单,请求
        /// </summary>
        public class ReqMadManRankList : PackBaseCTS
        {
            public MadManRankType rank_type;

            public ReqMadManRankList()
            {
                SetHeader(WebEvent.kMSGIDX_REQ_MADMAN_RANK_LIST);
            }
            /// <summary>
            /// The ranking type, narrowed to a byte, is the whole body.
            /// </summary>
            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put((byte)rank_type);
                return bytes.GetData();
            }
        }
        #region 改装车辆涂装
        /// <summary>
        /// 为赛车涂装具体信息
        /// </summary>
        public class PaintRaceCarElemInfo
        {
            /// <summary>
            /// Paint position, written first as a byte.
            /// </summary>
            public byte pos = 0;
            /// <summary>
            /// Decal rule id, written second.
            /// </summary>
            public uint decals_rule_idx = 0;
            /// <summary>
            /// Color rule id, written last.
            /// </summary>
            public uint color_rule_idx = 0;

            public PaintRaceCarElemInfo()
            {
            }
            /// <summary>
            /// Serializes one element on its own. ReqPaintRaceCar appends the result once per
            /// element.
            /// </summary>
            public byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(pos);
                bytes.Put(decals_rule_idx);
                bytes.Put(color_rule_idx);
                return bytes.GetData();
            }
        }
        /// <summary>
        /// 漆改车身请求
        /// </summary>
        public class ReqPaintRaceCar : PackBaseCTS
        {
            /// <summary>
            /// Target car id, written as an 8-byte ulong before the count.
            /// </summary>
            public ulong carId;
            /// <summary>
            /// Number of elements to send. It must be kept in step with infoList by the caller.
            /// </summary>
            public ushort num = 0;
            public List<PaintRaceCarElemInfo> infoList = new List<PaintRaceCarElemInfo>();
            public ReqPaintRaceCar()
            {
                SetHeader(WebEvent.KMSGIDX_REQ_PAINT_RACE_CAR);
            }

            /// <summary>
            /// For example, 2 elements give 8 + 2 + 2 × 9 = 28 body bytes.
            /// </summary>
            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put(carId);
                bytes.Put(num);
                // num must not exceed infoList.Count. Each element is 1 + 4 + 4 = 9 bytes.
                for (int i = 0; i < num; i++)
                {
                    PaintRaceCarElemInfo info = infoList[i];
                    bytes.Put(info.ToBin());
                }
                return bytes.GetData();
            }
        }
        #endregion

        #region 金银币转换
        public class ReqSaveMoneyCount : PackBaseCTS
        {
            /***金银币回收转换***/
            public byte gold_type;
            public ReqSaveMoneyCount()
            {
                SetHeader(WebEvent.kMSGIDX_REQ_SAVE_MONEY_COUNT);
            }

            /// <summary>
            /// The gold type byte is the whole body.
            /// </summary>
            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put(gold_type);
                return bytes.GetData();
            }
        }
        #endregion


        #region 客户端配置
        /// <summary>
        /// 进入游戏上传客户端配置文件
        /// </summary>
        public class ReqClientSettings :PackBaseCTS
        {
            
            /// <summary>
            /// Not created by default, so it must be assigned before ToBin, whose body is entirely
            /// this object's ToBin output.
            /// </summary>
            public CharacterClientSettings bin_client_settings;
            
            public ReqClientSettings()
            {
                SetHeader(WebEvent.kMSGIDX_REQ_CLIENT_SETTINGS);
            }

            public override byte[] ToBin()
            {
								var bytes = new Net.ByteArray();
								bytes.Put(base.ToBin());
								bytes.Put(bin_client_settings.ToBin());
                return bytes.GetData();
            }
        }
        #endregion

        #region pvp
        /// <summary>
        /// 请求积分pvp信息
        /// </summary>
        public class ReqInsPVPFail : PackBaseCTS
        {
            public byte modle=0;
            public byte level=0;
            public ushort delay_time=0;

            public ReqInsPVPFail()
            {
                SetHeader(WebEvent.kMSGIDX_REQ_INTEGRAL_PVP_FAIL);
            }

            /// <summary>
            /// The body is modle byte, level byte and delay_time ushort, 4 bytes.
            /// </summary>
            public override byte[] ToBin()
            {
								var bytes = new Net.ByteArray();
								bytes.Put(base.ToBin());
								bytes.Put(modle);
								bytes.Put(level);
								bytes.Put(delay_time);
                return bytes.GetData();
            }
        }
        #endregion

        #region 决战末日

        /// <summary>
        /// Body-less invite request.
        /// </summary>
        public class ReqInvitePvp : PackBaseCTS
        {
            public ReqInvitePvp()
            {
                SetHeader(WebEvent.kMSGIDX_REQ_INVITE_PVP);
            }

            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                return bytes.GetData();
            }
        }

        /// <summary>
        /// 接受决战协议
        /// </summary>
        public class ReqPvpAdd : PackBaseCTS
        {
            public PvpModel model_type;
            public uint car_idx;
            public ReqPvpAdd()
            {
                SetHeader(WebEvent.kMSGIDX_REQ_PVP_ADD);
            }

            /// <summary>
            /// The body is the model byte followed by car_idx as a 4-byte uint, while
            /// ReqGroupOperator sends its car id as an 8-byte ulong.
            /// </summary>
            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                byte temp = (byte)model_type;
                bytes.Put(temp);
                bytes.Put(car_idx);
                return bytes.GetData();
            }
        }

        /// <summary>
        /// 请求该玩家退出组队
        /// </summary>
        public class ReqPvpQuit : PackBaseCTS
        {
            public ReqPvpQuit()
            {
                SetHeader(WebEvent.kMSGIDX_REQ_PVP_QUIT);
            }

            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                return bytes.GetData();
            }
        }
        #endregion



        #region NEW_HAND_AWARD
        /// <summary>
        ///  新手
        /// </summary>
        public class ReqNewHandAward : PackBaseCTS
        {
            public ReqNewHandAward()
            {
                SetHeader(WebEvent.kMSGIDX_NEW_HAND_AWARD);
            }

            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                return bytes.GetData();
            }
        }
        /// <summary>
        /// 所有请求达到目标（成就/里程碑）请求
        /// </summary>
        public class ReqChaterReward : PackBaseCTS
        {
			/// <summary>
			/// Rule id sent as a single byte.
			/// </summary>
			public byte rule_idx = 0;

			public ReqChaterReward()
			{
				SetHeader(WebEvent.kMSGIDX_REQ_CHATER_REWARD);
			}
			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
				bytes.Put(rule_idx);
				return bytes.GetData();
			}
        }
        #endregion
        #region 幸运转盘
        /// <summary>
        /// 请求领取抽奖奖励
        /// </summary>
        public class ReqLotteryAward : PackBaseCTS
        {

            /// <summary>
            /// Rule id sent as a 4-byte uint, the whole body.
            /// </summary>
            public uint rule_idx = 0;


            public ReqLotteryAward()
            {
                SetHeader(WebEvent.kMSGIDX_REQ_LOTTERY_AWARD);
            }

            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put(rule_idx);
                return bytes.GetData();
            }
        }
        #endregion
        #region 排行榜
        /// <summary>
        /// 车神排行榜
        /// </summary>
        public class ReqCarMasterRank : PackBaseCTS
        {
            /// <summary>
            /// 区域位置
            /// </summary>
            public byte idx = 0;
            /// <summary>
            /// 角色唯一标识
            /// </summary>
            public uint char_idx = 0;

			#region 方法
			public ReqCarMasterRank()
			{
				SetHeader(WebEvent.kMSGIDX_REQ_CAR_MASTER_RANK);
			}

			/// <summary>
			/// Same 5-byte body as the other ranking requests: region byte, then char_idx.
			/// </summary>
			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
				bytes.Put(idx);
				bytes.Put(char_idx);


				return bytes.GetData();
			}
			#endregion
        }

        /// <summary>
        /// 大奖赛排行榜
        /// </summary>
        public class ReqBigAwardRank : PackBaseCTS
        {
            /// <summary>
            /// 区域位置
            /// </summary>
            public byte idx = 0;
            /// <summary>
            /// 角色唯一标识
            /// </summary>
            public uint char_idx = 0;

			#region 方法
			public ReqBigAwardRank()
			{
				SetHeader(WebEvent.kMSGIDX_REQ_BIG_AWARD_RANK);
			}

			/// <summary>
			/// Same 5-byte body as ReqCarMasterRank; only the header differs.
			/// </summary>
			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
				bytes.Put(idx);
				bytes.Put(char_idx);


				return bytes.GetData();
			}
			#endregion
        }

        /// <summary>
        /// Body-less request for the first place of the grand prix ranking.
        /// </summary>
        public class ReqBigAwardRankFirst : PackBaseCTS
        {

			#region 方法
			public ReqBigAwardRankFirst()
			{
				SetHeader(WebEvent.kMSGIDX_REQ_BIG_AWARD_RANK_FRIST);
			}

			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
				return bytes.GetData();
			}
			#endregion
        }
        /// <summary>
        /// Body-less request for the first place of the car-master ranking.
        /// </summary>
        public class ReqCarMasterRankFirst : PackBaseCTS
        {
			#region 方法
			public ReqCarMasterRankFirst()
			{
				SetHeader(WebEvent.kMSGIDX_REQ_RANK_CAR_MASTER_FRIST);
			}

			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
				return bytes.GetData();
			}
			#endregion
        }
        #endregion

		#region 挑战赛
		/// <summary>
		/// 获取挑战信息列表
		/// </summary>
		public class ReqCarChallengeInfoList : PackBaseCTS
		{
			#region 字段
			public uint car_tid;
			#endregion

			#region 方法
			public ReqCarChallengeInfoList()
			{
				SetHeader(WebEvent.kMSGIDX_REQ_CAR_CHALLENGE_INFO_LIST);
			}

			/// <summary>
			/// The car template id is the whole body, 4 bytes.
			/// </summary>
			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
				bytes.Put(car_tid);
				return bytes.GetData();
			}
			#endregion
		}



		/// <summary>
		/// 领取挑战赛奖励
		/// </summary>
		public class ReqCarChallengeAcceptAward : PackBaseCTS
		{
			#region 字段
			public uint car_tid;
			#endregion

			#region 方法
			public ReqCarChallengeAcceptAward()
			{
				SetHeader(WebEvent.kMSGIDX_REQ_CAR_CHALLENGE_ACCEPT_AWARD);
			}

			/// <summary>
			/// Same 4-byte body as the challenge list request; only the header differs.
			/// </summary>
			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
				bytes.Put(car_tid);
				return bytes.GetData();
			}
			#endregion
		}

		/// <summary>
		/// Ranking request with a raw byte rank type and a character id.
		/// </summary>
		public class ReqLanbetecTopRank : PackBaseCTS
		{
			#region 字段
			public byte rank_type;
			public uint char_idx = 0;
			#endregion

			#region 方法
			public ReqLanbetecTopRank()
			{
				SetHeader(WebEvent.kMSGIDX_REQ_LANBETEC_TOP_RANK);
			}

			/// <summary>
			/// The body is rank_type as a byte followed by char_idx, 5 bytes.
			/// </summary>
			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
				bytes.Put(rank_type);
				bytes.Put(char_idx);
				return bytes.GetData();
			}
			#endregion
		}
		/// <summary>
		/// 竞技特殊赛段名次奖励
		/// </summary>
		public class ReqLanbetecTopRankAwardInfo : PackBaseCTS
		{
			#region 字段
			public uint char_idx = 0;
			#endregion

			#region 方法
			public ReqLanbetecTopRankAwardInfo()
			{
				SetHeader(WebEvent.kMSGIDX_REQ_LANBETEC_TOP_RANK_AWARD);
			}

			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
				bytes.Put(char_idx);
				return bytes.GetData();
			}
			#endregion
		}
		#endregion

		#region 车队挑战
		/// <summary>
		/// Claims the reward for one car-team challenge slot.
		/// </summary>
		public class ReqCarTeamChallAcceptAward : PackBaseCTS
		{
			#region 字段
			public uint slot_id;
			#endregion

			#region 方法
			public ReqCarTeamChallAcceptAward()
			{
				SetHeader(WebEvent.kMSGIDX_REQ_CAR_TEAM_CHALL_ACCEPT_AWARD);
			}

			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
				bytes.Put(slot_id);
				return bytes.GetData();
			}
			#endregion
		}
		/// <summary>
		/// 请求服务器下发群车队挑战信息
		/// </summary>
		public class ReqCarTeamChallGlobalInfoList : PackBaseCTS
		{
			/// <summary>
			/// Team level sent as a single byte, the whole body.
			/// </summary>
			public byte group_lv; //车队等级 

			public ReqCarTeamChallGlobalInfoList()
			{
				SetHeader(WebEvent.kMSGIDX_REQ_CAR_TEAM_CHALL_GLOBAL_INFO_LIST);
			}

			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
				bytes.Put(group_lv);
				return bytes.GetData();
			}
		}
		#endregion

		#region 涂装相关
		/// <summary>
		/// Paint purchase request: paint id plus a byte naming the payment kind.
		/// </summary>
		public class ReqBuySuitPaint : PackBaseCTS
		{
			#region 字段
			public  uint paint_idx;
			public byte cost_type;
			#endregion

			#region 方法
			public ReqBuySuitPaint()
			{
				SetHeader(WebEvent.KMSGIDX_REQ_BUY_SUIT_PAINT);
			}
			/// <summary>
			/// The body is paint_idx as a uint followed by cost_type as a byte, 5 bytes.
			/// </summary>
			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
				bytes.Put(paint_idx);
				bytes.Put(cost_type);
				return bytes.GetData();
			}
			#endregion
		}

		/// <summary>
		/// Switches the paint on one car. The body is the 8-byte car id followed by the 4-byte
		/// paint id.
		/// </summary>
		public class ReqSwitchSuitPaint : PackBaseCTS
		{
			#region 字段
			public  ulong car_id;
			public  uint paint_idx;
			#endregion

			#region 方法
			public ReqSwitchSuitPaint()
			{
				SetHeader(WebEvent.KMSGIDX_REQ_SWITCH_SUIT_PAINT);
			}
			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
				bytes.Put(car_id);
				bytes.Put(paint_idx);
				return bytes.GetData();
			}
			#endregion
		}
		#endregion

		#region 多种积分计算
		/// <summary>
		/// Scoring request that names the competition, the calculation kind and three ids.
		/// </summary>
		public class ReqCalcResultAtOnce : PackBaseCTS
		{
			#region 字段
			public CompetitionType competition_type;
			public CalcType calc_type;
			public uint slot_idx;
			public uint scene_id;
			public uint car_tid;
			#endregion

			#region 方法
			public ReqCalcResultAtOnce()
			{
				SetHeader(WebEvent.kMSGIDX_REQ_CALC_RESULT_AT_ONCE);
			}
			/// <summary>
			/// The body is 1 + 1 + 4 + 4 + 4 = 14 bytes: two enum bytes, then slot_idx, scene_id
			/// and car_tid.
			/// </summary>
			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
				bytes.Put((byte)competition_type);
				bytes.Put((byte)calc_type);
				bytes.Put(slot_idx);
				bytes.Put(scene_id);
				bytes.Put(car_tid);
				return bytes.GetData();
			}
			#endregion
		}
		#endregion

		#region 新赛季相关
		/// <summary>
		/// Body-less request for league join counts.
		/// </summary>
		public class ReqLeagueJoinTimes : PackBaseCTS
		{
			#region 方法
			public ReqLeagueJoinTimes()
			{
				SetHeader(WebEvent.kMSGIDX_REQ_LEAGUE_JOIN_TIMES);
			}
			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
				return bytes.GetData();
			}
			#endregion
		}
		/// <summary>
		/// Claims the world league reward for one level byte.
		/// </summary>
		public class ReqWorldAcceptAward : PackBaseCTS
		{

			#region 字段
			public byte lv;
			#endregion

			#region 方法
			public ReqWorldAcceptAward()
			{
				SetHeader(WebEvent.kMSGIDX_REQ_WORLD_ACCEPT_AWARD);
			}
			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
				bytes.Put(lv);
				return bytes.GetData();
			}
			#endregion
		}
		/// <summary>
		/// Body-less matching request.
		/// </summary>
		public class ReqWorldMaching : PackBaseCTS
		{

			#region 方法
			public ReqWorldMaching()
			{
				SetHeader(WebEvent.kMSGIDX_REQ_WORLD_MACHING);
			}

			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
				return bytes.GetData();
			}
			#endregion
		}
		/// <summary>
		/// The character id is the whole body, 4 bytes.
		/// </summary>
		public class ReqWorldLeagueSelfRanking : PackBaseCTS
		{
			#region 字段
			public uint char_idx;
			#endregion

			#region 方法
			public ReqWorldLeagueSelfRanking()
			{
				SetHeader(WebEvent.kMSGIDX_REQ_WORLD_LEAGUE_SELF_RANKING);
			}

			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
				bytes.Put(char_idx);
				return bytes.GetData();
			}
			#endregion
		}
		#endregion

		#region 限制加速器
		/// <summary>
		/// Reports a single speed value.
		/// </summary>
		public class ReqSpeedVerify : PackBaseCTS
		{
			#region 字段
			public float speed;
			#endregion

			#region 方法
			public ReqSpeedVerify()
			{
				SetHeader(WebEvent.kMSGIDX_REQ_SPEED_VERIFY);
			}

			/// <summary>
			/// speed goes out through the float overload of Put, 4 bytes in a single-precision
			/// layout.
			/// </summary>
			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
				bytes.Put(speed);
				return bytes.GetData();
			}
			#endregion
		}
		/// <summary>
		/// Carries 19 uint statistics for one run, 76 bytes in total, in the order ToBin writes
		/// them.
		/// </summary>
		public class ReqVerifyInstnaceResult : PackBaseCTS
		{
			#region 字段
			public uint cost_time;
			public uint drift_distance;
			public uint speed_up_1_times;
			public uint speed_up_2_times;
			public uint speed_up_3_times;
			public uint N2_1_times;
			public uint N2_2_times;
			public uint N2_3_times;
			public uint initial_N2;
			public uint initial_blood;
			public uint girl_recover_N2;
			public uint pick_up_N2;
			public uint drift_N2;
			public uint N2_total_cost;
			public uint N2_Max_Time;
			public uint overTake_N2;
			public uint addN2Speed;
			public uint averageSpeed ;
			public uint averageAcceleration ;
			#endregion

			#region 方法
			public ReqVerifyInstnaceResult()
			{
				SetHeader(WebEvent.kMSGIDX_REQ_VERIFY_INSTANCE_RESULT);
			}

			/// <summary>
			/// Every field is a uint, so each adds 4 bytes. Moving one Put shifts every later field
			/// the server reads.
			/// </summary>
			public override byte[] ToBin()
			{
				var bytes = new Net.ByteArray();
				bytes.Put(base.ToBin());
				bytes.Put(cost_time           );
				bytes.Put(drift_distance       );
				bytes.Put(speed_up_1_times     );
				bytes.Put(speed_up_2_times     );
				bytes.Put(speed_up_3_times     );
				bytes.Put(N2_1_times        );
				bytes.Put(N2_2_times        );
				bytes.Put(N2_3_times        );
				bytes.Put(initial_N2        );
				bytes.Put(initial_blood       );
				bytes.Put(girl_recover_N2   );
				bytes.Put(pick_up_N2        );
				bytes.Put(drift_N2          );
				bytes.Put(N2_total_cost     );
				// overTake_N2 goes out before N2_Max_Time, the reverse of the declaration order,
				// and the server reads by position.
				bytes.Put(overTake_N2     );
				bytes.Put(N2_Max_Time     );
				bytes.Put(addN2Speed     );
				bytes.Put(averageSpeed     );
				bytes.Put(averageAcceleration);
				return bytes.GetData();
			}
			#endregion
		}
        #endregion
        #region 符文系统
        /// <summary>
        /// Body-less request for the rune list.
        /// </summary>
        public class ReqRuneList : PackBaseCTS
        {
            public ReqRuneList()
            {
                SetHeader(WebEvent.kMSGIDX_REQ_RUNE_LIST);
            }

            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                return bytes.GetData();
            }
        }

        /// <summary>
        /// Body-less request for the rune cells.
        /// </summary>
        public class ReqRuneCell : PackBaseCTS
        {
            public ReqRuneCell()
            {
                SetHeader(WebEvent.kMSGIDX_REQ_RUNE_CELL);
            }

            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                return bytes.GetData();
            }
        }

        /// <summary>
        /// Unlocks one rune cell by index, using the given unlock type.
        /// </summary>
        public class ReqRuneCellDeblock : PackBaseCTS
        {
            public uint cell_idx = 0;         // 符文方格下标
            public DeblockType deblock_type;    // 解锁类型
            public ReqRuneCellDeblock()
            {
                SetHeader(WebEvent.kMSGIDX_REQ_RUNE_CELL_DEBLOCK);
            }

            /// <summary>
            /// The body is cell_idx as a uint followed by the unlock type narrowed to a byte, 5
            /// bytes.
            /// </summary>
            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put(cell_idx);
                bytes.Put((byte)deblock_type);
                return bytes.GetData();
            }
        }

        /// <summary>
        /// The body is cell_idx then rune_idx, two uints, 8 bytes.
        /// </summary>
        public class ReqRuneFix : PackBaseCTS
        {
            public uint cell_idx = 0;       // 符文方格下标
            public uint rune_idx = 0;       // 符文 idx
            public ReqRuneFix()
            {
                SetHeader(WebEvent.kMSGIDX_REQ_RUNE_FIX);
            }

            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put(cell_idx);
                bytes.Put(rune_idx);
                return bytes.GetData();
            }
        }

        /// <summary>
        /// The cell index is the whole body, 4 bytes.
        /// </summary>
        public class ReqRuneUnfix : PackBaseCTS
        {
            public uint cell_idx = 0;       // 符文方格下标
            public ReqRuneUnfix()
            {
                SetHeader(WebEvent.kMSGIDX_REQ_RUNE_UNFIX);
            }

            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put(cell_idx);
                return bytes.GetData();
            }
        }

        /// <summary>
        /// Rune purchase request: table id, currency type byte and quantity.
        /// </summary>
        public class ReqRuneBuy : PackBaseCTS
        {
            public uint rule_idx = 0;         // 符文表 idx
            public byte expend_type = 0;    // 消费货币类型
            public uint count = 0;    // 购买数量
            public ReqRuneBuy()
            {
                SetHeader(WebEvent.kMSGIDX_REQ_RUNE_BUY);
            }

            /// <summary>
            /// The body is 4 + 1 + 4 = 9 bytes, in declaration order.
            /// </summary>
            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put(rule_idx);
                bytes.Put(expend_type);
                bytes.Put(count);
                return bytes.GetData();
            }
        }

        /// <summary>
        /// One rune type and amount for ReqRuneComposeList. It has no ToBin, so its owner writes
        /// both fields.
        /// </summary>
        public class ReqRuneComposeElem
        {
            public uint rune_idx = 0;   // 符文表 idx
            public uint count = 0;      // 数量
        }

        /// <summary>
        /// Sends a ushort count and that many rune id and amount pairs.
        /// </summary>
        public class ReqRuneComposeList : PackBaseCTS
        {
            public ushort num = 0;      // 合成的符文类型数
            /// <summary>
            /// Ten slots, all null until the caller assigns them.
            /// </summary>
            public ReqRuneComposeElem[] elems = new ReqRuneComposeElem[10]; // 支持的大小

            public ReqRuneComposeList()
            {
                SetHeader(WebEvent.kMSGIDX_REQ_RUNE_COMPOSE);
            }

            /// <summary>
            /// Each pair adds 8 bytes. For example, num 2 gives 2 + 2 × 8 = 18 body bytes.
            /// </summary>
            public override byte[] ToBin()
            {
                var bytes = new Net.ByteArray();
                bytes.Put(base.ToBin());
                bytes.Put(num);
                // num must be at most 10, and every element up to num must be assigned, because
                // the array starts filled with nulls.
                for (int i = 0; i < num; ++i)
                {
                    bytes.Put(elems[i].rune_idx);
                    bytes.Put(elems[i].count);
                }
                return bytes.GetData();
            }
        }
        #endregion
    }
}
