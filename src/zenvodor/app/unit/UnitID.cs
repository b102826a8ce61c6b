using Net;

namespace zenvodor.app.unit
{
    /// <summary>
    /// Names one unit on the wire: its UnitType byte, then the 4-byte index that type uses (a
    /// player's char_idx or a car's car_idx; the two share the slot like a union).
    /// </summary>
    public class UnitID
    {
        public class PlayerID
        {
            public uint char_idx;
        }

        public class CarID
        {
            public ulong car_idx;
        }

        public class InnerUnion
        {
            public PlayerID player = new PlayerID();
            public CarID car = new CarID();
        }

        public UnitType type = UnitType.UNITTYPE_INVALID;
        public InnerUnion innerUnion = new InnerUnion();

        public void FromBin(ByteArray bin)
        {
            byte type_;
            bin.Get_(out type_);
            type = (UnitType)type_;
            uint idx;
            bin.Get_(out idx);
            innerUnion.player.char_idx = idx;
            innerUnion.car.car_idx = idx;
        }

        public byte[] ToBin()
        {
            ByteArray bin = new ByteArray();
            bin.Put((byte)type);
            bin.Put(type == UnitType.UNITTYPE_CAR ? (uint)innerUnion.car.car_idx : innerUnion.player.char_idx);
            return bin.GetData();
        }
    }
}
