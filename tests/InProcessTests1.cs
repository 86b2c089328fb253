using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using com.sytelor;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Rules checked on the program's own classes, run in this process (AppConfig starts the app once).</summary>
    public class InProcessTests1
    {
        static readonly object s_Lock = new object();
        static bool s_Started;

        static void Start()
        {
            lock (s_Lock)
            {
                if (s_Started) return;
                string dir = Path.Combine(Path.GetTempPath(), "tileapp-tests", "inproc-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(dir);
                Environment.SetEnvironmentVariable("TILEAPP_DATA", dir);
                Environment.SetEnvironmentVariable("TILEAPP_SERVER", Server.Url);
                EngineHost.SetScreen(1080, 1920, 420f);
                EngineHost.SetPlatform(RuntimePlatform.Android);
                s_Started = true;
            }
        }

        // Frames paced in real time until done() or ten seconds pass.
        static bool RunUntil(Func<bool> done)
        {
            for (int i = 0; i < 500 && !done(); i++) { EngineHost.Frame(); Thread.Sleep(20); }
            return done();
        }

        [Fact]
        public void LoginInfoIsStoredEncryptedAndReadBack()
        {
            Start();
            LoginInfo.Save(new LoginInfo("demo", "e10adc3949ba59abbe56e057f20f883e", true));
            string stored = File.ReadAllText(AppConfig.Official_Share_LoginInfoDirectory + "LoginInfo.json");
            Assert.DoesNotContain("demo", stored);
            Assert.DoesNotContain("e10adc", stored);
            LoginInfo back = LoginInfo.Read();
            Assert.Equal("demo", back.Account);
            Assert.Equal("e10adc3949ba59abbe56e057f20f883e", back.Password);
            Assert.True(back.KeepPassword);
        }

        [Fact]
        public void ErrcodeForAnEndedTokenForcesASignOut()
        {
            Start();
            bool signedOut = false;
            Action onLogout = () => signedOut = true;
            AppConfig.IsLogined = true;
            ModelManager.onLogoutEvent += onLogout;
            try
            {
                KeyValuePair<bool, GuestListResponseModel>? reply = null;
                var request = new GuestListRequestModel(new TokenResponseModel { access_token = "ended" });
                request.Send<GuestListRequestModel, GuestListResponseModel>(Server.Url + "/tileapp/v1/guest_list", request, false, kv => reply = kv);
                Assert.True(RunUntil(() => reply != null));
                Assert.False(reply.Value.Key);
                Assert.True(signedOut);
                Assert.False(AppConfig.IsLogined);
            }
            finally { ModelManager.onLogoutEvent -= onLogout; }
        }
    }
}
