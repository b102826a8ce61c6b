/*
 * Holds two 32-bit identifiers that together identify a client session.
 */
using System;

namespace zenvodor.app
{
	public class ClientUID
	{
		public UInt32 fepsrv_uid;
		public UInt32 fepsession_uid;

		public ClientUID()
		{

		}
	}
}
