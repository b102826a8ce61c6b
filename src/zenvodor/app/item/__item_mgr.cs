/*
 * Holds item-use target and car-shop records decoded from a ByteArray. UseDstObject also encodes
 * itself in the same order it reads: a one-byte target type followed by the unit's own binary
 * form.
 */
using System;
using UnityEngine;
using Net;
using zenvodor.app.unit;

namespace zenvodor.app.item
{
    public class UseDstObject
    {
        public UseDstObjectType dst_type;
        public UnitID unit_id;

        public UseDstObject()
        {
            unit_id = new UnitID();
        }

        public void FromBin(ByteArray bin)
        {
            byte dst_type_;
            bin.Get_(out dst_type_);
            dst_type = (UseDstObjectType)dst_type_;
            unit_id.FromBin(bin);
        }

        public Byte[] ToBin()
        {
            ByteArray bin = new ByteArray();
            bin.Put((Byte)dst_type);
            bin.Put(unit_id.ToBin());
            return bin.GetData();
        }
    }

    public class CarShopData
    {
        public uint car_idx;
        public uint time;
        public byte flag;
        /// <summary>
        /// receiveTime is not part of the layout FromBin reads, so it keeps whatever value is
        /// assigned elsewhere.
        /// </summary>
        public uint receiveTime;
        public void FromBin(ByteArray bin)
        {
            bin.Get_(out car_idx);
            bin.Get_(out time);
            bin.Get_(out flag);
        }
    }
}
