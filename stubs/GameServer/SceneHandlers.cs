// Stands in for the game server's scene server: the requests the client sends once it is in the
// main scene (NetGameFlow.SendInitialProtocol) and the ping. Add the replies of further jobs here
// or in a file of their own, one handler per request id, registered in Register.
using System;
using Net;
using zenvodor.app.item;

namespace GameServerStandIn
{
    public static class SceneHandlers
    {
        public static void Register(GameServer server)
        {
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_PING, OnReqPing);
            server.Register(GameEvent.WebEvent.kMSGIDX_SCENE_RES_LOADED, OnSceneResLoaded);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_ITEM_QUERYBAG, OnReqQueryItemBag);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_CLIENT_SETTINGS, OnReqClientSettings);
        }

        /// <summary>
        /// c2ss.ReqPing → ss2c.RepPing (header only).
        /// </summary>
        private static void OnReqPing(Session session, ByteArray bin)
        {
            session.Send(session.Reply(GameEvent.WebEvent.kMSGIDX_REP_PING));
        }

        /// <summary>
        /// c2ss.SceneResLoaded: the client has loaded the scene; no reply.
        /// </summary>
        private static void OnSceneResLoaded(Session session, ByteArray bin)
        {
            Console.WriteLine("session " + session.m_ID + ": scene loaded");
        }

        /// <summary>
        /// c2ss.ReqClientSettings { CharacterClientSettings }: the guide flags and control choice
        /// are kept with the character and come back in its CharacterInfo; → ss2c.RepClientSettings
        /// { CharacterClientSettings } with what is kept.
        /// </summary>
        private static void OnReqClientSettings(Session session, ByteArray bin)
        {
            if (session.m_Character == null)
            {
                return;
            }
            session.m_Character.m_Info.bin_client_settings.FromBin(bin);
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_CLIENT_SETTINGS);
            reply.Put(session.m_Character.m_Info.bin_client_settings.ToBin());
            session.Send(reply);
        }

        /// <summary>
        /// c2ss.ReqQueryItemBag → ss2c.NotifyItemList { group, warehouse_bag_slot_count, ushort
        /// amount, elems }: the character's warehouse bag, empty in the stand-in.
        /// </summary>
        private static void OnReqQueryItemBag(Session session, ByteArray bin)
        {
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_NOTIFY_ITEM_LIST);
            reply.Put((byte)ItemGroupID.ITEM_STORAGE_TYPE_INVENTORY_WAREHOUSE);
            reply.Put((byte)0);
            reply.Put((ushort)0);
            session.Send(reply);
        }
    }
}
