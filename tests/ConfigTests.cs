/*
 * Loads the shipped XML config tables through their DataConfigBase singletons. It checks that each
 * table reads without error and that a few lookups return the expected rows. StartWithTables
 * copies every XML file from ConfigFolder into persistentDataPath/Resources/Config. It also
 * creates the UserDataConfigInfo object and clears every static m_Instance field. Load then finds
 * a class by name, calls its static Singleton and drives InitWithName to its end with Run. Each
 * test calls StartWithTables before any Load, because static instances from an earlier test would
 * otherwise be reused.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static GameSession;

/// <summary>
/// The shipped config tables (Resources/Config) read through the first commit's loaders:
/// DataConfigBase.InitWithName on the copies DownLoadManager puts under
/// &lt;persistent&gt;/Resources/Config/, with the table names and readers LoadProgressManager uses.
/// </summary>
[Collection("Engine")]
public class ConfigTests
{
    // class, table, isReader: as in LoadProgressManager.Load.
    static readonly object[][] Tables =
    {
        new object[] { "DataConfigAppPlatform", "AppPlat", false }, new object[] { "DataConfigAppMaster", "AppMaster", false },
        new object[] { "IncrementalUpdateDataConfig", "IncrementalConfig", false },
        new object[] { "DataConfigCar", "Car", true }, new object[] { "DataConfigDriver", "Driver", true },
        new object[] { "DataConfigItem", "Item", true }, new object[] { "DataConfigModel", "Model", true },
        new object[] { "DataConfigMainUnit", "MainUnit", true }, new object[] { "DataConfigGoldRace", "GoldRace", false },
        new object[] { "DataConfigMaterialRace", "MaterialRace", false }, new object[] { "DataConfigMasterRace", "MasterRace", false },
        new object[] { "DataConfigLoginReward", "LoginReward", false }, new object[] { "DataConfigLoginRewardVip", "VIPLoginReward", false },
        new object[] { "DataConfigShop", "ShopExchangeRule", false }, new object[] { "DataConfigChapter", "Career", false },
        new object[] { "DataConfigLevel", "Instance", true }, new object[] { "DataConfigScene", "Scene", false },
        new object[] { "DataConfigRank", "Rank", true }, new object[] { "DataConfigSubUnit", "SubUnit", true },
        new object[] { "DataConfigEmail", "Email", true }, new object[] { "DataConfigNotice", "Notice", false },
        new object[] { "DataConfigAchievement", "Achievement", true }, new object[] { "DataConfigVip", "VIP", false },
        new object[] { "DataConfigUpdateBuff", "UpdateBuff", false }, new object[] { "DataConfigVipGift", "VIPGift", false },
        new object[] { "DataConfigTask", "Task", true }, new object[] { "DataConfigForbidden", "ForbiddenStr", true },
        new object[] { "DataConfigClassicsReward", "ClassicsReward", false }, new object[] { "DataConfigPlayer", "PlayerDate", false },
        new object[] { "DataConfigMaterialReward", "MaterialRaceReward", false }, new object[] { "DataConfigGame", "DataSet", false },
        new object[] { "DataConfigLottery2", "Tiger", false }, new object[] { "DataConfigGuide", "Guide", true },
        new object[] { "DataConfigPVPCost", "PVPCost", false }, new object[] { "DataConfigPVPMatch", "PVPMatch", false },
        new object[] { "DataConfigPVPReward", "PVPReward", false }, new object[] { "DataConfigModelSpeak", "ModelSpeak", false },
        new object[] { "DataConfigRace", "Race", true }, new object[] { "DataConfigTitle", "Title", false },
        new object[] { "DataConfigTip", "Tips", false }, new object[] { "DataConfigPay", "Pay", false },
        new object[] { "DataConfigScore", "Score", false }, new object[] { "DataConfigCareerTip", "CareerTips", true },
        new object[] { "DataConfigInstanceGift", "InstanceGift", false }, new object[] { "DataConfigChapterGift", "ChaterGift", false },
        new object[] { "DataConfigCarPaintColor", "CarPaintColour", false }, new object[] { "dataConfigCarPaintGraph", "CarPaintGraph", false },
        new object[] { "DataConfigCarPaint", "CarPaint", false }, new object[] { "DataConfigCarPaintDefault", "CarPaintDefault", true },
        new object[] { "DataConfigActivity", "Campaign", false }, new object[] { "DataConfigPush", "Push", false },
        new object[] { "DataConfigStory", "CareerStory", false }, new object[] { "DataConfigLotteryStyle", "TigerCost", false },
        new object[] { "DataConfigInstanceReward", "InstanceReward", true }, new object[] { "DataConfigLottery", "Indiana", false },
        new object[] { "DataConfigActive", "Active", false }, new object[] { "DataConfigActiveReward", "ActiveReward", false },
        new object[] { "DataConfigCompose", "Compose", false }, new object[] { "DataConfigDoubleCost", "DoubleCost", false },
        new object[] { "DataConfigFleetLv", "Team", false }, new object[] { "DataConfigFleetSkill", "TeamTech", true },
        new object[] { "DataConfigFleetBuild", "TeamBuilding", false }, new object[] { "DataConfigFleetShop", "TeamShop", false },
        new object[] { "DataConfigCarSpeed", "Speed", false }, new object[] { "DataConfigLeagueAI", "LeagueAI", false },
        new object[] { "DataConfigTeamRace", "TeamRace", true }, new object[] { "DataConfigUnitOrder", "UnitOrder", false },
        new object[] { "DataConfigAnnouncement", "Announcement", false }, new object[] { "DataConfigVIPRace", "VIPRace", false },
        new object[] { "DataConfigLanbetecReward", "LanbetecReward", false }, new object[] { "DataConfigMainUintAgent", "MainUnitAgent", true },
        new object[] { "DataConfigActiveCode", "ActiveCode", false }, new object[] { "DataConfigWorth", "Morale", false },
        new object[] { "DataConfigDriverLv", "DriverLv", false }, new object[] { "DataConfigDriverLvCost", "DriverLvCost", true },
        new object[] { "DataConfigWorldMatch", "LeagueMatch", false }, new object[] { "DataConfigBigLeagueRecord", "BigRewardRecord", false },
        new object[] { "DataConfigHonor", "Honor", false }, new object[] { "DataConfigMysticUnit", "MysticUnit", false },
        new object[] { "DataConfigMysticTree", "MysticTree", false },
    };

    /// <summary>
    /// A fresh engine with the object every DataConfig Singleton() looks for, and the tables copied
    /// where DownLoadManager copies them on first run.
    /// </summary>
    static void StartWithTables()
    {
        // Reset comes first so that the engine starts empty. SetDataRoot is called before
        // persistentDataPath is read a few lines below.
        EngineHost.Reset();
        string vRoot = Path.Combine(Path.GetTempPath(), "config-tests");
        // The folder is deleted recursively when it is present, so files left by an earlier run,
        // including tables no longer shipped, can never be loaded. File.Copy below does not
        // overwrite, so it would also throw an IOException on a file that already exists.
        if (Directory.Exists(vRoot))
        {
            Directory.Delete(vRoot, true);
        }
        EngineHost.SetDataRoot(vRoot);
        string vTarget = Path.Combine(Application.persistentDataPath, "Resources", "Config");
        Directory.CreateDirectory(vTarget);
        // Only *.xml files are copied. That is why Language.txt is checked at its shipped location
        // rather than in the copy.
        foreach (string vFile in Directory.GetFiles(ConfigFolder(), "*.xml"))
        {
            File.Copy(vFile, Path.Combine(vTarget, Path.GetFileName(vFile)));
        }
        new GameObject("UserDataConfigInfo");
        // Every class derived from DataConfigBase, directly or not, is scanned for a static field
        // named m_Instance, public or not. That field is set to null so that the next Singleton()
        // call builds a new instance instead of returning one filled by an earlier test. Classes
        // without such a field simply drop out at the name filter.
        foreach (FieldInfo vField in typeof(DataConfigBase).Assembly.GetTypes()
            .Where(t => t.IsSubclassOf(typeof(DataConfigBase)))
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
            .Where(f => f.Name == "m_Instance"))
        {
            vField.SetValue(null, null);
        }
    }

    /// <summary>
    /// Drives a coroutine to its end on the calling thread. Each MoveNext runs one step, and a
    /// yielded IEnumerator is run fully in place before the outer one resumes. Any other yielded
    /// value, such as null or a wait object, is ignored, so waits finish at once and no frame
    /// passes.
    /// </summary>
    static void Run(IEnumerator vRoutine)
    {
        while (vRoutine.MoveNext())
        {
            if (vRoutine.Current is IEnumerator)
            {
                Run((IEnumerator)vRoutine.Current);
            }
        }
    }

    /// <summary>
    /// Returns the config singleton for vClass after its table has been read. The type is looked up
    /// by its exact full name in DataConfigBase's assembly, case included, so the row naming
    /// dataConfigCarPaintGraph depends on that spelling. Exceptions thrown inside Singleton arrive
    /// wrapped in TargetInvocationException. Exceptions from InitWithName's steps come straight out
    /// of Run.
    /// </summary>
    static DataConfigBase Load(string vClass, string vTable, bool vIsReader)
    {
        Type vType = typeof(DataConfigBase).Assembly.GetType(vClass);
        // A class that is not in the assembly fails here with its name in the message, instead of
        // with a NullReferenceException on the next line.
        Assert.True(vType != null, vClass + " does not build");
        DataConfigBase vConfig = (DataConfigBase)vType.GetMethod("Singleton", BindingFlags.Public | BindingFlags.Static).Invoke(null, null);
        Run(vConfig.InitWithName(vTable, false, vIsReader));
        return vConfig;
    }

    /// <summary>
    /// Collects every failure instead of stopping at the first, so one run lists all missing or
    /// unreadable tables. For each row the shipped file is checked first and then loaded.
    /// </summary>
    [Fact]
    public void EveryTableTheLoaderAsksForIsShippedAndReads()
    {
        StartWithTables();
        System.Collections.Generic.List<string> vErrors = new System.Collections.Generic.List<string>();
        foreach (object[] vEntry in Tables)
        {
            // The check is made against the shipped folder, not the copy. A missing file skips the
            // load, so it is reported once and not again as a read error.
            if (!File.Exists(Path.Combine(ConfigFolder(), vEntry[1] + ".xml")))
            {
                vErrors.Add(vEntry[1] + ".xml is not shipped");
                continue;
            }
            try
            {
                Load((string)vEntry[0], (string)vEntry[1], (bool)vEntry[2]);
            }
            catch (Exception e)
            {
                // MethodInfo.Invoke wraps exceptions from Singleton in TargetInvocationException.
                // Unwrapping it records the real exception type and message.
                Exception vInner = e is TargetInvocationException ? e.InnerException : e;
                vErrors.Add(vEntry[1] + ": " + vInner.GetType().Name + " " + vInner.Message);
            }
        }
        // A single assertion covers all rows, and its message joins the errors one per line.
        Assert.True(vErrors.Count == 0, string.Join("\n", vErrors));
        // Language.txt is only checked for presence in the shipped folder. It is neither copied
        // (it is not *.xml) nor loaded.
        Assert.True(File.Exists(Path.Combine(ConfigFolder(), "Language.txt")));
    }

    [Fact]
    public void BootTablesPassTheClientVersionOfThisBuildOnly()
    {
        StartWithTables();
        // AppPlat is loaded before AppMaster, keeping the loader's order.
        Load("DataConfigAppPlatform", "AppPlat", false);
        // Through reflection: DataConfigAppMaster builds only once CommonFunction does.
        DataConfigBase vMaster = Load("DataConfigAppMaster", "AppMaster", false);
        MethodInfo vValidate = vMaster.GetType().GetMethod("ValidateClientBeforeLogin");
        // The version this build reports must be accepted and 0.0.1 must be refused, so the table
        // does not accept just any client version.
        Assert.True((bool)vValidate.Invoke(vMaster, new object[] { GlobalValueManager.GetClientVersion() }));
        Assert.False((bool)vValidate.Invoke(vMaster, new object[] { "0.0.1" }));
        // GetField with no binding flags finds only public instance fields, so m_Info must be
        // public. GetPlatformLoginURI is then called on it with no arguments.
        object vInfo = vMaster.GetType().GetField("m_Info").GetValue(vMaster);
        // The login URI must point at the loopback address. The port is left open.
        Assert.StartsWith("http://127.0.0.1:", (string)vInfo.GetType().GetMethod("GetPlatformLoginURI").Invoke(vInfo, null));
    }

    /// <summary>
    /// Loads only the six tables these lookups need, then checks values held in the shipped rows.
    /// For example, car 1001 is named Car 1, quality 0 has three cars and main type 2 has one.
    /// </summary>
    [Fact]
    public void ScreensFindTheRowsTheyLookUp()
    {
        StartWithTables();
        Load("DataConfigCar", "Car", true);
        Load("DataConfigChapter", "Career", false);
        Load("DataConfigGoldRace", "GoldRace", false);
        Load("DataConfigTitle", "Title", false);
        Load("DataConfigAchievement", "Achievement", true);
        Load("DataConfigUnitOrder", "UnitOrder", false);

        Assert.Equal("Car 1", DataConfigCar.Singleton().getCarConfigInfo(1001).Name);
        Assert.Equal(3, DataConfigCar.Singleton().GetCarConfigsWithQuality(0).Count);
        Assert.Equal(1, DataConfigCar.Singleton().GetCarCountWithMainType(2));
        Assert.Equal(3, DataConfigChapter.Singleton().allChapterInfo.Count);
        Assert.Equal(3, DataConfigGoldRace.Singleton().GetFreeTimes());
        Assert.Equal(600, DataConfigGoldRace.Singleton().GetGoldInfoWithTimes(9).CD);
        // A title is looked up by the value 1500 and must be the one named Pro.
        Assert.Equal("Pro", DataConfigTitle.Singleton().GetInfoByValue(1500).name);
        // The u suffix gives the expected value the same unsigned type as TargetValue and Order,
        // so Assert.Equal compares like with like.
        Assert.Equal(20u, DataConfigAchievement.Singleton().GetAchievementConfigInfo(1, 2).TargetValue);
        Assert.Equal(4u, DataConfigUnitOrder.Singleton().GetConfigInfo(1, 1).Order);
    }
}
