/*
 * Decodes server-to-client replies about one-key skip counts, league challenge counts and
 * rankings, a speed check result, the world league self rank, and runes; each is a nested class of
 * the partial ss2c. Every packet class records its message id in its constructor. In FromBin it
 * first lets PackBaseSTC consume the common header, then reads its own fields in a fixed order
 * from the same Net.ByteArray, whose read position moves forward with each call. Lists arrive as a
 * count followed by that many elements, and each element decodes itself from the shared position.
 * Rune operation replies use an action or attach byte to choose which fields follow, and attach
 * elements skip padding so each has a fixed width.
 */
using System;
using System.Collections.Generic;
using zenvodor.app.car;
using zenvodor.app.girl;
using zenvodor.app.task;

namespace zenvodor.protocol
{
	public partial class ss2c
	{
		/// <summary>
		/// 获取角色的所有可以跳过的列表
		/// </summary>
		public class AtOnceEle
		{
			/// <summary>
			/// Kept as the raw byte. The result packet below casts the same kind of value to
			/// CompetitionType instead.
			/// </summary>
			public byte    competition_type;	//
			public ushort   times;	//可以通关的关数

			/// <summary>
			/// Reads one byte and then one ushort. Nothing in the stream marks where a field ends,
			/// so this order must match the sender's layout exactly.
			/// </summary>
			public void FromBin( Net.ByteArray bin )
			{
				bin.Get_( out this.competition_type );
				bin.Get_( out this.times );
			}
		}

		/**
		 * @brief 可以『一键SKIP』通知
		 * 
		 */
		[Serializable]
		public class RepCalcAtOnceTimesList : PackBaseSTC
		{
			/// <summary>
			/// Flag carried ahead of the count. It is stored as sent and does not stop the loop.
			/// </summary>
			public byte    isOver;	//
			public ushort num;
			public List<AtOnceEle> infoList = new List<AtOnceEle>();

			public RepCalcAtOnceTimesList()
			{
				SetHeader( GameEvent.WebEvent.kMSGIDX_REP_CALC_AT_ONCE_TIMES );
			}

			/// <summary>
			/// After the base header this reads isOver and num, then decodes num elements back to
			/// back. A num of 0 leaves infoList empty. Elements are appended, so calling FromBin
			/// twice on one instance keeps the first batch as well.
			/// </summary>
			public override void FromBin( Net.ByteArray bin )
			{
				base.FromBin( bin );
				bin.Get_( out this.isOver );
				bin.Get_( out this.num );
				for (int i = 0; i < num; i++)
				{
					// A fresh element per entry, so the list never holds the same object twice.
					AtOnceEle ele = new AtOnceEle();
					ele.FromBin( bin );
					infoList.Add( ele );
				}
			}
		}

		/**
		 * @brief 战斗『一键SKIP』结果
		 * 
		 */
		[Serializable]
		public class RepCalcInsResultAtOnceResult : PackBaseSTC
		{
			public zenvodor.app.scene.CompetitionType competition_type;	//
			public zenvodor.app.scene.CalcResultAtOnce result_type;	//一键计算类型

			public RepCalcInsResultAtOnceResult()
			{
				SetHeader( GameEvent.WebEvent.kMSGIDX_REP_CALC_RESULT_AT_ONCE_RESULT );
			}

			/// <summary>
			/// Both enum fields arrive as single bytes and are cast without a range check. A byte
			/// that matches no named member still becomes an enum value.
			/// </summary>
			public override void FromBin( Net.ByteArray bin )
			{
				base.FromBin( bin );
				byte u8Temp;
				// The same temporary byte is reused for both casts. Each value is assigned before
				// the next read overwrites the temporary.
				bin.Get_( out u8Temp ); this.competition_type = (zenvodor.app.scene.CompetitionType)u8Temp;
				bin.Get_( out u8Temp ); this.result_type = (zenvodor.app.scene.CalcResultAtOnce)u8Temp;
			}
		}
		
		
		
		//----------------------------------------------
		/// <summary>
		/// 国战挑战次数
		/// </summary>
		public class RepLeagueJoinTimes : PackBaseSTC
		{
			/// <summary>
			/// A uint, four bytes wide, unlike the ushort counts used by the list packets.
			/// </summary>
			public uint times;

			public RepLeagueJoinTimes()
			{
				// Writes the message id straight into header rather than calling SetHeader as the
				// rune packets do.
				this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_LEAGUE_JOIN_TIMES;
			}
			public override void FromBin( Net.ByteArray bin )
			{
				base.FromBin( bin );
				bin.Get_( out this.times );
			}
		}

		/// <summary>
		/// 国战排行榜
		/// </summary>
		public class BigLeagueRankItem
		{
			public uint char_idx;
			public uint distance;
			public byte avatar_idx;
			public string char_name;

			/// <summary>
			/// char_name occupies a fixed 25-byte field, so every rank item has the same width on
			/// the wire whatever the name's length.
			/// </summary>
			public void FromBin( Net.ByteArray bin )
			{
				bin.Get_( out this.char_idx );
				bin.Get_( out this.distance );
				bin.Get_( out this.avatar_idx );
				char_name = bin.GetStringData( 25 );
			}
		}

		public class RaceMaxDistance
		{
			public byte  idx; //1,..7
			public uint  distance;
			/// <summary>
			/// Reads the one-byte idx and then the uint distance.
			/// </summary>
			public void FromBin( Net.ByteArray bin )
			{
				bin.Get_( out this.idx );
				bin.Get_( out this.distance );
			}
		}
		//国战记录回复
		[Serializable]
		public class RepBigLeagueRankList : PackBaseSTC
		{
			public byte    is_finish;
			public uint	   self_ranking; //默认0xFFFFFFFF，如果为0xFFFFFFFF表示上次未纪录
			public uint	   selfDistance;
			
			public ushort    amount;	//
			public List<BigLeagueRankItem> itemList = new List<BigLeagueRankItem>();
			/// <summary>
			/// Always seven slots. FromBin puts a new object in every slot before anything reads
			/// them.
			/// </summary>
			public RaceMaxDistance[] raceDisList = new RaceMaxDistance[7];

			public RepBigLeagueRankList()
			{
				this.header = (ushort)(GameEvent.WebEvent.KMSGIDX_REP_BIG_LEAGUE_RANK);
			}

			/// <summary>
			/// Wire order is is_finish, self_ranking, seven race distance records, amount, then
			/// amount rank items.
			/// </summary>
			public override void FromBin( Net.ByteArray bin )
			{
				base.FromBin( bin );

				bin.Get_( out this.is_finish );
				bin.Get_( out this.self_ranking );
				// The seven records have no count of their own. The loop bound must stay equal to
				// both the array size and what the sender writes, or every later field is misread.
				for (uint i = 0; i < 7; i++)
				{
					this.raceDisList[i] = new RaceMaxDistance();
					this.raceDisList[i].FromBin( bin );
				}
				// The count of rank items follows the fixed block. A count of 0 leaves itemList
				// empty.
				bin.Get_( out this.amount );
				for (uint i = 0; i < amount; i++)
				{
					BigLeagueRankItem item = new BigLeagueRankItem();
					item.FromBin( bin );
					itemList.Add( item );
				}
			}
		}
		//挑战次数更改
		/**
		 * @brief 挑战次数更新
		 * 
		 */
		public class RepCompetitionTimesUpdate : PackBaseSTC
		{
			public ushort	times;  //改变挑战次数倍数 （乘10）

			public RepCompetitionTimesUpdate()
			{
				this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_COMPETITION_TIMES_UPDATE;
			}
			public override void FromBin( Net.ByteArray bin )
			{
				base.FromBin( bin );
				bin.Get_( out this.times );
			}
		}

		/// <summary>
		/// 国战记录回复-上届
		/// </summary>
		public class RepBigLeagueRankListLast : PackBaseSTC
		{
			public byte    is_finish;
			public uint	   self_ranking; //默认0xFFFFFFFF，如果为0xFFFFFFFF表示上次未纪录
			public ushort    amount;	//
			public List<BigLeagueRankItem> itemList = new List<BigLeagueRankItem>();

			public RepBigLeagueRankListLast()
			{
				this.header = (ushort)(GameEvent.WebEvent.KMSGIDX_REP_BIG_LEAGUE_RANK_LAST);
			}

			/// <summary>
			/// Same layout as RepBigLeagueRankList without the seven race distance records, so
			/// amount follows self_ranking directly.
			/// </summary>
			public override void FromBin( Net.ByteArray bin )
			{
				base.FromBin( bin );

				bin.Get_( out this.is_finish );
				bin.Get_( out this.self_ranking );
				bin.Get_( out this.amount );
				for (uint i = 0; i < amount; i++)
				{
					BigLeagueRankItem item = new BigLeagueRankItem();
					item.FromBin( bin );
					itemList.Add( item );
				}
			}
		}

		public class RepSpeedVerifyResult : PackBaseSTC
		{
			public byte isSuccess;

			public RepSpeedVerifyResult()
			{
				this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_SPEED_VERIFY_RESULT;
			}

			/// <summary>
			/// Only one byte follows the header. It is stored without interpreting it.
			/// </summary>
			public override void FromBin( Net.ByteArray bin )
			{
				base.FromBin( bin );

				bin.Get_( out this.isSuccess );
			}
		}

		public class RepWorldLeagueSelfRank : PackBaseSTC
		{
			public uint rank;

			public RepWorldLeagueSelfRank()
			{
				this.header = (ushort)(GameEvent.WebEvent.KMSGIDX_REP_WORLD_LEAGUE_SELF_RANK);
			}

			/// <summary>
			/// A single uint after the header.
			/// </summary>
			public override void FromBin( Net.ByteArray bin )
			{
				base.FromBin( bin );

				bin.Get_( out this.rank );
			}
		}                                            


	
		/// <summary>
		/// 符文列表
		/// </summary>
		[Serializable]
		public class RepRuneListElem
		{
			public uint rune_idx;
			public uint rune_count;

			/// <summary>
			/// Two uints per entry, the rune index and how many the player holds.
			/// </summary>
			public void FromBin( Net.ByteArray bin )
			{
				bin.Get_( out rune_idx );
				bin.Get_( out rune_count );
			}
		}

		/// <summary>
		/// 符文列表
		/// </summary>
		[Serializable]
		public class RepRuneList : PackBaseSTC
		{
			public ushort amount;
			public List<RepRuneListElem> itemList = new List<RepRuneListElem>();

			public RepRuneList()
			{
				SetHeader( GameEvent.WebEvent.kMSGIDX_REP_RUNE_LIST );
			}

			/// <summary>
			/// Reads a ushort count, then that many rune entries. Items are appended to the list.
			/// </summary>
			public override void FromBin( Net.ByteArray bin )
			{
				base.FromBin( bin );

				bin.Get_( out amount );
				for (uint i = 0; i < amount; i++)
				{
					RepRuneListElem item = new RepRuneListElem();
					item.FromBin( bin );
					itemList.Add( item );
				}
			}
		}

		[Serializable]
		public class RepRuneCellElem
		{
			public uint cell_idx;	//单元类型 [表符文表中定义]
			public uint fix_rune_idx;	//符文idx
			public zenvodor.app.rune.CellStateType state_type;

			/// <summary>
			/// Two uints and then a state byte cast to CellStateType.
			/// </summary>
			public void FromBin( Net.ByteArray bin )
			{
				bin.Get_( out cell_idx );
				bin.Get_( out fix_rune_idx );
				byte tempstate;
				bin.Get_( out tempstate );
				state_type = (zenvodor.app.rune.CellStateType)tempstate;
			}
		}

		/// <summary>
		/// 开启的符文单元列表，
		/// 包含内部的符文装配情况
		/// </summary>
		[Serializable]
		public class RepRuneCellList : PackBaseSTC
		{
			public ushort amount;
			public List<RepRuneCellElem> itemList = new List<RepRuneCellElem>();

			public RepRuneCellList()
			{
				SetHeader( GameEvent.WebEvent.kMSGIDX_REP_RUNE_CELL );
			}

			/// <summary>
			/// Same count-then-elements pattern as RepRuneList, using cell elements.
			/// </summary>
			public override void FromBin( Net.ByteArray bin )
			{
				base.FromBin( bin );

				bin.Get_( out amount );
				for (uint i = 0; i < amount; i++)
				{
					RepRuneCellElem item = new RepRuneCellElem();
					item.FromBin( bin );
					itemList.Add( item );
				}
			}
		}

		/// <summary>
		/// 符文操作结果
		/// </summary>
		public class RepRuneOperateResult : PackBaseSTC
		{
			public zenvodor.app.rune.OperateType action;	//对符文的操作
			public zenvodor.app.rune.ResultErrorType result;	//返回结果
			public uint cell_idx;		//表board中的idx字段
			public uint rule_idx; //商店表的唯一标识
			public uint rune_idx;
			public zenvodor.app.rune.CellStateType state_type;

			public RepRuneOperateResult()
			{
				SetHeader( GameEvent.WebEvent.kMSGIDX_REP_RUNE_OPERATE_RESULT );
			}

			/// <summary>
			/// The action and result bytes always come first. The action then decides which of
			/// cell_idx, rule_idx, rune_idx and state_type follow. Fields an action does not carry
			/// keep their previous values, which are zero on a new packet. An action outside the
			/// five cases reads nothing further.
			/// </summary>
			public override void FromBin( Net.ByteArray bin )
			{
				base.FromBin( bin );

				byte tempB;
				bin.Get_( out tempB );
				action = (zenvodor.app.rune.OperateType)tempB;
				bin.Get_( out tempB );
				result = (zenvodor.app.rune.ResultErrorType)tempB;

				switch (action)
				{
					// Unlocking a cell sends the cell and its new state.
					case zenvodor.app.rune.OperateType.RUNE_OPERATE_DEBLOCK:
						{
							bin.Get_( out cell_idx );
							bin.Get_( out tempB );
							state_type = (zenvodor.app.rune.CellStateType)tempB;
						}
						break;
					// Fitting a rune names both the cell and the rune placed in it.
					case zenvodor.app.rune.OperateType.RUNE_OPERATE_FIX:
						{
							bin.Get_( out cell_idx );
							bin.Get_( out rune_idx );
						}
						break;
					// Removing a rune needs only the cell.
					case zenvodor.app.rune.OperateType.RUNE_OPERATE_UNFIX:
						{
							bin.Get_( out cell_idx );
						}
						break;
					case zenvodor.app.rune.OperateType.RUNE_OPERATE_BUY:
						{
							bin.Get_( out rule_idx );
							bin.Get_( out rune_idx );
						}
						break;
					// Composing reports only the resulting rune.
					case zenvodor.app.rune.OperateType.RUNE_OPERATE_COMPOSE:
						{
							bin.Get_( out rune_idx );
						}
						break;
				}
			}
		}

		/// <summary>
		/// On the wire each element is one type byte followed by an 8-byte body. A type that needs
		/// fewer body bytes is padded up to that width.
		/// </summary>
		public class RepRuneOperateElem
		{
			public zenvodor.app.rune.AttachType attach_type;//操作详细类型
			public uint cell_idx;		//表board中的idx字段
			public uint rune_idx;//opeArt为符文的idx
			public uint rune_count;
			public zenvodor.app.rune.CellStateType state_type;

			public void FromBin( Net.ByteArray bin )
			{
				byte tempB;
				bin.Get_( out tempB );
				attach_type = (zenvodor.app.rune.AttachType)tempB;

				// Read position just after the type byte; the body length is measured from here.
				int read_len = bin.mRP;

				switch (attach_type)
				{
					case zenvodor.app.rune.AttachType.RUNE_OPERATE_ATTACH_DEBLOCK:
						{
							bin.Get_( out cell_idx );
							bin.Get_( out tempB );
							state_type = (zenvodor.app.rune.CellStateType)tempB;
						}
						break;
					case zenvodor.app.rune.AttachType.RUNE_OPERATE_ATTACH_ADD:
					case zenvodor.app.rune.AttachType.RUNE_OPERATE_ATTACH_CHANGE:
						{
							bin.Get_( out rune_idx );
							bin.Get_( out rune_count );
						}
						break;
					case zenvodor.app.rune.AttachType.RUNE_OPERATE_ATTACH_DEL:
						{
							bin.Get_( out rune_idx );
						}
						break;
				}

				// Worked example: DEBLOCK reads a uint and a byte (5 bytes), so gap_len is 3 and
				// Move skips those 3. ADD or CHANGE read two uints (8 bytes), so the gap is 0. DEL
				// reads 4 bytes and skips 4. An unknown type reads nothing and skips all 8. In
				// each case the next element starts 9 bytes after this one began.
				int last_len = 8;
				int encode_len = bin.mRP - read_len;

				int gap_len = last_len - encode_len;

				bin.Move( (byte)gap_len );
			}
		}

		[Serializable]
		public class RepRuneOperateList : PackBaseSTC
		{
			public zenvodor.app.rune.OperateType action;
			public ushort num;
			public List<RepRuneOperateElem> elems = new List<RepRuneOperateElem>();

			public RepRuneOperateList()
			{
				SetHeader( GameEvent.WebEvent.kMSGIDX_REP_RUNE_OPERATE_ATTACH );
			}

			/// <summary>
			/// Reads the action byte and the element count, then num fixed-width elements.
			/// </summary>
			public override void FromBin( Net.ByteArray bin )
			{
				base.FromBin( bin );

				byte tempB;
				bin.Get_( out tempB );
				action = (zenvodor.app.rune.OperateType)tempB;
				bin.Get_( out num );

				for (int i = 0; i < num; i++)
				{
					RepRuneOperateElem item = new RepRuneOperateElem();
					item.FromBin( bin );
					elems.Add( item );
				}
			}
		}
	}
}
