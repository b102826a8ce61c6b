/*
 * Extends the base packet with a client identifier pair. The pair is written and read right after
 * the header, and in the same order both ways.
 */
using Net;
using zenvodor.app;

namespace zenvodor.protocol
{
	public class PackBaseSTC : PacketBase
	{
        public ClientUID client_uid;

		public PackBaseSTC()
		{
			client_uid = new ClientUID();
		}

        override public void FromBin(ByteArray bin)
        {
            base.FromBin(bin);

            // The read order must mirror ToBin: the server identifier first, then the session
            // identifier.
            bin.Get_(out client_uid.fepsrv_uid);
            bin.Get_(out client_uid.fepsession_uid);
        }


        override public byte[] ToBin()
        {
            ByteArray bin = new Net.ByteArray();
            bin.Put(base.ToBin());

            bin.Put(client_uid.fepsrv_uid);
            bin.Put(client_uid.fepsession_uid);

            return bin.GetData();
        }

	}
}
