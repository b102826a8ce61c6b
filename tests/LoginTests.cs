using GameServerStandIn;
using Xunit;
using static ClientSession;

/// <summary>
/// Login driven as a person drives the start (run/Program.cs) on standard input: UILogin's fields
/// and button, the creation screen the flow opens, then the main interface, against the game
/// server stand-in and a resource server run in this process.
/// </summary>
[Collection("Engine")]
public class LoginTests
{
    [Fact]
    public void NewAccountCreatesItsCharacterAndEntersTheMainInterface()
    {
        ServerSettings vSettings = new ServerSettings();
        vSettings.m_GuideRaceFlag = 1;
        using (ClientSession vClient = new ClientSession("login-tests", vSettings))
        {
            Assert.True(WaitFor("UILogin (UILogin)"), Program.Screens());

            vClient.Login("racer42");
            Assert.True(WaitFor("UIPPCreateCharacter (UIPPCreateCharacter)"), Program.Screens());

            // The name field keeps six characters.
            CreateCharacter("Racer42");
            Assert.True(WaitFor("UIMainInterface (UIMainInterface)"), Program.Screens());
            Assert.Contains("txt_roleName: Racer4", Program.Screens());
            Assert.Equal("Racer4", vClient.m_Server.m_Accounts.Find("racer42").m_Characters[0].m_Info.name);
        }
    }
}
