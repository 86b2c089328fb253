using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using UnityEngine;
using Xunit;

// One app, one server: the jobs sign in as the same accounts, so they run one after another,
// classes by name, so that the in-process tests (InProcessTests) start the app (once per process) before any other drives the engine
// in this process: PavingRules, which drives EngineHost without starting the app, sorts after them.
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

    /// <summary>The server's tables: the rows it keeps in its JSON files.</summary>
    public static class ServerTables
    {
        /// <summary>The rows the server keeps in one of its JSON files.</summary>
        internal static JsonElement[] Rows(string table) { return JsonDocument.Parse(Json(table)).RootElement.EnumerateArray().ToArray(); }
        internal static string S(JsonElement row, string key) { return row.TryGetProperty(key, out JsonElement v) ? v.ToString() : null; }

        static string Json(string table) { return File.ReadAllText(Path.Combine(Server.Data, table + ".json")); }
        /// <summary>The rows of a server table, each as field name to text.</summary>
        public static List<Dictionary<string, string>> RowsAsText(string table)
        {
            return JsonDocument.Parse(Json(table)).RootElement.EnumerateArray()
                .Select(r => r.EnumerateObject().ToDictionary(p => p.Name, p => p.Value.ToString())).ToList();
        }
    }

    /// <summary>The typed starts the tests share: the phone past its first-run guide, and signed in on the phone or the iPad.</summary>
    public static class SignInScripts
    {
        // The phone start past the guide, signed in as the store owner on the My screen.
        internal const string SignIn = "wait 3\ntap GuidePanel/Root/Page3/Finish\nwait 1\ntap ViewExchange(Clone)/My\nwait 1\n" +
            "tap My(Clone)/Tourists/Logo/Login\nwait 1\ntype My_Login(Clone)/Account demo\ntype My_Login(Clone)/Password 123456\n" +
            "tap My_Login(Clone)/Login\nwait 3\n";

        // The same as the tryout account, which is asked at sign-in to accept an experience store's invitation.
        internal static readonly string SignInTrial = SignIn.Replace("Account demo", "Account trial");

        // The iPad start, signed in as the store owner on the My view.
        internal const string IpadSignIn = "wait 2.5\ntap DesignView(Clone)/_openMenu\nwait 0.5\ntap MainMenuPanel(Clone)/Root/My\nwait 0.5\n"
            + "tap My(Clone)/LoginRegister/Login\nwait 0.5\ntype LoginView(Clone)/Account demo\ntype LoginView(Clone)/Password 123456\n"
            + "tap LoginView(Clone)/Login\nwait 2.5\n";

        // A fresh phone shows its first-run guide; past it, the catalogue and the tab bar.
        internal const string Guide = "wait 1.5\ntap GuidePanel/Root/Page3/Finish\nwait 0.5\n";
        // The same, waiting longer for the start and after the guide.
        internal const string GuideWithLongerWaits = "wait 3\ntap GuidePanel/Root/Page3/Finish\nwait 1\n";
        // The store owner signed in on the My screen past the guide, with shorter waits than SignIn's.
        internal const string SignInWithShorterWaits = Guide + "tap ViewExchange(Clone)/My\nwait 0.5\ntap My(Clone)/Tourists/Logo/Login\nwait 0.5\n"
            + "type My_Login(Clone)/Account demo\ntype My_Login(Clone)/Password 123456\ntap My_Login(Clone)/Login\nwait 2.5\n";
    }

    /// <summary>A new shop owner, registered by the server's register calls, signed in on the iPad.</summary>
    public static class NewShopOwners
    {
        // A new shop owner by the register calls (its own store, so its orders and customers are its own); the app sends the password's MD5.
        internal static string SignIn(string user, string phone)
        {
            using var http = new HttpClient();
            string md5 = System.Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes("abc12345"))).ToLowerInvariant();
            foreach (string call in new[] { "verification_code {\"phone_number\":\"P\"}", "verification_code_check {\"phone_number\":\"P\",\"verification_code\":\"123456\"}",
                "register_save {\"mobile_phone\":\"P\",\"username\":\"U\",\"password\":\"M\"}" })
            {
                string[] p = call.Split(' ', 2);
                var body = new StringContent(p[1].Replace("P", phone).Replace("U", user).Replace("M", md5), Encoding.UTF8, "application/json");
                Assert.Contains("\"errcode\":0", http.PostAsync(Server.Url + "/tileapp/v1/" + p[0], body).Result.Content.ReadAsStringAsync().Result);
            }
            return "wait 2.5\ntap DesignView(Clone)/_openMenu\nwait 0.5\ntap MainMenuPanel(Clone)/Root/My\nwait 0.5\ntap My(Clone)/LoginRegister/Login\nwait 0.5\n"
                + "type LoginView(Clone)/Account " + user + "\ntype LoginView(Clone)/Password abc12345\ntap LoginView(Clone)/Login\nwait 3\n";
        }
    }

    /// <summary>The labels of a `screen`, by path.</summary>
    public static class ScreenLabels
    {
        // The text of a label of the last screen.
        internal static string Label(App app, string path) { return Label(app, -1, path); }
        // The text of a label of the n-th screen.
        internal static string Label(App app, int n, string path) { return app.Screen(n).First(l => l.StartsWith("label " + path + ": ")).Substring(path.Length + 8); }
    }

    /// <summary>Pictures: one put in the device's album, and the size of one the server keeps.</summary>
    public static class Pictures
    {
        // A 16 x 8 picture in the device's album (a size no served placeholder has).
        internal static void Picture(string dataDir)
        {
            var tex = new Texture2D(16, 8);
            tex.SetPixels32(Enumerable.Repeat(new Color32(200, 60, 30, 255), 16 * 8).ToArray());
            Directory.CreateDirectory(Path.Combine(dataDir, "Gallery"));
            File.WriteAllBytes(Path.Combine(dataDir, "Gallery", "tile.png"), tex.EncodeToPNG());
        }

        internal static (int, int) Size(string serverFile)
        {
            var tex = new Texture2D(2, 2);
            Assert.True(ImageConversion.LoadImage(tex, File.ReadAllBytes(Path.Combine(Server.Data, serverFile))));
            return (tex.width, tex.height);
        }
    }
}
