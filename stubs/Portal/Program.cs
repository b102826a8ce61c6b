// Stands in for the portal process: starts the portal stand-in and reads commands from the console.
//   dotnet run --project stubs/Portal [-- --ip 127.0.0.1 --port 8001 --settings FILE]
// Command: "quit".
using System;
using System.Threading;

namespace PortalStandIn
{
    public class Program
    {
        public static void Main(string[] args)
        {
            PortalServer server = new PortalServer(PortalSettings.FromArgs(args));
            server.Start();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "quit")
                {
                    break;
                }
                Console.WriteLine("commands: quit");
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
