using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The boot: the start's first scene (run/Program.cs), then frames: MainUI opens UILoadingProgress,
/// DownLoadManager checks the resource server and copies the tables, LoadProgressManager loads
/// every table to 100 and the login screen opens.
/// </summary>
[Collection("Engine")]
public class BootTests
{
    static string RepoFolder([System.Runtime.CompilerServices.CallerFilePath] string vThisFile = "")
    {
        return Path.GetDirectoryName(Path.GetDirectoryName(vThisFile));
    }

    /// <summary>
    /// Serves a folder on a free loopback port, as `python3 -m http.server` does for the start.
    /// </summary>
    sealed class ResourceServer : IDisposable
    {
        readonly HttpListener m_Listener = new HttpListener();
        readonly string m_Folder;
        public readonly string Url;

        public ResourceServer(string vFolder)
        {
            m_Folder = vFolder;
            TcpListener vProbe = new TcpListener(IPAddress.Loopback, 0);
            vProbe.Start();
            int vPort = ((IPEndPoint)vProbe.LocalEndpoint).Port;
            vProbe.Stop();
            Url = "http://127.0.0.1:" + vPort + "/";
            m_Listener.Prefixes.Add(Url);
            m_Listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            while (m_Listener.IsListening)
            {
                HttpListenerContext vContext;
                try
                {
                    vContext = m_Listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string vFile = Path.Combine(m_Folder, vContext.Request.Url.AbsolutePath.TrimStart('/'));
                if (File.Exists(vFile))
                {
                    byte[] vBytes = File.ReadAllBytes(vFile);
                    vContext.Response.OutputStream.Write(vBytes, 0, vBytes.Length);
                }
                else
                {
                    vContext.Response.StatusCode = 404;
                }
                vContext.Response.Close();
            }
        }

        public void Dispose()
        {
            m_Listener.Close();
        }
    }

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
