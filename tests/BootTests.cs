using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;
using static GameSession;

/// <summary>
/// The boot: the start's first scene (run/Program.cs), then frames: MainUI opens UILoadingProgress,
/// DownLoadManager checks the resource server and copies the tables, LoadProgressManager loads
/// every table to 100 and the login screen opens.
/// </summary>
[Collection("Engine")]
public class BootTests
{
    /// <summary>
    /// The engine reset on a fresh data folder (under the temp folder), the resource server run on
    /// the served folder and the first scene started.
    /// </summary>
    private static ResourceServer StartOn(string vFolder, string vServed)
    {
        EngineHost.Reset();
        string vRoot = Path.Combine(Path.GetTempPath(), vFolder);
        if (Directory.Exists(vRoot))
        {
            Directory.Delete(vRoot, true);
        }
        EngineHost.SetDataRoot(vRoot);
        EngineHost.ResourcesFolder = Path.Combine(RepoFolder(), "Resources");
        ResourceServer vServer = new ResourceServer(vServed);
        PlayerPrefs.SetString(GlobalValueManager.KEY_RES_SERVER_URL, vServer.Url);
        Program.StartScene(new List<string>());
        return vServer;
    }

    [Fact]
    public void StartLoadsEveryTableAndOpensTheLoginScreen()
    {
        using (ResourceServer vServer = StartOn("boot-tests", Path.Combine(RepoFolder(), "Resources", "Server")))
        {
            List<uint> vProgress = new List<uint>();
            LoadProgressManager.Singleton().m_DelegateLoadedCB += delegate(uint p) { vProgress.Add(p); };

            UIBase vLogin = null;
            for (int i = 0; i < 120 && vLogin == null; i++)
            {
                EngineHost.Run(0.5f, 1f / 40f);
                // DownLoadManager's file downloads finish in real time, not in frames.
                Thread.Sleep(20);
                vLogin = UIManager.Singleton().GetCurrentUIWithName("UILogin");
            }

            Assert.NotNull(vLogin);
            Assert.Equal(100u, vProgress[vProgress.Count - 1]);
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Resources", "Config", "Guide.xml")));
            Assert.NotEmpty(DataConfigGuide.Singleton().m_IDList);
        }
    }

    [Fact]
    public void RetryAfterTheServerListIsMendedReachesTheLoginScreen()
    {
        // A listed file whose md5 the list gets wrong fails three passes and brings the retry tip;
        // once the list is mended, Retry fetches it again and the boot goes on.
        string vServed = Path.Combine(Path.GetTempPath(), "boot-retry-server");
        Directory.CreateDirectory(vServed);
        File.Copy(Path.Combine(RepoFolder(), "Resources", "Server", "NetWorkCondition.xml"), Path.Combine(vServed, "NetWorkCondition.xml"), true);
        File.WriteAllText(Path.Combine(vServed, "extra.txt"), "mended");
        string vList = "<Root><FileVersion file=\"NetWorkCondition.xml\" md5=\"" + FileUtils.MD5ByPathName(Path.Combine(vServed, "NetWorkCondition.xml"))
            + "\"/><FileVersion file=\"extra.txt\" md5=\"{0}\"/></Root>";
        File.WriteAllText(Path.Combine(vServed, "assetversion.xml"), string.Format(vList, "0123456789abcdef0123456789abcdef"));
        using (ResourceServer vServer = StartOn("boot-retry-tests", vServed))
        {
            Assert.True(ClientSession.WaitFor("UITip_Button0: " + Localization.Get("NET_11")));

            File.WriteAllText(Path.Combine(vServed, "assetversion.xml"), string.Format(vList, FileUtils.MD5ByPathName(Path.Combine(vServed, "extra.txt"))));
            Program.Command("click UITip_Button0", false);
            Assert.True(ClientSession.WaitFor("UILogin"));
        }
    }
}
