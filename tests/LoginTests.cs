using System.Collections.Generic;
using System.IO;
using GameServerStandIn;
using UnityEngine;
using Xunit;
using static GameSession;

/// <summary>
/// Login driven as a person drives the start (run/Program.cs) on standard input: UILogin's fields
/// and button, the creation screen the flow opens, then the main interface, against the game
/// server stand-in and a resource server run in this process.
/// </summary>
[Collection("Engine")]
public class LoginTests
{
    static bool WaitFor(string vScreen)
    {
        for (int i = 0; i < 60 && !Program.Screens().Contains(vScreen); i++)
        {
            Program.Command("wait 0.5", false);
        }
        return Program.Screens().Contains(vScreen);
    }

    [Fact]
    public void NewAccountCreatesItsCharacterAndEntersTheMainInterface()
    {
        EngineHost.Reset();
        string vRoot = Path.Combine(Path.GetTempPath(), "login-tests");
        if (Directory.Exists(vRoot))
        {
            Directory.Delete(vRoot, true);
        }
        EngineHost.SetDataRoot(vRoot);
        EngineHost.ResourcesFolder = Path.Combine(RepoFolder(), "Resources");
        ServerSettings vSettings = new ServerSettings();
        vSettings.m_Port = 0;
        vSettings.m_GuideRaceFlag = 1;
        GameServer vServer = new GameServer(vSettings);
        vServer.Start();
        ResourceServer vResources = new ResourceServer(Path.Combine(RepoFolder(), "Resources", "Server"));
        try
        {
            PlayerPrefs.SetString(GlobalValueManager.KEY_RES_SERVER_URL, vResources.Url);
            Program.StartScene(new List<string>());
            Assert.True(WaitFor("UILogin (UILogin)"), Program.Screens());

            Program.Command("type m_Account racer42", false);
            Program.Command("type m_Password secret", false);
            Program.Command("type m_IP 127.0.0.1", false);
            Program.Command("type m_Port " + vServer.Port, false);
            Program.Command("click UILogin_Login", false);
            Assert.True(WaitFor("UIPPCreateCharacter (UIPPCreateCharacter)"), Program.Screens());

            Program.Command("type m_CharInput Racer42", false);
            Program.Command("click startButton", false);
            Assert.True(WaitFor("UIMainInterface (UIMainInterface)"), Program.Screens());
            Assert.Contains("txt_roleName: Racer42", Program.Screens());
            Assert.Equal("Racer42", vServer.m_Accounts.Find("racer42").m_Characters[0].m_Info.name);
        }
        finally
        {
            vResources.Dispose();
            vServer.Stop();
            EngineHost.Reset();
        }
    }
}
