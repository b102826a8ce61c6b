/*
 * Builds the fixed-size binary condition for entering an instance, and defines record types read
 * back from binary. EnterInstanceCondition wraps InnerUnion, which holds up to five optional
 * payloads. Its ToBin writes the first non-null payload in a fixed order, or padding when none is
 * set. Each payload pads itself to the same width, so the union's size does not depend on which
 * branch is written. The element and award classes only read their fields with FromBin, in the
 * order that FromBin lists, from a ByteArray the caller passes in. PickUpAwardParam is plain data.
 */
using Net;
using zenvodor.app.unit;
using zenvodor.app;

namespace zenvodor.app.scene
{
    public class EnterInstanceCondition
    {
        /// <summary>
        /// Created empty, so ToBin writes only padding until the caller sets one of its payload
        /// fields.
        /// </summary>
        public EnterInstanceCondition.InnerUnion m_InnerUnion = new EnterInstanceCondition.InnerUnion();

        public EnterInstanceCondition()
        {
        }

        public byte[] ToBin()
        {
            ByteArray byteArray = new ByteArray();
            byteArray.Put(this.m_InnerUnion.ToBin());
            return byteArray.GetData();
        }

        /// <summary>
        /// No tag byte is written here, only the chosen payload's bytes, so the same 12-byte slot
        /// carries any of the five payload kinds.
        /// </summary>
        public class InnerUnion
        {
            public RelayCarIDx relayCarIDs = null;

            public CarMaster carMaster = null;

            public CarBigReward carBigReward = null;

            public CarChallenge carChallenge = null;

            public CarTeamChallenge carTeamChallenge = null;

            public InnerUnion()
            {
            }

            /// <summary>
            /// Checks the fields in declaration order and returns the first non-null payload. If
            /// both carMaster and carChallenge are set, for example, only carMaster is written.
            /// </summary>
            public byte[] ToBin()
            {
                if (this.relayCarIDs != null)
                {
                    return this.relayCarIDs.ToBin();
                }
                if (this.carMaster != null)
                {
                    return this.carMaster.ToBin();
                }
                if (this.carBigReward != null)
                {
                    return this.carBigReward.ToBin();
                }
                if (this.carChallenge != null)
                {
                    return this.carChallenge.ToBin();
                }
                if (this.carTeamChallenge != null)
                {
                    return this.carTeamChallenge.ToBin();
                }
                ByteArray byteArray = new ByteArray();
                // Twelve bytes matches every branch when a uint takes four bytes. RelayCarIDx and
                // CarChallenge write three uints. CarMaster and CarBigReward write one uint plus 8
                // bytes. CarTeamChallenge writes two uints, one byte and 3 bytes.
                byteArray.appendMargin(12);
                return byteArray.GetData();
            }
        }
    }

    public class CarBigReward
    {
        public uint car_idx;

        public CarBigReward()
        {
        }

        public byte[] ToBin()
        {
            ByteArray byteArray = new ByteArray();
            byteArray.Put(this.car_idx);
            // Pads 8 bytes after the four-byte index so this payload fills the 12-byte union slot.
            byteArray.appendMargin(8);
            return byteArray.GetData();
        }
    }

    public class CarChallenge
    {
        public uint target_id;

        public uint slot_id;

        public uint car_tid;

        public CarChallenge()
        {
        }

        public byte[] ToBin()
        {
            ByteArray byteArray = new ByteArray();
            byteArray.Put(this.target_id);
            byteArray.Put(this.slot_id);
            byteArray.Put(this.car_tid);
            return byteArray.GetData();
        }
    }

    public class CarChallengeInfoEle
    {
        public uint char_id;

        public uint slot_id;

        public uint score;

        public uint reward_left_time;

        public CarChallengeInfoEle()
        {
        }

        public void FromBin(ByteArray bin)
        {
            bin.Get_(out char_id);
            bin.Get_(out slot_id);
            bin.Get_(out score);
            bin.Get_(out reward_left_time);
        }
    }

    public class CarMaster
    {
        public uint car_idx;

        public CarMaster()
        {
        }

        public byte[] ToBin()
        {
            ByteArray byteArray = new ByteArray();
            byteArray.Put(this.car_idx);
            // Same layout as CarBigReward: 4 + 8 = 12 bytes.
            byteArray.appendMargin(8);
            return byteArray.GetData();
        }
    }

    public class CarTeamChallenge
    {
        public uint target_id;

        public uint slot_id;

        public byte group_lv;

        public CarTeamChallenge()
        {
        }

        public byte[] ToBin()
        {
            ByteArray byteArray = new ByteArray();
            byteArray.Put(this.target_id);
            byteArray.Put(this.slot_id);
            byteArray.Put(this.group_lv);
            // 4 + 4 + 1 + 3 = 12 bytes, the same width as the other union branches.
            byteArray.appendMargin(3);
            return byteArray.GetData();
        }
    }

    public class CarTeamChallInfoEle
    {
        public uint char_id;

        public uint slot_id;

        public uint score;

        public uint reward_left_time;

        public uint capture_left_time;

        public uint car_team_fund_time;

        public uint car_team_id;

        public uint car_tid;

        public uint car_team_capture_time;

        public CarTeamChallInfoEle()
        {
        }

        public void FromBin(ByteArray bin)
        {
            bin.Get_(out char_id);
            bin.Get_(out slot_id);
            bin.Get_(out score);
            bin.Get_(out reward_left_time);
            bin.Get_(out capture_left_time);
            bin.Get_(out car_team_fund_time);
            bin.Get_(out car_team_id);
            bin.Get_(out car_tid);
            bin.Get_(out car_team_capture_time);
        }
    }

    public class CompDataEle
    {
        public uint char_idx;

        public uint score;

        public string name = string.Empty;

        public byte is_global;

        public byte avatar_idx;

        public CompDataEle()
        {
        }

        public void FromBin(ByteArray bin)
        {
            bin.Get_(out char_idx);
            bin.Get_(out score);
            bin.Get_(out is_global);
            bin.Get_(out avatar_idx);
            // FromBin follows the wire order, not the declaration order: name comes after
            // is_global and avatar_idx and is read with a length argument of 25. Reading it
            // earlier would shift every later field.
            name = bin.GetStringData(25);
        }
    }

    public class InstancePropInfo
    {
        public byte add_amount;

        public uint[] prop_add_list = new uint[20];

        public InstancePropInfo()
        {
        }

        public byte[] ToBin()
        {
            ByteArray byteArray = new ByteArray();
            byteArray.Put(this.add_amount);
            // Only the first add_amount entries are written. If add_amount exceeds 20, the loop
            // indexes past prop_add_list and throws IndexOutOfRangeException.
            for (int i = 0; i < this.add_amount; i++)
            {
                byteArray.Put(this.prop_add_list[i]);
            }
            // Pads the unused slots so the list area stays 20 uints wide. With add_amount 5, five
            // uints are written and (20 - 5) * 4 = 60 padding bytes follow, 80 bytes in all.
            byteArray.appendMargin((byte)((20 - this.add_amount) * 4));
            return byteArray.GetData();
        }
    }

    public class RelayCarIDx
    {
        public uint car_idx;

        public uint car_idx2;

        public uint car_idx3;

        public byte[] ToBin()
        {
            ByteArray byteArray = new ByteArray();
            byteArray.Put(this.car_idx);
            byteArray.Put(this.car_idx2);
            byteArray.Put(this.car_idx3);
            return byteArray.GetData();
        }
    }

    /// <summary>
    /// Has no serializer of its own; InstanceResult.ToBin writes its three fields inline for each
    /// picked-up item.
    /// </summary>
    public class PickUpAwardParam
    {
        public byte award_type;

        public uint award_value;

        public uint award_expend;
    }

    public class RepLanbetecTopRankAwardItem
    {
        public byte rank_type;

        public uint ranking;

        public uint award_time;

        public RepLanbetecTopRankAwardItem()
        {
        }

        public void FromBin(ByteArray bin)
        {
            bin.Get_(out rank_type);
            bin.Get_(out ranking);
            bin.Get_(out award_time);
        }
    }
}
