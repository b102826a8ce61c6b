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
    [Fact]
    public void StartLoadsEveryTableAndOpensTheLoginScreen()
    {
        EngineHost.Reset();
        string vRoot = Path.Combine(Path.GetTempPath(), "boot-tests");
        if (Directory.Exists(vRoot))
        {
            Directory.Delete(vRoot, true);
        }
        EngineHost.SetDataRoot(vRoot);
        EngineHost.ResourcesFolder = Path.Combine(RepoFolder(), "Resources");
        using (ResourceServer vServer = new ResourceServer(Path.Combine(RepoFolder(), "Resources", "Server")))
        {
            PlayerPrefs.SetString(GlobalValueManager.KEY_RES_SERVER_URL, vServer.Url);
            Program.StartScene(new List<string>());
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
}
