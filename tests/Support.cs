using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

// One app, one server: the jobs sign in as the same accounts, so they run one after another,
// classes by name, so that the in-process tests start the app (once per process) before any other touches it.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("Tests.ByName", "Tests")]

namespace Tests
{
    public sealed class ByName : ITestCollectionOrderer
    {
        public IEnumerable<Xunit.Abstractions.ITestCollection> OrderTestCollections(IEnumerable<Xunit.Abstractions.ITestCollection> collections)
        {
            return System.Linq.Enumerable.OrderBy(collections, c => c.DisplayName, StringComparer.Ordinal);
        }
    }

    /// <summary>The server stand-in, started once for the test run on a free port of 127.0.0.1.</summary>
    public static class Server
    {
        static readonly object s_Lock = new object();
        static Process s_Process;
        static string s_Url, s_Data;

        public static string Url { get { Start(); return s_Url; } }
        /// <summary>The folder of the server's JSON files.</summary>
        public static string Data { get { Start(); return s_Data; } }

        static void Start()
        {
            lock (s_Lock)
            {
                if (s_Process != null) return;
                s_Process = Launch("server-", null, out s_Url, out s_Data);
            }
        }

        /// <summary>Starts a server stand-in on a free port with a fresh data folder (files written into it before it starts).</summary>
        public static Process Launch(string folderPrefix, Action<string> prepare, out string url, out string data)
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            data = Path.Combine(Path.GetTempPath(), "tileapp-tests", folderPrefix + port);
            if (Directory.Exists(data)) Directory.Delete(data, true);
            Directory.CreateDirectory(data);
            prepare?.Invoke(data);
            url = "http://127.0.0.1:" + port;
            var psi = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
            psi.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "TileServer.dll"));
            psi.ArgumentList.Add(port.ToString());
            psi.ArgumentList.Add(data);
            Process server = Process.Start(psi);
            var ready = new ManualResetEventSlim();
            server.OutputDataReceived += (s, e) => { if (e.Data != null && e.Data.Contains("listening")) ready.Set(); };
            server.BeginOutputReadLine();
            server.BeginErrorReadLine();
            if (!ready.Wait(TimeSpan.FromSeconds(30))) throw new InvalidOperationException("server stand-in did not start");
            AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { server.Kill(true); } catch { } };
            return server;
        }
    }

    /// <summary>The program as a user runs it: example/ with typed touches on standard input.</summary>
    public sealed class App
    {
        public readonly List<string> Output = new List<string>();
        public readonly string DataDir;

        App(string dataDir) { DataDir = dataDir; }

        /// <summary>A fresh device (empty data folder) unless one is given to start again on.</summary>
        public static App Run(string script, bool ipad = false, string dataDir = null, string serverUrl = null)
        {
            dataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "tileapp-tests", "app-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dataDir);
            var app = new App(dataDir);
            var psi = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
            psi.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Example.dll"));
            if (ipad) psi.ArgumentList.Add("ipad");
            psi.Environment["TILEAPP_SERVER"] = serverUrl ?? Server.Url;
            psi.Environment["TILEAPP_DATA"] = dataDir;
            using (Process p = Process.Start(psi))
            {
                p.ErrorDataReceived += (s, e) => { };
                p.BeginErrorReadLine();
                p.StandardInput.Write(script.Replace("\r", "") + "\nquit\n");
                p.StandardInput.Close();
                string line;
                while ((line = p.StandardOutput.ReadLine()) != null) app.Output.Add(line);
                if (!p.WaitForExit(180000)) { p.Kill(true); throw new TimeoutException(string.Join("\n", app.Output)); }
            }
            return app;
        }

        /// <summary>The lines of the n-th `screen` of the script (0 first, -1 last).</summary>
        public List<string> Screen(int n = -1)
        {
            var screens = new List<List<string>>();
            List<string> cur = null;
            foreach (string l in Output)
            {
                if (cur == null) { cur = new List<string>(); }
                if (l == ".") { screens.Add(cur); cur = null; }
                else if (l.StartsWith("view ") || l.StartsWith("label ") || l.StartsWith("input ") || l.StartsWith("button ")) cur.Add(l);
            }
            return screens[n < 0 ? screens.Count + n : n];
        }

        public string Text { get { return string.Join("\n", Output); } }
    }
}
