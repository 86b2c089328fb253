using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using com.sytelor;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>A server row's fields as text.</summary>
    public sealed class JsonRow
    {
        readonly System.Text.Json.JsonElement m_Row;
        public JsonRow(System.Text.Json.JsonElement row) { m_Row = row; }
        public string this[string key] { get { return Jobs15To27.S(m_Row, key); } }
    }

    /// <summary>Jobs 18, 26 and 27, whose end is the device's: the app started in this process (AppConfig's start-up, once) on the stand-ins.</summary>
    public class InProcessTests
    {
        static List<string> s_StartCalls;

        // The app's start-up on a fresh Android device against the server stand-in; the native calls it made.
        internal static List<string> StartApp()
        {
            if (s_StartCalls != null) return s_StartCalls;
            Environment.SetEnvironmentVariable("TILEAPP_SERVER", Server.Url);
            Environment.SetEnvironmentVariable("TILEAPP_DATA", Path.Combine(Path.GetTempPath(), "tileapp-tests", "app-" + Guid.NewGuid().ToString("N")));
            EngineHost.SetPlatform(RuntimePlatform.Android);
            lock (AndroidJavaObject.Calls) AndroidJavaObject.Calls.Clear();
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(AppConfig).TypeHandle);
            lock (AndroidJavaObject.Calls) s_StartCalls = AndroidJavaObject.Calls.ToList();
            return s_StartCalls;
        }

        // Frames in real time (the server answers on its own clock), for at most ms milliseconds.
        internal static bool Until(Func<bool> done, int ms = 30000)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (!done() && clock.ElapsedMilliseconds < ms) { EngineHost.Frame(); System.Threading.Thread.Sleep(20); }
            return done();
        }

        [Fact]
        public void Job26_AFirstStartAsksTheDeviceForItsLocationAndReportsTheAnswer()
        {
            Assert.Contains("com.unity3d.player.UnityPlayer.currentActivity", StartApp());
            Singleton<AddressManager>.Instance.AddressCallback("{\"error_code\":161,\"netWorkInfo\":{\"province\":\"广东省\",\"city\":\"佛山市\"}}");
            Assert.True(Until(() => Jobs15To27.Rows("reports").Any(r => Jobs15To27.S(r, "kind") == "location_record" && Jobs15To27.S(r, "location") == "广东省佛山市")));
            Assert.InRange(int.Parse(LoginInfo.Read().LocationTime), DateTimeUtility.ConvertToTimeStamp(DateTime.UtcNow) - 60, int.MaxValue);
        }

        [Fact]
        public void Job27_TheHornReadsTheSceneDescriptionAloudAndStopsOnASecondTap()
        {
            StartApp();
            AppConfig.CurrentRoomSceneInstance = new RoomSceneListItem { describe = "明亮的现代客厅" };
            var go = new GameObject("Describe");
            Describe describe = go.AddComponent<Describe>();
            GameObject horn = new GameObject("Horn", typeof(BoxCollider));
            foreach (var f in new (string, object)[] { ("_tweenPos", go.AddComponent<TweenPosition>()), ("_close", new GameObject("Close")), ("_horn", horn) })
                typeof(Describe).GetField(f.Item1, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(describe, f.Item2);
            EngineHost.Frame();
            int before = Crosstales.RTVoice.Speaker.Spoken.Count;
            UICamera.Tap(horn);
            Assert.Equal("明亮的现代客厅", Crosstales.RTVoice.Speaker.Spoken.Skip(before).Single().Text);
            Assert.True(TTSManager.IsPlaying);
            UICamera.Tap(horn);
            Assert.False(TTSManager.IsPlaying);
        }

        // Signs in as the store owner through ModelManager, as the sign-in screens do.
        internal static void SignIn()
        {
            StartApp();
            bool? ok = null;
            ModelManager.OnLogin("demo", "123456", true, kv => ok = kv.Key);
            Assert.True(Until(() => ok != null) && ok.Value);
        }

        static JsonRow Account(string username) { return Jobs15To27.Rows("accounts").Where(r => Jobs15To27.S(r, "username") == username).Select(r => new JsonRow(r)).SingleOrDefault(); }

        [Fact]
        public void Job18_ASubAccountIsAddedEditedAndDeletedAndNoMoreThanTheQuota()
        {
            SignIn();
            ModelInfo.AddStoreSeller(new StoreSellerListItem("demo02", "654321", "13800000009", "店员小王", "二号展厅"), null);
            Assert.True(Until(() => Account("demo02") != null));
            bool? second = null;
            ModelInfo.AddStoreSeller(new StoreSellerListItem("demo03", "654321", "13800000008", "店员小赵", ""), kv => second = kv.Key);
            string id = Account("demo02")["user_id"];
            ModelInfo.EditStoreSeller(null, id, null, "店员老王");
            Assert.True(Until(() => Account("demo02")["name"] == "店员老王"));
            Assert.True(Until(() => second != null) && !second.Value);
            ModelInfo.DeleteStoreSeller(null, id);
            Assert.True(Until(() => Account("demo02") == null));
            Assert.Null(Account("demo03"));
        }

        [Fact]
        public void AnotherExperienceStoreIsRefusedWhileOneIsEntered()
        {
            StartApp();
            string was = AppConfig.ExperienceStoreId;
            AppConfig.ExperienceStoreId = "1";
            try
            {
                KeyValuePair<bool, ExperienceStoreLoginResponseModel>? got = null;
                ModelInfo.GetExperienceStoreLogin(kv => got = kv, "9");
                Assert.False(got.Value.Key);
                Assert.Equal("当前存在体验店铺，先退出才能接受下一个店铺！", got.Value.Value.errmsg);
            }
            finally { AppConfig.ExperienceStoreId = was; }
        }

        [Fact]
        public void APaymentTheDeviceReportsAsMadeStaysUnpaidWhenTheServerSaysSo()
        {
            SignIn();
            var results = new List<bool>();
            Action<bool, MealOrderListItem> onPay = (ok, order) => results.Add(ok);
            ModelInfo._payCallback += onPay;
            try
            {
                PayOrderResponseModel created = null;
                ModelInfo.CreatePayOrder(kv => created = kv.Value, "300", PayWay.WXPay, OrderType.buy_seller, "1", "1");
                Assert.True(Until(() => created != null && results.Count > 0));
                Assert.Equal(new[] { false }, results);
                Singleton<AddressManager>.Instance.AndroidPayCallback("true+支付成功+" + created.item.order_number);
                Until(() => results.Count > 1, 3000);
                Assert.Equal(new[] { false }, results);
                Assert.Equal("1", Jobs15To27.S(Jobs15To27.Rows("orders").Single(o => Jobs15To27.S(o, "order_number") == created.item.order_number), "state"));
                Assert.Equal("2", Account("demo")["grade_id"]);
            }
            finally { ModelInfo._payCallback -= onPay; }
        }
    }
}
