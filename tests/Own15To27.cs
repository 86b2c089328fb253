using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Tests
{
    /// <summary>A second server stand-in whose data set offers a newer app version, and the program run against it.</summary>
    public static class NewerVersionServer
    {
        static string s_Url;

        public static List<string> Run(string script)
        {
            Start();
            string data = Path.Combine(Path.GetTempPath(), "tileapp-tests", "app-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(data);
            var psi = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
            psi.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Example.dll"));
            psi.Environment["TILEAPP_SERVER"] = s_Url;
            psi.Environment["TILEAPP_DATA"] = data;
            var lines = new List<string>();
            using (Process p = Process.Start(psi))
            {
                p.BeginErrorReadLine();
                p.StandardInput.Write(script + "\nquit\n");
                p.StandardInput.Close();
                string l;
                while ((l = p.StandardOutput.ReadLine()) != null) lines.Add(l);
                p.WaitForExit(60000);
            }
            return lines;
        }

        static void Start()
        {
            if (s_Url != null) return;
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            string data = Path.Combine(Path.GetTempPath(), "tileapp-tests", "server-newer-" + port);
            Directory.CreateDirectory(data);
            File.WriteAllText(Path.Combine(data, "update.json"), "{\"version\": \"1.2.0\", \"url\": \"/files/site/download.html\", \"desc\": \"1.2.0版\", \"force_update\": false}");
            var psi = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
            psi.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "TileServer.dll"));
            psi.ArgumentList.Add(port.ToString());
            psi.ArgumentList.Add(data);
            Process server = Process.Start(psi);
            var ready = new ManualResetEventSlim();
            server.OutputDataReceived += (s, e) => { if (e.Data != null && e.Data.Contains("listening")) ready.Set(); };
            server.BeginOutputReadLine();
            server.BeginErrorReadLine();
            ready.Wait(TimeSpan.FromSeconds(30));
            AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { server.Kill(true); } catch { } };
            s_Url = "http://127.0.0.1:" + port;
        }
    }
}
