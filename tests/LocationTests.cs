using System;
using System.IO;
using System.Linq;
using com.sytelor;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Job 26, run in this process: AppConfig's start-up asks the device for its location, the answer goes to the server.</summary>
    public class LocationTests
    {
        // Frames in real time (the server answers on its own clock), for at most 10 s.
        internal static bool Until(Func<bool> done)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (!done() && clock.ElapsedMilliseconds < 10000) { EngineHost.Frame(); System.Threading.Thread.Sleep(20); }
            return done();
        }

        [Fact]
        public void Job26_AFirstStartAsksTheDeviceForItsLocationAndReportsTheAnswer()
        {
            Environment.SetEnvironmentVariable("TILEAPP_SERVER", Server.Url);
            Environment.SetEnvironmentVariable("TILEAPP_DATA", Path.Combine(Path.GetTempPath(), "tileapp-tests", "app-" + Guid.NewGuid().ToString("N")));
            EngineHost.Reset();
            EngineHost.SetPlatform(RuntimePlatform.Android);
            lock (AndroidJavaObject.Calls) AndroidJavaObject.Calls.Clear();
            Assert.Equal("", LoginInfo.Read().LocationTime ?? "");
            Assert.Contains("com.unity3d.player.UnityPlayer.currentActivity", AndroidJavaObject.Calls);

            Singleton<AddressManager>.Instance.AddressCallback("{\"error_code\":161,\"netWorkInfo\":{\"province\":\"广东省\",\"city\":\"佛山市\"}}");
            Assert.True(Until(() => Jobs15To27.Rows("reports").Any(r => Jobs15To27.S(r, "kind") == "location_record" && Jobs15To27.S(r, "location") == "广东省佛山市")));
            Assert.InRange(int.Parse(LoginInfo.Read().LocationTime), DateTimeUtility.ConvertToTimeStamp(DateTime.UtcNow) - 60, int.MaxValue);
        }
    }
}
