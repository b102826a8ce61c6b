/*
 * Holds a 16-bit message header, serialized as the first field of every derived packet.
 */
using System;
using System.Text;
using Net;

namespace zenvodor.protocol
{
	public class PacketBase
	{
        public UInt16 header;

		public void SetHeader(UInt32 aHeader)
		{
            // Values above 65535 keep only their low 16 bits.
            header = (UInt16)aHeader;
		}

		virtual public byte[] ToBin()
		{
            return BitConverter.GetBytes(header);
		}

        virtual public void FromBin(ByteArray bin)
		{
            bin.Get_(out header);
		}

	}
}
