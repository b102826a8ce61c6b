// Stands in for the game server process: starts the stand-in and reads commands from the console.
//   dotnet run --project stubs/GameServer [-- --ip 127.0.0.1 --port 7000 --settings FILE]
// Commands: "kick ACCOUNT" (kick-out, reason LCR_BANNED), "drop ACCOUNT" (connection lost),
// "award" (settles the owners' race rankings: ranking award mails), "quit".
using System;
using System.Threading;

namespace GameServerStandIn
{
    public class Program
    {
        public static void Main(string[] args)
        {
            GameServer server = new GameServer(ServerSettings.FromArgs(args));
            server.Start();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Trim().Split(' ');
                if (words[0] == "quit")
                {
                    break;
                }
                if (words[0] == "award")
                {
                    Console.WriteLine("ranking award mails sent: " + RaceModeHandlers.SettleCarMasterAwards());
                    continue;
                }
                if (words.Length < 2 || (words[0] != "kick" && words[0] != "drop"))
                {
                    Console.WriteLine("commands: kick ACCOUNT, drop ACCOUNT, award, quit");
                    continue;
                }
                foreach (Session session in server.SessionsOf(words[1]))
                {
                    if (words[0] == "kick")
                    {
                        server.Kick(session, zenvodor.protocol.ws2c.KickoutAccount.LogoutClientReason.LCR_BANNED);
                    }
                    else
                    {
                        session.Close();
                    }
                }
            }
            if (line == null)
            {
                // No console (started in the background): run until killed.
                Thread.Sleep(Timeout.Infinite);
            }
            server.Stop();
        }
    }
}
