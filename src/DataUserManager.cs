/*
 * Unity controller that, on Awake, attaches one component per user data area to its own GameObject
 * and records most of them in a list, so that typed getters can fetch them by fixed position.
 * Readiness is judged only from the first m_InitMaxCount + 1 entries of that list, while ResetData
 * clears the init state of every listed entry. The components added after the list are attached to
 * the GameObject but are not tracked by this controller.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataUserManager : Controller
{
    public enum DataType
    {
        UserInfo = 0,
        UserInstance,//闯关副本
        UserActivity,

        UserCarPort,//车库
        ItemDataMsg,
        GirlDataMsg,
        TaskDataMsg,
        FriendsDataMsg,
        AchievementDataMsg,
        DriveDataMsg,
        ShopDataMsg,
        GlobalDataMsg,
        FleetDataMsg,
        FleetNetMsg,
        TopRankDataMsg,
        TopRankNetMsg,
        WorldMatchDataMsg,
        WorldMatchNetMsg,
        RuneDataMsg,
        RuneNetMsg,
        GirlNetMsg,
        TaskNetMsg,
        ItemNetMsg,
        FriendsNetMsg,
        DriveNetMsg,
        ProfileDataMsg,
        ChatDataMsg,//聊天
        LotteryDataMsg,//转盘
        LotteryNetMsg,//转盘
        ActivityDataMsg,//活动
        ActivityNetMsg,//活动
        PayDataMsg,//充值
        ActivityActiveDataMsg,//限时活动
        TipMsg,
        Count
    }
    /// <summary>
    /// The order of the adds in Awake defines the indices the getters below rely on. Inserting or
    /// removing an entry shifts every later index.
    /// </summary>
    private List<DataUserBase> m_DataList;
    public bool EnableLog = false;//调试开关
    private bool m_IsUserInfoLoaded;

    private static DataUserManager m_Interface;

    /// <summary>
    /// The highest list index included in the readiness check, so entries 0 through 7, eight
    /// components, are counted.
    /// </summary>
    private static int m_InitMaxCount = 7;
    private int m_IsInitTotalCount;
    /// <summary>
    /// Returns the instance set in Awake, or null before that.
    /// </summary>
    public static DataUserManager Singleton()
    {
        return m_Interface;
    }

    void Awake()
    {
        m_Interface = this;
        m_DataList = new List<DataUserBase>();
        {
            // Each AddComponent result is appended at once, so DataUserInfo is index 0,
            // DataUserInstance is 1, and so on down the block.
            m_DataList.Add(gameObject.AddComponent<DataUserInfo>());
            m_DataList.Add(gameObject.AddComponent<DataUserInstance>());
            m_DataList.Add(gameObject.AddComponent<DataUserActivity>());

            m_DataList.Add(gameObject.AddComponent<DataUserCarPort>());
            m_DataList.Add(gameObject.AddComponent<ItemDataManager>());
            m_DataList.Add(gameObject.AddComponent<CarGirlDataManager>());
            m_DataList.Add(gameObject.AddComponent<TaskDataManager>());
            m_DataList.Add(gameObject.AddComponent<FriendsDataManager>());

            m_DataList.Add(gameObject.AddComponent<AchievementDataManager>());
            m_DataList.Add(gameObject.AddComponent<DriveDataManager>());
            m_DataList.Add(gameObject.AddComponent<ShopDataManager>());
            m_DataList.Add(gameObject.AddComponent<GlobalDataManager>());
            m_DataList.Add(gameObject.AddComponent<FleetDataManager>());
            m_DataList.Add(gameObject.AddComponent<FleetNetManager>());
            m_DataList.Add(gameObject.AddComponent<TopRankDataManager>());
            m_DataList.Add(gameObject.AddComponent<TopRankNetManager>());
            m_DataList.Add(gameObject.AddComponent<WorldMatchDataManager>());
            m_DataList.Add(gameObject.AddComponent<WorldMatchNetManager>());
            m_DataList.Add(gameObject.AddComponent<RuneDataManager>());
            m_DataList.Add(gameObject.AddComponent<RuneNetManager>());
            m_DataList.Add(gameObject.AddComponent<CarGirlNetManaer>());
            m_DataList.Add(gameObject.AddComponent<TaskNetManager>());
            m_DataList.Add(gameObject.AddComponent<ItemNetManager>());
            m_DataList.Add(gameObject.AddComponent<FriendsNetManager>());
            m_DataList.Add(gameObject.AddComponent<DriveNetManager>());
            m_DataList.Add(gameObject.AddComponent<ProfileDataManager>());
            m_DataList.Add(gameObject.AddComponent<ProfileNetManager>());
            m_DataList.Add(gameObject.AddComponent<ChatDataManager>());
            m_DataList.Add(gameObject.AddComponent<LotteryDataManager>());
            m_DataList.Add(gameObject.AddComponent<LotteryNetManager>());
            m_DataList.Add(gameObject.AddComponent<ActivityDataManager>());
            m_DataList.Add(gameObject.AddComponent<ActivityNetManager>());
            m_DataList.Add(gameObject.AddComponent<PayDataManager>());
            m_DataList.Add(gameObject.AddComponent<ActivityActiveDataManager>());
            m_DataList.Add(gameObject.AddComponent<TipManager>());


            //配置文件数据
            gameObject.AddComponent<DataUserServerInfo>();
            gameObject.AddComponent<NoticeDataManager>();
            gameObject.AddComponent<EmailDataManager>();
            gameObject.AddComponent<EmailAwardsDataManager>();
            gameObject.AddComponent<LoginRewardDataManager>();
        }
    }

    /// <summary>
    /// Recounts from zero on each call and returns true only when all eight tracked entries report
    /// initialized. The loop bound is inclusive. Example: seven ready entries give a total of 7,
    /// not 8, so the result is false.
    /// </summary>
    public bool GetIsInit()
    {
        m_IsInitTotalCount = 0;
		//需要检查一遍所有的DataUserBase的IsInit状态
        for (int i = 0; i <= m_InitMaxCount; i++)
        {
            DataUserBase vTarget = m_DataList[i];

            if (EnableLog)
                LogManager.Log("DataUserBase:" + vTarget + " init:" + vTarget.GetIsInit());

            m_IsInitTotalCount += (vTarget.GetIsInit() == true ? 1 : 0);
        }

        return m_IsInitTotalCount == (m_InitMaxCount + 1);
    }

    /// <summary>
    /// Builds one "index:flag|" item per tracked entry, such as 0:1|1:0|, showing which entry is
    /// not yet initialized.
    /// </summary>
    public string DebugInitInfo()
    {
        string vInitInfo = string.Empty;
        for (int i = 0; i <= m_InitMaxCount; i++)
        {
            DataUserBase vTarget = m_DataList[i];
            vInitInfo += i + ":" + (vTarget.GetIsInit() == true ? "1" : "0") + "|";
        }

        return vInitInfo;
    }

    /// <summary>
    /// Covers every listed component, not just the eight that GetIsInit checks.
    /// </summary>
    public void ResetData()
    {
        for (int i = 0; i < m_DataList.Count; i++)
        {
            DataUserBase vTarget = m_DataList[i];
            vTarget.SetIsInit(false);
        }
    }
    /// <summary>
    /// Each getter casts the entry at a fixed index with as, so it yields null if a different type
    /// sits at that index.
    /// </summary>
    public DataUserInfo GetUserInfo()
    {
        return m_DataList[0] as DataUserInfo;
    }
    public DataUserInstance GetUserInstance()
    {
        return m_DataList[1] as DataUserInstance;
    }
    public DataUserActivity GetUserActivity()
    {
        return m_DataList[2] as DataUserActivity;
    }
    public DataUserCarPort GetUserCarPort()
    {
        return m_DataList[3] as DataUserCarPort;
    }
    public CarGirlDataManager GetGirlDataManager()
    {
        return m_DataList[5] as CarGirlDataManager;
    }

    public GlobalDataManager GetGlobalDataManager()
    {
        return m_DataList[11] as GlobalDataManager;
    }

    public ItemDataManager GetItemDataManager()
    {
        return m_DataList[4] as ItemDataManager;
    }

    public ShopDataManager GetShopManager()
    {
        return m_DataList[10] as ShopDataManager;
    }
    public ChatDataManager GetChatManager()
    {
        return m_DataList[27] as ChatDataManager;
    }

    /// <summary>
    /// Separate from the per-component init flags; ResetData does not clear it.
    /// </summary>
    public void SetUserInfoLoaded()
    {
        m_IsUserInfoLoaded = true;
    }

    public bool GetIsUserInfoLoaded()
    {
        return m_IsUserInfoLoaded;
    }

    public override string ToString()
    {
        return "玩家名称";
    }
}
