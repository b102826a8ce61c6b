/*
 * Stores incoming chat as ChatInfo objects in capped per-channel histories (world, private, guild)
 * and in a combined notice feed, and builds outgoing chat requests. Event handlers turn chat
 * packets, activity openings, gag results and system notices into pooled ChatInfo objects and pass
 * them to insertChatInfo. insertChatInfo routes each entry by chat type, drops the oldest entry
 * once a history passes its cap, mirrors a copy into the notice feed, and raises
 * EVENT_INFO_UPDATE. Offline guild messages are buffered and sorted, then converted after a delay
 * and placed ahead of the live guild history. Static helpers produce the colour tags, channel
 * labels, sender names and localised system-notice text that chat cells display, and a per-channel
 * timestamp map supplies send cooldowns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static zenvodor.protocol.ss2c;
using static zenvodor.protocol.c2ss;
using static GameEvent;
using zenvodor.app.scene;
using zenvodor.app.chat;
using System.Text.RegularExpressions;
using System.Text;
using zenvodor.app.item;
using zenvodor.app.unit;
using zenvodor.app.activity;


/// <summary>
/// Gets RegistEvent, UnRegistEvent, SendEvent and SetIsInit from DataUserBase. It runs as a scene
/// component through Awake, Start and OnEnable, and other code reaches it through the static
/// Singleton accessor.
/// </summary>
public class ChatDataManager : DataUserBase
{
	/// <summary>
	/// Assigned in Awake. Singleton() returns it and creates an instance with new only while
	/// nothing has been assigned.
	/// </summary>
	private static ChatDataManager chatManager = null;

	public static bool canJumpToScreen = true;
	
	/// <summary>
	/// Recycled ChatInfo objects. Start seeds it with 20, getChatInfoInPool takes from the front,
	/// and putChatInfoIntoPool appends objects dropped from a full history.
	/// </summary>
	public List<ChatInfo> m_chatInfoPool = new List<ChatInfo>();
	
	/// <summary>
	/// Per channel, holds the Time.time of the last send. getCDByType measures elapsed time against
	/// this stamp, and a channel with no entry has no cooldown.
	/// </summary>
	private Dictionary<ChatType, float> channelCDDic = new Dictionary<ChatType, float>();
	
	/// <summary>
	/// World history. Besides world messages it also receives horn, tip and most system entries,
	/// all trimmed against msg_max_count.
	/// </summary>
	public List<ChatInfo> mWorldChatInfoList = new List<ChatInfo>();
    public List<ChatInfo> mFriendChatInfoList = new List<ChatInfo>();
    public List<ChatInfo> mGuildChatInfoList = new List<ChatInfo>();
    /// <summary>
    /// Holds copies made by cloneInfoToInfo, not the objects stored in the channel lists.
    /// insertChatInfo never trims it; resetNoticeList filters it and shortens it.
    /// </summary>
    public List<ChatInfo> mNoticeAndHornList = new List<ChatInfo>();

    /// <summary>
    /// Written by insertChatInfo after every insert, and also overwritten by getChatInfoString with
    /// whatever it formats.
    /// </summary>
    public ChatInfo lastChatInfo = null;
    
    /// <summary>
    /// Cap for the world, private and guild histories. Adding a 51st world entry removes index 0,
    /// leaving 50. The guild list is trimmed before adding once it holds more than 49, so it also
    /// settles at 50.
    /// </summary>
    int msg_max_count = 50;

    /// <summary>
    /// Raw offline guild records accumulated across response batches until dealChatListInfo
    /// converts them.
    /// </summary>
    private List<CarBandChatTxtInfo> guildChatList = new List<CarBandChatTxtInfo>();

	void Awake()
	{
		// Registers the scene instance so that later Singleton() calls return this component
		// instead of constructing a new one.
		chatManager = this;
	}
	
	void Start()
	{
        // Pre-allocates 20 pooled objects. The pool can grow past this as trimmed history entries
        // are returned.
        for (int i = 0; i < 20; i++)
		{
			ChatInfo info = new ChatInfo();
			m_chatInfoPool.Add(info);
		}
	}
	
	/// <summary>
	/// Never returns null: an empty pool yields a fresh object. putChatInfoIntoPool does not reset
	/// sender_idx, sender_name, cur_grade or pane_name, so a reused object can still carry them;
	/// every caller sets the fields it needs.
	/// </summary>
	public ChatInfo getChatInfoInPool()
	{
		if (m_chatInfoPool.Count > 0)
		{
			ChatInfo info = m_chatInfoPool[0];
			m_chatInfoPool.RemoveAt(0);	
			return info;
		}
		return new ChatInfo();
	}
	
	/// <summary>
	/// Null is ignored. Only size, text, type (reset to world), notice, guild index and content
	/// type are reset before the object goes back to the end of the pool.
	/// </summary>
	public void putChatInfoIntoPool(ChatInfo info)
	{
		if (info != null)
		{
			info.chat_size = 0;
			info.chat_txt = string.Empty;
			info.chat_type = ChatType.CT_WORLD;
			info.notice_info = null;
			info.guild_idx = default(uint);
			info.content_type = 0;
			m_chatInfoPool.Add(info);
		}
	}

	public void setCDTime(ChatType type)
	{
        // Overwrites any earlier stamp, so the cooldown always runs from the most recent send on
        // that channel.
        channelCDDic[type] = Time.time;
	}
	
	/// <summary>
	/// Returns the seconds still to wait. Example with a 10-second interval, sent at t=100: at
	/// t=104, elapsed is 4 and the result is 6; at t=111, elapsed 11 exceeds 10 and the result is
	/// 0. At exactly 10 elapsed the else branch also gives 0. Channels whose interval is 0 always
	/// report 0.
	/// </summary>
	public float getCDByType(ChatType type)
	{
        if (channelCDDic.TryGetValue(type, out var v))
		{
			float realTime = Time.time;
            if (realTime - v > getCDTimeByType(type))
			{
				return 0;	
			}
			else
			{
                return getCDTimeByType(type) - (realTime - v);
			}
		}

        return 0;
	}

    public static ChatDataManager Singleton()
	{
		if(chatManager == null)
		{
			chatManager = new ChatDataManager();
		}
		return chatManager;
	}

    public override void SetIsInit(bool IsInit)
    {
        base.SetIsInit(IsInit);
        // Clearing on de-initialisation empties all four histories. Cooldown stamps, the offline
        // guild buffer and its flags are left as they are.
        if (IsInit == false)
        {
            mWorldChatInfoList.Clear();
            mFriendChatInfoList.Clear();
            mGuildChatInfoList.Clear();
            mNoticeAndHornList.Clear();
        }
    }

    void OnEnable()
    {
        // The six handlers here are removed in OnDisable in the same pairs, so incoming messages
        // are recorded only while this component is enabled.
        RegistEvent(WebEvent.kMSGIDX_CHAT, OnHandleChatInfo);// 增加聊天事件监听
        RegistEvent(WebEvent.kMSGIDX_REP_CAR_BAND_CHAT_LIST, OnHandleGuildChatListInfo);
        RegistEvent(WebEvent.kMSGIDX_REP_GAG_RESULT, OnHandleGagResult);
        RegistEvent(WebEvent.kMSGIDX_REP_NOTICE_ACTIVITY_UPDATE, OnHandleActivityStatusUpdate);
        RegistEvent(WebEvent.kMSGIDX_REP_NOTICE_SYSTEM, OnHandleNoticeSysInfo);
        RegistEvent(FightingEvent.EVENT_FIGHT_CHANGE_USER, OnHandleChangleUser);
    }

    void OnDisable()
    {
        UnRegistEvent(WebEvent.kMSGIDX_CHAT, OnHandleChatInfo);// 移除聊天事件监听
        UnRegistEvent(WebEvent.kMSGIDX_REP_CAR_BAND_CHAT_LIST, OnHandleGuildChatListInfo);
        UnRegistEvent(WebEvent.kMSGIDX_REP_GAG_RESULT, OnHandleGagResult);
        UnRegistEvent(WebEvent.kMSGIDX_REP_NOTICE_ACTIVITY_UPDATE, OnHandleActivityStatusUpdate);
        UnRegistEvent(WebEvent.kMSGIDX_REP_NOTICE_SYSTEM, OnHandleNoticeSysInfo);
        UnRegistEvent(FightingEvent.EVENT_FIGHT_CHANGE_USER, OnHandleChangleUser);
    }

    private object OnHandleActivityStatusUpdate(object pSender)
    {
        RepActivityStatusUpdate reqInfo = pSender as RepActivityStatusUpdate;
        // Only the PVP activity opening produces a message; other activity types and statuses are
        // ignored.
        if (reqInfo.activity_type == ActivityType.ACTIVITY_TYPE_PVP && reqInfo.status == ActivityEvent.ACTIVITY_EVENT_TYPE_OPEN)
        {
            ChatInfo tempinfo = getChatInfoInPool();
            tempinfo.chat_type = ChatType.CT_Tip;
            tempinfo.sender_idx = 0;
            tempinfo.content_type = 0;
            tempinfo.chat_txt = Localization.Get("CHAT_43");
            tempinfo.sender_name = string.Empty;
            // The panel name travels with the entry, and cloneInfoToInfo copies it into the
            // notice-feed copy as well.
            tempinfo.pane_name = "UIOnlineRaceModelSelection";
            insertChatInfo(tempinfo);
        }
        return null;
    }

    private object OnHandleChangleUser(object pSender)
    {
        // Switching user empties the same four histories as SetIsInit(false), so one account's
        // messages are not shown to the next.
        mWorldChatInfoList.Clear();
        mFriendChatInfoList.Clear();
        mGuildChatInfoList.Clear();
        mNoticeAndHornList.Clear();
        return null;
    }

    public void resetNoticeList()
    {
        // An empty feed is left as it is.
        if (mNoticeAndHornList.Count < 1)
        {
            return;
        }
        List<ChatInfo> temp = new List<ChatInfo>();
        for (int i = 0; i < mNoticeAndHornList.Count;i++)
        {
            ChatInfo info = mNoticeAndHornList[i];
            // Keeps only horn, tip and system entries; world, private and guild copies are
            // dropped.
            if (!(info.chat_type == ChatType.CT_WORLD || info.chat_type == ChatType.CT_PRIVATE || info.chat_type == ChatType.CT_GUILD))
            {
                temp.Add(info);
            }
        }
        // Replaces the list object itself, so any code still holding the old reference keeps
        // seeing the unfiltered list.
        mNoticeAndHornList = temp;

        // Keeps the newest five by removing from the front. Example: 9 entries with 2 world copies
        // leaves 7 after filtering, then the two oldest are removed.
        while (mNoticeAndHornList.Count > 5)
        {
            mNoticeAndHornList.RemoveAt(0);
        }
    }

    /// <summary>
    /// 车队战通告消息
    /// </summary>
    private object OnHandleGuildChatListInfo(object pSender)
    {
        // A response can arrive in several batches. Batches append to the buffer until
        // dealChatListInfo has consumed it (isAdded true); the next batch after that starts a
        // fresh buffer.
        if (isAdded)
        {
            guildChatList.Clear();
            isAdded = false;
        }
        RepCarBandChatList data = pSender as RepCarBandChatList;
        guildChatList.AddRange(data.list);
        // The whole buffer is re-sorted after each batch, so the order does not depend on which
        // batch a record came in.
        guildChatList.Sort(new GuildChatInfoSort());
        // Each batch schedules its own delayed call. The first call to run converts everything
        // buffered so far and sets isAdded, and the later scheduled calls return at once.
        Invoke("dealChatListInfo", 0.8f);
        return null;
    }

    private object OnHandleNoticeSysInfo(object pSender)
    {
        RepNoticeSystem data = pSender as RepNoticeSystem;
        ChatInfo info = getChatInfoInPool();
        info.chat_type = ChatType.CT_SYSTEM;
        info.sender_idx = 0;
        info.sender_name = string.Empty;
        info.content_type = 0;
        // chat_txt is not filled here. fillItem later calls getNoticeMsg, which builds the text
        // from notice_info when the entry is rendered.
        info.notice_info = data;
        insertChatInfo(info);
        return null;
    }

    private object OnHandleGagResult(object pSender)
    {
        RepGagResult chatData = pSender as RepGagResult;
        // Only status 1 produces the localised tip; any other status adds nothing.
        if (chatData.status == 1)
        {
            ChatInfo chatInfo = getChatInfoInPool();
            chatInfo.chat_type = ChatType.CT_Tip;
            chatInfo.sender_idx = 0;
            chatInfo.content_type = 0;
            chatInfo.chat_txt = Localization.Get("CHAT_27");
            chatInfo.sender_name = string.Empty;
            insertChatInfo(chatInfo);
        }
        return null;
    }

    private object OnHandleChatInfo(object pSender)
    {
        // 增加至聊天记录
        ChatInfo packet = getChatInfoInPool();
        // Copies the packet into a pooled object, so the lists own their own instance rather than
        // the object carried by the event.
        cloneInfoToInfo(pSender as ChatInfo, packet);
        insertChatInfo(packet);
        return null;
    }

    private bool isAdded = false;
    private void dealChatListInfo()
    {
        // The guard makes only the first of several scheduled calls do the work.
        if (isAdded)
        {
            return;
        }

        // Set before the empty check, so an empty buffer still counts as handled and the next
        // batch clears it.
        isAdded = true;
        int count = guildChatList.Count;
        if (count < 1)
        {
            return;
        }

        CarBandChatTxtInfo item;
        ChatInfo message;
        List<ChatInfo> tempChatInfo = new List<ChatInfo>();
        // Builds guild entries in sorted buffer order. content_type and cur_grade are not
        // assigned, so pooled values for them stay as they were.
        for (int i = 0; i < count; i++)
        {
            item = guildChatList[i];
            message = getChatInfoInPool();
            message.chat_type = ChatType.CT_GUILD;
            message.sender_idx = item.sender_id;
            message.chat_txt = item.chat_txt;
            message.sender_name = item.sender_name;
            tempChatInfo.Add(message);
        }

        // Inserted ahead of the live guild messages. These entries are not mirrored into the
        // notice feed and are not trimmed here.
        mGuildChatInfoList.InsertRange(0, tempChatInfo);
        // Raises the guild-specific update event rather than EVENT_INFO_UPDATE.
        SendEvent(GameEvent.EventChat.EVENT_GUIDE_CHAT_INFO_UPDATE, null);
    }

    private bool isShowTip = false;
    private bool isReqGuildChat = false;
    public void showChatTip()
    {
        // The mystic shop request runs on every call; everything after the guard runs only on the
        // first call.
        ShopDataManager.Singleton().reqMysticShop();

        if (isShowTip)
        {
            return;
        }
        isShowTip = true;

        List<TipConfigInfo> tipList = DataConfigTip.Singleton().getChatTipList();

        // The int overload of Random.Range excludes its upper bound, so idx falls between 0 and
        // Count-1.
        int idx = UnityEngine.Random.Range(0, tipList.Count);
        TipConfigInfo info = tipList[idx];
        ChatInfo tempinfo = getChatInfoInPool();
        tempinfo.chat_type = ChatType.CT_Tip;
        tempinfo.sender_idx = 0;
        tempinfo.chat_txt = info.text;
        tempinfo.sender_name = string.Empty;
        insertChatInfo(tempinfo);

        // ReqGuildChatList has its own once-only flag as well, so the guild list request is sent
        // at most once either way.
        if (!isReqGuildChat)
        {
            ChatDataManager.Singleton().ReqGuildChatList();
            isReqGuildChat = true;
        }
        // Reached only on the first call, so the self-ranking request is sent once per instance.
        reqRankInfo();
    }

    private void reqRankInfo()
    {
        ReqWorldLeagueSelfRanking data = new ReqWorldLeagueSelfRanking();
        data.char_idx = DataUserManager.Singleton().GetUserInfo().ID;
        // Serialises the request before dispatch, the same order SendMsg uses.
        data.ToBin();
        SendEvent(WebEvent.kMSGIDX_REQ_WORLD_LEAGUE_SELF_RANKING, data);
    }

    /// <summary>
    /// Copies ten fields by assignment. notice_info is a reference type (it is produced by an `as`
    /// cast), so source and copy share one RepNoticeSystem object.
    /// </summary>
    public void cloneInfoToInfo(ChatInfo from, ChatInfo to)
    {
        to.chat_type = from.chat_type;
        to.sender_idx = from.sender_idx;
        to.cur_grade = from.cur_grade;
        to.chat_txt = from.chat_txt;
        to.sender_name = from.sender_name;
        to.chat_size = from.chat_size;
        to.guild_idx = from.guild_idx;
        to.content_type = from.content_type;
        to.notice_info = from.notice_info;
        to.pane_name = from.pane_name;
    }

	// 把当前聊天信息插入聊天列表
    public void insertChatInfo(ChatInfo info,bool needF = false)
	{
		// Each case decides which history stores the original, whether a copy goes to the notice
		// feed, and how the history is trimmed. Chat types with no case are not stored but still
		// update lastChatInfo and raise the event.
		switch (info.chat_type)
		{
			case ChatType.CT_WORLD:
				mWorldChatInfoList.Add(info);
                // Entries with content_type 1 stay in the world history but get no copy in the
                // notice feed.
                if (info.content_type != 1)
                {
                    ChatInfo tempinfo = getChatInfoInPool();
                    cloneInfoToInfo(info, tempinfo);
                    mNoticeAndHornList.Add(tempinfo);
                }

                // Trims after adding: the oldest entry is returned to the pool so its object can
                // be reused.
                if (mWorldChatInfoList.Count > msg_max_count)
				{
					putChatInfoIntoPool(mWorldChatInfoList[0]);
					mWorldChatInfoList.RemoveAt(0);
				}
				break;
			
			// Horn messages share the world history and are always mirrored, whatever their
			// content_type.
			case ChatType.CT_HORN:
                mWorldChatInfoList.Add(info);

                ChatInfo temp = getChatInfoInPool();
                cloneInfoToInfo(info, temp);
                mNoticeAndHornList.Add(temp);
                if (mWorldChatInfoList.Count > msg_max_count)
                {
                    putChatInfoIntoPool(mWorldChatInfoList[0]);
                    mWorldChatInfoList.RemoveAt(0);
                }   

                break;

            // Tips are stored like horn messages: world history plus an unconditional copy in the
            // notice feed.
            case ChatType.CT_Tip:
                mWorldChatInfoList.Add(info);
                ChatInfo mysticInfo = getChatInfoInPool();
                cloneInfoToInfo(info, mysticInfo);
                mNoticeAndHornList.Add(mysticInfo);
                if (mWorldChatInfoList.Count > msg_max_count)
                {
                    putChatInfoIntoPool(mWorldChatInfoList[0]);
                    mWorldChatInfoList.RemoveAt(0);
                }
                break;

            case ChatType.CT_SYSTEM:
                // Only the group set-master and group-challenge-attack notices go to the guild
                // history. All other system notices, and any with a null notice_info, take the
                // world path below.
                if (info.notice_info != null && (info.notice_info.type == NoticeSystemType.NOTICE_SYSTEM_TYPE_GROUP_SET_MASTER || info.notice_info.type == NoticeSystemType.NOTICE_SYSTEM_TYPE_GROUPCHALL_NOFITY_BE_ATTACK))
                {
                    // Trims before inserting: with 50 entries one is dropped and the new one makes
                    // 50 again.
                    if (mGuildChatInfoList.Count > msg_max_count - 1)
                    {
                        putChatInfoIntoPool(mGuildChatInfoList[0]);
                        mGuildChatInfoList.RemoveAt(0);
                    }

                    // needF inserts at the front and skips the notice-feed copy. The default false
                    // appends and mirrors.
                    if (needF)
                    {
                        mGuildChatInfoList.Insert(0, info);
                    }
                    else
                    {
                        mGuildChatInfoList.Add(info);
                        if (info.content_type != 1)
                        {
                            ChatInfo tempinfo_1 = getChatInfoInPool();
                            cloneInfoToInfo(info, tempinfo_1);
                            mNoticeAndHornList.Add(tempinfo_1);
                        }
                    }
                }
                else
                {
                    // Remaining system notices are stored and mirrored like horn messages.
                    mWorldChatInfoList.Add(info);
                    ChatInfo tempinfo = getChatInfoInPool();
                    cloneInfoToInfo(info, tempinfo);
                    mNoticeAndHornList.Add(tempinfo);
                    if (mWorldChatInfoList.Count > msg_max_count)
                    {
                        putChatInfoIntoPool(mWorldChatInfoList[0]);
                        mWorldChatInfoList.RemoveAt(0);
                    }	
                }

                break;
			case ChatType.CT_PRIVATE:
				mFriendChatInfoList.Add(info);
				if (info.content_type != 1)
				{
					ChatInfo tempinfo = getChatInfoInPool();
					cloneInfoToInfo(info, tempinfo);
					mNoticeAndHornList.Add(tempinfo);
				}
				// Private history uses the same cap of 50 as the world history.
				if (mFriendChatInfoList.Count > msg_max_count)
				{
					putChatInfoIntoPool(mFriendChatInfoList[0]);
					mFriendChatInfoList.RemoveAt(0);
				}
                // The message sound plays for every private entry stored, including ones whose
                // content_type keeps them out of the notice feed.
                SoundManager.Singleton().m_SoundEffect.Play("Message_tip", -1);
                break;
			case ChatType.CT_GUILD:
				// Same trim-first rule as the guild-bound system notices above.
				if (mGuildChatInfoList.Count > msg_max_count - 1)
				{
					putChatInfoIntoPool(mGuildChatInfoList[0]);
					mGuildChatInfoList.RemoveAt(0);
				}
				if (needF)
				{
					mGuildChatInfoList.Insert(0,info);	
				}
				else
				{
					mGuildChatInfoList.Add(info);
                    if (info.content_type != 1)
                    {
                        ChatInfo tempinfo = getChatInfoInPool();
                        cloneInfoToInfo(info, tempinfo);
                        mNoticeAndHornList.Add(tempinfo);
                    }
				}

                break;
        }
        // lastChatInfo and the event always refer to the original entry, never to the notice-feed
        // copy.
        lastChatInfo = info;
        SendEvent(GameEvent.EventChat.EVENT_INFO_UPDATE, info);
	}

    private bool isReqGuildChatList = false;
    /// <summary>
    /// isReqGuildChatList is never cleared in this class, so only the first call sends the offline
    /// guild message request.
    /// </summary>
    public void ReqGuildChatList()
    {
        if (isReqGuildChatList)
        {
            return;
        }
        isReqGuildChatList = true;

        LogManager.Log("请求车队离线消息");
        ReqCarBandChatList data = new ReqCarBandChatList();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CAR_BAND_CHAT_LIST, data);
    }


    public void ReqNoticeSys(int type)
    {
        LogManager.Log("请求公告测试消息");
        ReqNoticeSystem data = new ReqNoticeSystem();
        // The int is cast straight to the enum, so any value is sent unchanged.
        data.type = (NoticeSystemType)type;
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_NOTICE_SYSTEM, data);
    }

    /// <summary>
    /// 发送聊天信息
    /// </summary>
    public void SendMsg(string text,ChatType type,bool isVoice = false)
    {
        LogManager.Log("send btn clicked!");
        if (!isVoice)
        {
            // Non-voice text goes through the forbidden-word filter, which replaces text through
            // its out parameter; voice payloads are sent as given.
            DataConfigForbidden.Singleton().ContainForbiddenWords(text, out text);
        }
        
        // If the text is empty after filtering, nothing is sent and no cooldown is stamped.
        if (!string.IsNullOrEmpty(text))
        {
            ushort hornIdx = 0;
            HornType horntype = HornType.HORN_ITEM_TYPE;

            if (type == ChatType.CT_HORN)
            {
                // Horn messages use the first owned item with id 16001 and send its slot. With
                // none owned, canBuyLaba must allow a purchase, and the gold horn type goes out
                // with slot 0; otherwise the send is abandoned.
                List<DataItemInfo> hornList = DataUserManager.Singleton().GetItemDataManager().GetItemList(16001u);
                if (hornList.Count > 0)
                {
                    hornIdx = hornList[0].slot;
                    horntype = HornType.HORN_ITEM_TYPE;
                }
                else
                {
                    if (!ShopDataManager.Singleton().canBuyLaba())
                        return;
                    horntype = HornType.HORN_GOID_TYPE;
                }
            }

            // The first character marks the payload type, "1" for voice and "0" for text, and a
            // NUL terminator is appended.
            if (isVoice)
            {
                text = "1" + text;
            }
            else
            {
                text = "0" + text;
            }
            text = text + '\0';
            ReqChat data = new ReqChat();
            data.chat_type = type;
            data.receiver_idx = 0;
            data.chat_txt = Encoding.UTF8.GetBytes(text);
            // Size is the UTF-8 byte count including prefix and terminator. Example: "hi" becomes
            // "0hi\0", which is 4 bytes; a single three-byte UTF-8 character gives 5. Anything
            // over 65535 bytes would wrap in the unchecked ushort cast.
            data.chat_size = (ushort)data.chat_txt.Length;
            data.horn_type = horntype;
            data.slot = hornIdx;
            data.ToBin();
            SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CHAT, data);
            // Stamped only after a request is actually dispatched, so rejected horn sends and
            // empty texts do not start a cooldown.
            setCDTime((ChatType)type);
        }
    }

    public string getChatInfoString(ChatInfo info)
    {
        string tempLabel = string.Empty;
        // Formatting an entry also makes it lastChatInfo. A null argument clears lastChatInfo and
        // returns an empty string.
        lastChatInfo = info;
        if (lastChatInfo != null)
        {
            // The label has three tagged parts, channel label, sender name and text, each opened
            // by the channel colour and closed by "[-]".
            tempLabel += getTextColorByType(lastChatInfo.chat_type) + getNameByType(lastChatInfo.chat_type) + "[-] ";
            tempLabel += getTextColorByType(lastChatInfo.chat_type) +lastChatInfo.sender_name + "[-] ";

            int i = 0;
            int index = 0;
            string tempStr;
            string noEnthstrOfChat = lastChatInfo.chat_txt;
            // Matches a brace-enclosed run of digits such as {7} or {123}. Each match is cut out
            // of the text and the surrounding text is kept.
            string mh = "\\{\\d\\d*\\}";
            MatchCollection matches = Regex.Matches(lastChatInfo.chat_txt, mh);
            string matchValue;
            string plainText = string.Empty;
            if (matches.Count > 0)
            {
                foreach (Match match in matches)
                {
                    matchValue = match.Value;
                    // Searches only the unconsumed remainder, so repeated tokens are removed in
                    // order. Example: "a{1}b{23}c" yields "a", then "b", then the tail "c", giving
                    // "abc"; "x{1}y{1}" gives "xy".
                    i = noEnthstrOfChat.IndexOf(matchValue);
                    index = i + matchValue.Length;
                    if (i > -1)
                    {
                        tempStr = noEnthstrOfChat.Substring(0, i);
                        if (!string.IsNullOrEmpty(tempStr))
                        {
                            plainText = plainText + tempStr;
                        }
              
                        if (!string.IsNullOrEmpty(matchValue))
                        {
                            noEnthstrOfChat = noEnthstrOfChat.Substring(index);	
                        }
                    }
                }
                plainText = plainText + noEnthstrOfChat;
            }
            else
            {
                plainText = plainText + noEnthstrOfChat;
            }
            tempLabel += getTextColorByType(lastChatInfo.chat_type) + plainText + "[-] ";
        }
        return tempLabel;
    }

    public static string getCompetitionNameByType(CompetitionType type)
    {
        string typename = string.Empty;
        // Competition types without a case return an empty string.
        switch (type)
        {
            case CompetitionType.eCAREER_COMPETITION:
                typename = Localization.Get("RACE_CAREER_COMPETITION");
                break;
            case CompetitionType.eCAR_MASTER_COMPETITION:
                typename = Localization.Get("RACE_MASTER_COMPETITION");
                break;
            case CompetitionType.eGOLD_COMPETITION:
                typename = Localization.Get("RACE_GOLD_COMPETITION");
                break;
            case CompetitionType.eCLASSICAL_COMPETITION:
                typename = Localization.Get("RACE_CLASSICAL_COMPETITION");
                break;
            case CompetitionType.eRELAY_COMPETITION:
                typename = Localization.Get("RACE_RELAY_COMPETITION");
                break;
            case CompetitionType.eREWARD_COMPETITION:
                typename = Localization.Get("RACE_REWARD_COMPETITION");
                break;
            case CompetitionType.eCARTEAM_COMPETITION:
                typename = Localization.Get("RACE_CARTEAM_COMPETITION");
                break;
            case CompetitionType.eONLINE_COMPETITION:
                typename = Localization.Get("RACE_ONLINE_COMPETITION");
                break;
        }
        return typename;
    }

    /// <summary>
    /// Returns a bracketed hex colour tag that the label markup closes with "[-]". System and tip
    /// share a colour, and unlisted types fall back to the private colour.
    /// </summary>
    public static string getTextColorByType(ChatType type)
    {
        switch(type)
        {
            case ChatType.CT_WORLD:
                return "[947a1b]";
            case ChatType.CT_PRIVATE:
                return "[4e8736]";
            case ChatType.CT_GUILD:
                return "[9d2c32]";
            case ChatType.CT_SYSTEM:
                return "[fff681]";
            case ChatType.CT_HORN:
                return "[982f34]";
            case ChatType.CT_Tip:
                return "[fff681]";
            default:
                return "[4e8736]";
        }
    }

    public static string getSysNameColor()
    {
        return "[9a6e15]";
    }

    /// <summary>
    /// The local player's own sender id gets one colour and everyone else another;
    /// getNameColorByUseID returns the same pair.
    /// </summary>
    public static string getTextColorByUseID(uint userId)
    {
        if (userId == DataUserManager.Singleton().GetUserInfo().ID)
        {
            return "[73c7ff]";
        }
        return "[ffffff]";
    }

    public static string getNameColorByUseID(uint userId)
    {
        if (userId == DataUserManager.Singleton().GetUserInfo().ID)
        {
            return "[73c7ff]";
        }
        return "[ffffff]";    
    }

    /// <summary>
    /// Wraps the localised channel label in full-width brackets. Unlisted types get the world
    /// label.
    /// </summary>
    public static string getNameByType(ChatType type)
    {
        switch(type)
        {
            case ChatType.CT_WORLD:
                return "【" + Localization.Get("CHAT_7") + "】";
            case ChatType.CT_HORN:
                return "【" + Localization.Get("CHAT_8") + "】";
            case ChatType.CT_Tip:
                return "【" + Localization.Get("CHAT_9") + "】";
            case ChatType.CT_SYSTEM:
                return "【" + Localization.Get("CHAT_10") + "】";
            case ChatType.CT_PRIVATE:
                return "【" + Localization.Get("CHAT_11") + "】";
            case ChatType.CT_GUILD:
                return "【" + Localization.Get("CHAT_12") + "】";
            default:
                return "【" + Localization.Get("CHAT_7") + "】";
        }
    }

    public static string getNameByInfo(ChatInfo info)
    {
            // The player's own messages show the localised CHAT_13 label instead of their sender
            // name. Both forms are prefixed with any grade label.
            if (info.sender_idx == DataUserManager.Singleton().GetUserInfo().ID)
            {
                 return getGradeByInfo(info) +"【" + Localization.Get("CHAT_13") + "】";
            }
            return getGradeByInfo(info) + "【" + info.sender_name + "】";
    }

    public static string getGradeByInfo(ChatInfo info)
    {
        // A cur_grade of 0 means no grade and gives an empty prefix; any other value is looked up
        // as a world-match sub type.
        if (info.cur_grade > 0)
        {
            var cfgInfo = DataConfigWorldMatch.Singleton().GetCfgInfoBySubType(info.cur_grade);
            return "【" + cfgInfo.Name + "】";
        }
        return string.Empty;
    }

    /// <summary>
    /// Cooldown length in seconds for getCDByType. World and private come from game config, guild
    /// and horn are fixed at 5, and every other type returns 0, which means no wait.
    /// </summary>
    public static float getCDTimeByType(ChatType type)
    {
        switch(type)
        {
            case ChatType.CT_WORLD:
                return DataConfigGame.WorldInterval;
            case ChatType.CT_PRIVATE:
                return DataConfigGame.FirendInterval;
            case ChatType.CT_GUILD:
                return 5;//公会暂定
            case ChatType.CT_HORN:
                return 5;//喇叭暂定
            default:
                return 0;
        }
    }

    /// <summary>
    /// 车队列表里用
    /// </summary>
    public static void fillItem(ChatItem cell, ChatInfo info, bool isNotice = false)
    {
        // A null entry leaves the cell unchanged.
        if (info == null)
        {
            return;
        }
        if (info.chat_type == ChatType.CT_SYSTEM)
        {
            cell.nameColor = ChatDataManager.getSysNameColor();
            cell.infoColor = getTextColorByType(info.chat_type);
            // Must run before the text is read below: for system entries, getNoticeMsg writes
            // chat_txt (and often sender fields) from notice_info.
            getNoticeMsg(info);
            cell.nameText = "【" + Localization.Get("CHAT_10") + "】";
        }
        else if (info.chat_type == ChatType.CT_HORN)
        {
            cell.nameColor = ChatDataManager.getSysNameColor();
            cell.infoColor = getTextColorByType(info.chat_type);
            // Horn entries show the horn label followed by the grade and sender name from
            // getNameByInfo.
            cell.nameText = "【" + Localization.Get("CHAT_8") + "】" + ChatDataManager.getNameByInfo(info);
        }
        else if (info.chat_type == ChatType.CT_Tip)
        {
            cell.nameColor = ChatDataManager.getSysNameColor();
            cell.infoColor = getTextColorByType(info.chat_type);
            cell.nameText = "【" + Localization.Get("CHAT_9") + "】";
        }
        else
        {
            // Ordinary messages take both colours from the sender id, so the player's own lines
            // stand out.
            cell.nameColor = ChatDataManager.getNameColorByUseID(info.sender_idx);
            cell.infoColor = ChatDataManager.getTextColorByUseID(info.sender_idx);
            cell.nameText = ChatDataManager.getNameByInfo(info);
        }

        string tempLabel = info.chat_txt;

        cell.text = tempLabel;
    }

    public static void getNoticeMsg(ChatInfo chatInfo)
    {
        // Without notice_info the entry's existing text is kept.
        RepNoticeSystem info = chatInfo.notice_info;
        if (info == null)
        {
            return;
        }

        string msg = string.Empty;
        // Each case reads the payload matching the notice type and fills a localised template,
        // either by replacing XX, YY and ZZ or by string.Format placeholders. Types with no case
        // leave chat_txt unchanged.
        switch (info.type)
        {
            case NoticeSystemType.NOTICE_SYSTEM_TYPE_BUY_CAR:
                {
                    chatInfo.sender_name = info.m_NscBuyCar.char_name;
                    chatInfo.sender_idx = info.m_NscBuyCar.char_idx;
                    CarConfigInfo infoCar = DataConfigCar.Singleton().getCarConfigInfo(info.m_NscBuyCar.car_item_idx);
                    msg = Localization.Get("CHAT_2");
                    msg = msg.Replace("XX", chatInfo.sender_name);
                    msg = msg.Replace("YY", infoCar.Name);
                    chatInfo.chat_txt = msg;
                }
                break;
            case NoticeSystemType.NOTICE_SYSTEM_TYPE_COLLECT_CAR_COUNT_MAX:
                {
                    chatInfo.sender_name = info.m_NscCollectCarCountMax.char_name;
                    chatInfo.sender_idx = info.m_NscCollectCarCountMax.char_idx;
                    msg = Localization.Get("CHAT_3");
                    msg = msg.Replace("XX", chatInfo.sender_name);
                    chatInfo.chat_txt = msg;
                }
                break;
            case NoticeSystemType.NOTICE_SYSTEM_TYPE_MAIN_THING_LEVEL_5:
                {
                    chatInfo.sender_name = info.m_NscMainThingLevel.char_name;
                    chatInfo.sender_idx = info.m_NscMainThingLevel.char_idx;
                    msg = Localization.Get("CHAT_4");
                    msg = msg.Replace("XX", chatInfo.sender_name);
                    // sub_type is converted to a 0-based position: sub_type 1 selects MAIN_UNIT_1.
                    // Values outside 1 to 5 put an empty string in place of YY.
                    msg = msg.Replace("YY", getMainUnitName((int)(info.m_NscMainThingLevel.sub_type) - 1));
                    chatInfo.chat_txt = msg;
                }
                break;
            case NoticeSystemType.NOTICE_SYSTEM_TYPE_CAR_ALL_MAIN_THING_LEVEL_5:
                {
                    chatInfo.sender_name = info.m_NscAllMainThingLevel.char_name;
                    chatInfo.sender_idx = info.m_NscAllMainThingLevel.char_idx;
                    CarConfigInfo infoCar = DataConfigCar.Singleton().getCarConfigInfo(info.m_NscAllMainThingLevel.car_item_idx);
                    msg = Localization.Get("CHAT_5");
                    msg = msg.Replace("XX", chatInfo.sender_name);
                    msg = msg.Replace("YY", infoCar.Name);
                    chatInfo.chat_txt = msg;
                }
                break;
            case NoticeSystemType.NOTICE_SYSTEM_TYPE_PARTS_LEVEL:
                {
                    chatInfo.sender_name = info.m_NscPartsLevel.char_name;
                    chatInfo.sender_idx = info.m_NscPartsLevel.char_idx;
                    msg = Localization.Get("CHAT_6");
                    msg = msg.Replace("XX", chatInfo.sender_name);
                    // Same 1-based to 0-based conversion for parts: sub_type 1 selects SUB_UNIT_1.
                    msg = msg.Replace("YY", getPartName((int)info.m_NscPartsLevel.sub_type - 1));
                    msg = msg.Replace("ZZ", info.m_NscPartsLevel.star.ToString());
                    chatInfo.chat_txt = msg;
                }
                break;
            case NoticeSystemType.NOTICE_SYSTEM_TYPE_SKILL_LEVEL:
                {
                    int Idtype = ProfileDataManager.Instance.GetDriveType((UnitModType)info.m_NscSkillLevel.skill_idx);
                    DriverConfigInfo drivingInfo = DataConfigDriver.Singleton().GetConfigDriverWithType((uint)Idtype, info.m_NscSkillLevel.level);
                    chatInfo.sender_name = info.m_NscSkillLevel.char_name;
                    chatInfo.sender_idx = info.m_NscSkillLevel.char_idx;
                    // When no driver config matches, the sender fields are updated but chat_txt
                    // keeps its previous value.
                    if (drivingInfo != null)
                    {
                        msg = Localization.Get("CHAT_1");
                        msg = msg.Replace("XX", chatInfo.sender_name);
                        msg = msg.Replace("YY", drivingInfo.Name);
                        msg = msg.Replace("ZZ", info.m_NscSkillLevel.level.ToString());
                        chatInfo.chat_txt = msg;
                    }
                }
                break;
            case NoticeSystemType.NOTICE_SYSTEM_TYPE_CAREER_COMPETITION_ALL_5_STAR:
                {
                    chatInfo.sender_name = info.m_NscCareerAllMaxStar.char_name;
                    chatInfo.sender_idx = info.m_NscCareerAllMaxStar.char_idx;
                    msg = Localization.Get("CHAT_14");
                    msg = msg.Replace("XX", chatInfo.sender_name);
                    chatInfo.chat_txt = msg;
                }
                break;
            case NoticeSystemType.NOTICE_SYSTEM_TYPE_VIP_LEVEL:
                {
                    chatInfo.sender_name = info.m_NscVipLevel.char_name;
                    chatInfo.sender_idx = info.m_NscVipLevel.char_idx;
                    msg = Localization.Get("CHAT_15");
                    msg = msg.Replace("XX", chatInfo.sender_name);
                    msg = msg.Replace("YY", info.m_NscVipLevel.vip_level.ToString());
                    chatInfo.chat_txt = msg;
                }
                break;
            case NoticeSystemType.CHECK_UPDATES_SUCCESS:
                {
                    chatInfo.chat_txt = Localization.Get("CHAT_40");
                }
                break;
            case NoticeSystemType.NOTICE_SYSTEM_TYPE_SERVICING_BULLETIN:
                {
                    msg = Localization.Get("CHAT_2");
                    // Both minute values are formatted with TimeUtils before replacing XX and YY.
                    string diff = TimeUtils.GetTimeFormat(info.m_NscServicingBulletin.minute_close, false);
                    string date = TimeUtils.GetTimeFormat(info.m_NscServicingBulletin.start_time_minute, false);
                    msg = msg.Replace("XX", diff);
                    msg = msg.Replace("YY", date);
                    chatInfo.chat_txt = msg;
                }
                break;
            case NoticeSystemType.NOTICE_SYSTEM_TYPE_INDIANA:
                {
                    msg = Localization.Get("CHAT_3");
                    chatInfo.sender_name = info.m_NscIndiana.char_name;
                    chatInfo.sender_idx = info.m_NscIndiana.char_idx;
                    msg = msg.Replace("XX", chatInfo.sender_name);
                    chatInfo.chat_txt = msg;
                }
                break;
            case NoticeSystemType.NOTICE_SYSTEM_TYPE_RANK_AWARD:
                {
                    msg = Localization.Get("RACE_REWARD_TIANDAO");
                    msg = msg.Replace("XX", getCompetitionNameByType(info.m_NscRankAward.rank_type));
                    chatInfo.chat_txt = msg;                  
                }
                break;
            case NoticeSystemType.NOTICE_SYSTEM_TYPE_PVP_JOIN:
                {
                    msg = Localization.Get("RACE_CHARACTER_UPSTEP");
                    // car_level 0 to 2 maps to LEVEL_1 to LEVEL_3; any other level puts an empty
                    // string in place of YY.
                    msg = msg.Replace("YY", getCarQuiltyName(info.m_NscPVPType_13.car_level));
                    chatInfo.chat_txt = msg;                  
                }
                break;
            case NoticeSystemType.NOTICE_SYSTEM_TYPE_GROUP_LEVEL:
                {
                    msg = Localization.Get("RACE_GROUP_LEVEL");
                    msg = msg.Replace("XX", info.m_NscGroupLevel.group_name);
                    msg = msg.Replace("YY", info.m_NscGroupLevel.group_level.ToString());
                    chatInfo.chat_txt = msg;
                }
                break;
            case NoticeSystemType.NOTICE_SYSTEM_TYPE_GROUP_RECRUIT:
                {
                    msg = Localization.Get("RACE_GROUP_RECRUIT");
                    // morale_id is used directly as an index into the configured CarTeam_Worth
                    // table.
                    var worth = DataConfigGame.CarTeam_Worth[(int)info.m_NscGroupRecruit.morale_id];
                    msg = string.Format(msg, info.m_NscGroupRecruit.group_level, info.m_NscGroupRecruit.fleet_base_info.group_name, worth);
                    chatInfo.chat_txt = msg;
                }
                break;
            case NoticeSystemType.NOTICE_SYSTEM_TYPE_GROUP_RANK:
                {
                    // Picks the template by how many of the first three fleet entries are filled,
                    // checking the third first. A nonzero group_idx in slot 2 uses the three-name
                    // template, slot 1 the two-name template, otherwise the single-fleet template.
                    if (info.m_NscGroupRank.nscFleetList[2].group_idx != 0)
                    {
                        msg = Localization.Get("RACE_GROUP_CHALLENGE2");
                        msg = string.Format(msg, info.m_NscGroupRank.nscFleetList[0].group_name, info.m_NscGroupRank.score,
                            info.m_NscGroupRank.nscFleetList[1].group_name, info.m_NscGroupRank.nscFleetList[2].group_name);
                    }
                    else if (info.m_NscGroupRank.nscFleetList[1].group_idx != 0)
                    {
                        msg = Localization.Get("RACE_GROUP_CHALLENGE1");
                        msg = string.Format(msg, info.m_NscGroupRank.nscFleetList[0].group_name, info.m_NscGroupRank.score
                            , info.m_NscGroupRank.nscFleetList[1].group_name);
                    }
                    else
                    {
                        msg = Localization.Get("FLEET_MANAGE_1");
                        msg = string.Format(msg, info.m_NscGroupRank.nscFleetList[0].group_name, info.m_NscGroupRank.score);
                    }
                    chatInfo.chat_txt = msg;
                }
                break;
             case NoticeSystemType.NOTICE_SYSTEM_TYPE_PVE_RANK:
                {
                    float rankscore;
                    // The score is rescaled per competition type: reward competitions use the
                    // distance below a fixed ceiling divided by 1000, career competitions divide
                    // by 100, and other types use the raw score.
                    if (info.m_NscPveRank.ins_type == CompetitionType.eREWARD_COMPETITION)
                        rankscore = (268435455 - info.m_NscPveRank.score) / 1000;
                    else if (info.m_NscPveRank.ins_type == CompetitionType.eCAREER_COMPETITION)
                        rankscore = info.m_NscPveRank.score / 100;
                    else
                        rankscore = info.m_NscPveRank.score;
                    // Rank 1 uses the win template; every other rank uses the personal-best
                    // template with the same arguments.
                    if (info.m_NscPveRank.rank == 1)
                    {
                        msg = Localization.Get("RACE_CHARACTER_WIN");
                        msg = string.Format(msg,info.m_NscPveRank.char_name,rankscore,NameTool.GetCompetitionTypeName(info.m_NscPveRank.ins_type),
						                    NameTool.GetInstanceName(info.m_NscPveRank.ins_type,info.m_NscPveRank.ins_id));
                    }
                    else
                    {
                        msg = Localization.Get("RACE_CHARACTER_BEST");
                        msg = string.Format(msg,info.m_NscPveRank.char_name,rankscore,NameTool.GetCompetitionTypeName(info.m_NscPveRank.ins_type),
						                     NameTool.GetInstanceName(info.m_NscPveRank.ins_type,info.m_NscPveRank.ins_id));
                    }
                    chatInfo.chat_txt = msg;
                }
                break;

            case NoticeSystemType.NOTICE_SYSTEM_TYPE_PVP_WIN_STREAK:
                {
                    int maxCount = DataConfigGame.pvp_winning_streak.Count;
                    
                    // Only an exact match against a configured streak threshold produces text. If
                    // the list held 3, 5 and 10, a streak of 5 would use the second notify key,
                    // and a streak of 4 would leave msg empty, so chat_txt becomes empty.
                    for (int i = 0; i < maxCount; i++)
                    {
                        if (info.m_NscPvpWinStreak.win_streak_count == DataConfigGame.pvp_winning_streak[i])
                        {
                            msg = Localization.Get(DataConfigGame.pvp_winning_notify[i]);
                            msg = string.Format(msg, new object[2] { info.m_NscPvpWinStreak.char_name, DataConfigGame.pvp_winning_streak[i]});
                            break;
                        }
                    }
                    chatInfo.chat_txt = msg;                  
                }
                break;
            case NoticeSystemType.NOTICE_SYSTEM_TYPE_ALLENGE_COMPETITION:
                {
                    msg = Localization.Get("RACE_CARCHANLLENGE_WINNER");
                    CarConfigInfo infoCar = DataConfigCar.Singleton().getCarConfigInfo(info.m_NscPveAllengeall.car_id);
                    // When the car id has no config, the template is stored unformatted.
                    if (infoCar != null)
                    {
                        msg = string.Format(msg, new object[2] { info.m_NscPveAllengeall.char_name, infoCar.Name });
                    }
                    chatInfo.chat_txt = msg;
                }
                break;
            case NoticeSystemType.NOTICE_SYSTEM_TYPE_GROUP_SET_MASTER:
                {
                    msg = Localization.Get("FLEET_MANAGE_21");
                    msg = string.Format(msg, info.m_NscGroupSetMaster.char_name);
                    chatInfo.chat_txt = msg;
                }
                break;
        case NoticeSystemType.NOTICE_SYSTEM_TYPE_GROUPCHALL_NOFITY_BE_ATTACK:
                {
                    msg = Localization.Get("RACE_CARTEAMCHALLENGE1");
                    msg = string.Format(msg, new object[4] { info.m_NscGroupChallNofityBeAttack.group_name_1, info.m_NscGroupChallNofityBeAttack.char_name
                    , info.m_NscGroupChallNofityBeAttack.group_name_2, info.m_NscGroupChallNofityBeAttack.char_name_2});
                    chatInfo.chat_txt = msg;
                }
                break;
        }
    }

    /// <summary>
    /// Maps 0 to 2 to localised quality labels; any other value gives an empty string.
    /// </summary>
    public static string getCarQuiltyName(int type)
    {
        string name = string.Empty;
        switch (type)
        {
            case 0:
                name = Localization.Get("LEVEL_1");
                break;
            case 1:
                name = Localization.Get("LEVEL_2");
                break;
            case 2:
                name = Localization.Get("LEVEL_3");
                break;
        }
        return name;
    }

    /// <summary>
    /// Expects a 0-based position from 0 to 4; anything else returns an empty string.
    /// </summary>
    public static string getMainUnitName(int pos)
    {
        string name = string.Empty;
        switch (pos)
        {
            case 0:
                name = Localization.Get("MAIN_UNIT_1");
                break;
            case 1:
                name = Localization.Get("MAIN_UNIT_2");
                break;
            case 2:
                name = Localization.Get("MAIN_UNIT_3");
                break;
            case 3:
                name = Localization.Get("MAIN_UNIT_4");
                break;
            case 4:
                name = Localization.Get("MAIN_UNIT_5");
                break;
        }
        return name;
    }

    /// <summary>
    /// Same 0 to 4 range as getMainUnitName, using the sub-unit label keys.
    /// </summary>
    public static string getPartName(int pos)
    {
        string name = string.Empty;
        switch (pos)
        {
            case 0:
                name = Localization.Get("SUB_UNIT_1");
                break;
            case 1:
                name = Localization.Get("SUB_UNIT_2");
                break;
            case 2:
                name = Localization.Get("SUB_UNIT_3");
                break;
            case 3:
                name = Localization.Get("SUB_UNIT_4");
                break;
            case 4:
                name = Localization.Get("SUB_UNIT_5");
                break;
        }
        return name;
    }
}
