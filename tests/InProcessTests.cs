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
        public string this[string key] { get { return ServerTables.S(m_Row, key); } }
    }

    /// <summary>The jobs and rules whose end is the device's or the engine's, run in this process on the stand-ins with the app started once (AppConfig's start-up):
    /// an own product's upload, paving, schemes, panoramas, sub-accounts, payment, location and reading aloud; the stored sign-in, an expired token refreshed for two calls at once, a forced sign-out and paving by size.</summary>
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
            Assert.True(Until(() => ServerTables.Rows("reports").Any(r => ServerTables.S(r, "kind") == "location_record" && ServerTables.S(r, "location") == "广东省佛山市")));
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
            // The program's runs may have signed in as demo on other devices since: a fresh sign-in makes this device the account's.
            KeyValuePair<bool, TokenResponseModel>? fresh = null;
            ModelInfo.GetToken("demo", "123456", kv => fresh = kv, true);
            Assert.True(Until(() => fresh != null) && fresh.Value.Key);
        }

        static JsonRow Account(string username) { return ServerTables.Rows("accounts").Where(r => ServerTables.S(r, "username") == username).Select(r => new JsonRow(r)).SingleOrDefault(); }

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
                Assert.Equal("1", ServerTables.S(ServerTables.Rows("orders").Single(o => ServerTables.S(o, "order_number") == created.item.order_number), "state"));
                Assert.Equal("2", Account("demo")["grade_id"]);
            }
            finally { ModelInfo._payCallback -= onPay; }
        }

        // Job 7: the screen's photo comes from the native album, so the upload runs from the model it calls.
        [Fact]
        public void Job07_AnOwnProductIsUploadedToTheShop()
        {
            SignIn();
            KeyValuePair<bool, GoodsNameCheckResponseModel>? free = null;
            ModelInfo.CheckGoodsUploadName(kv => free = kv, "自选仿古砖");
            Assert.True(Until(() => free != null) && free.Value.Key);
            KeyValuePair<bool, GoodsAddResponseModel>? added = null;
            ModelInfo.AddGoodsToGoodsList(kv => added = kv, "自选仿古砖", "3", "600", "300", "1", new Texture2D(8, 8), "70", new List<Texture2D>());
            Assert.True(Until(() => added != null) && added.Value.Key);
            var row = ServerTables.RowsAsText("goods").Single(r => r["name"] == "自选仿古砖");
            Assert.Equal(("3", "600", "300", "70"), (row["category_id"], row["horizontal"], row["vertical"], row["price"]));
            Assert.True(File.Exists(Path.Combine(Server.Data, "files/products/u" + row["id"] + ".jpg")));
            free = null;
            ModelInfo.CheckGoodsUploadName(kv => free = kv, "自选仿古砖");
            Assert.True(Until(() => free != null));
            Assert.False(free.Value.Key);
        }

        // Job 11: a panorama is made from the scene's camera (the engine's part), uploaded, then deleted.
        [Fact]
        public void Job11_APanoramaIsMadeUploadedAndDeleted()
        {
            SignIn();
            new GameObject("Scene Camera").AddComponent<Camera>();
            PanoramaListItem made = null;
            ModelManager.OnAddPanorama("客厅全景", null, null, item => made = item);
            Assert.True(Until(() => made != null));
            var row = ServerTables.RowsAsText("panoramas").Single(r => r["id"] == made.id);
            Assert.Equal("客厅全景", row["name"]);
            foreach (string side in new[] { "Thumbnail", "Front", "Back", "Left", "Right", "Up", "Down" })
                Assert.True(File.Exists(Path.Combine(Server.Data, "files/panorama", made.id, side + ".jpg")));
            KeyValuePair<bool, PanoramaListResponseModel>? deleted = null;
            ModelInfo.DeletePanorama(kv => deleted = kv, made.id);
            Assert.True(Until(() => deleted != null) && deleted.Value.Key);
            Assert.DoesNotContain(ServerTables.RowsAsText("panoramas"), r => r["id"] == made.id);
        }

        // A room's floor area, paved with the first product in the first paving type, as PavePanel asks PavingManager.
        static Material PaveAFloor()
        {
            KeyValuePair<bool, PavingTypeResponseModel>? types = null;
            KeyValuePair<bool, GoodsListResponseModel>? goods = null;
            KeyValuePair<bool, RoomSceneListResponseModel>? rooms = null;
            ModelInfo.GetPavingTypeList(kv => types = kv);
            ModelInfo.GetGoodsList(true, kv => goods = kv);
            ModelInfo.GetRoomSceneList(true, kv => rooms = kv);
            Assert.True(Until(() => types != null && goods != null && rooms != null) && types.Value.Key && goods.Value.Key && rooms.Value.Key);
            AppConfig.CurrentRoomSceneInstance = rooms.Value.Value.list[0];
            Transform room = new GameObject("Room").transform, floor = new GameObject("Floor").transform;
            floor.SetParent(room, false);
            var area = new GameObject("Floor_1");
            area.transform.SetParent(floor, false);
            Material mat = new Material();
            area.AddComponent<MeshRenderer>().sharedMaterial = mat;
            AppConfig.RoomSceneMeshRoot = room;
            GoodsListItem tile = goods.Value.Value.list.Single(g => g.name == "米黄仿古砖");
            Singleton<PavingManager>.Instance.OnPavingTile(types.Value.Value.list[0], area.transform, new NewGoodsListItem(tile, 0), null, null, null, true, 1);
            Assert.True(Until(() => mat.mainTexture != null));
            return mat;
        }

        // Job 9: the engine's end, the area's material, gets the product at its size, and the area's scheme is kept.
        [Fact]
        public void Job09_AProductPavesAnAreaAtItsSize()
        {
            SignIn();
            Material mat = PaveAFloor();
            Near(1.333f, 1.333f, mat.mainTextureScale);
            var area = RoomSceneInfo.Read().List.Single(a => a.AreaName == "Floor_1");
            Assert.Equal("1", area.NewProductList[0].good.id);
        }

        // Job 10: the paved room is saved as a scheme on the server and listed again.
        [Fact]
        public void Job10_APavedRoomIsSavedAsASchemeAndListed()
        {
            SignIn();
            new GameObject("Scene Camera").AddComponent<Camera>();
            PaveAFloor();
            KeyValuePair<bool, PaveSchemeAddResponseModel>? saved = null;
            ModelInfo.AddPaveScheme(kv => saved = kv, "客厅方案", true);
            Assert.True(Until(() => saved != null) && saved.Value.Key);
            Assert.Contains(ServerTables.RowsAsText("schemes"), r => r["name"] == "客厅方案");
            KeyValuePair<bool, PaveSchemeListResponseModel>? listed = null;
            ModelInfo.GetPaveSchemeList(kv => listed = kv, true);
            Assert.True(Until(() => listed != null) && listed.Value.Key);
            Assert.Contains(listed.Value.Value.list, s => s.name == "客厅方案");
        }

        [Fact]
        public void LoginInfoIsStoredEncryptedAndReadBack()
        {
            StartApp();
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
            StartApp();
            bool signedOut = false;
            Action onLogout = () => signedOut = true;
            AppConfig.IsLogined = true;
            ModelManager.onLogoutEvent += onLogout;
            try
            {
                KeyValuePair<bool, GuestListResponseModel>? reply = null;
                var request = new GuestListRequestModel(new TokenResponseModel { access_token = "ended" });
                request.Send<GuestListRequestModel, GuestListResponseModel>(Server.Url + "/tileapp/v1/guest_list", request, false, kv => reply = kv);
                Assert.True(Until(() => reply != null));
                Assert.False(reply.Value.Key);
                Assert.True(signedOut);
                Assert.False(AppConfig.IsLogined);
            }
            finally { ModelManager.onLogoutEvent -= onLogout; }
        }

        // Two calls that find the token expired together are both answered by the one refresh.
        [Fact]
        public void TwoCallsOnAnExpiredTokenAreBothAnswered()
        {
            SignIn();
            var token = (KeyValuePair<bool, TokenResponseModel>)typeof(ModelInfo).GetField("_token", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            token.Value.expires_in = "0";
            int answers = 0;
            ModelInfo.GetToken("demo", "123456", kv => { if (kv.Key) answers++; });
            ModelInfo.GetToken("demo", "123456", kv => { if (kv.Key) answers++; });
            Assert.True(Until(() => answers == 2));
        }

        static void Near(float x, float y, Vector2 v)
        {
            Assert.Equal(x, v.x, 3);
            Assert.Equal(y, v.y, 3);
        }

        [Fact]
        public void PavingTilesBySizeTurnsPortraitMasksAndSwapsOnAQuarterTurn()
        {
            StartApp();
            Transform plane = new GameObject("Plane").transform;
            plane.SetParent(new GameObject("Room").transform, false);
            // A square tile: 800 / 600 repeats; the mask's own scale is reset to 1.
            var mat = new Material();
            var mask = new TextureInfo { Scale = new Vector2(2f, 2f) };
            PavingFactory.GZP(mat, mask, null, new TextureInfo { Size = new Vector2(600, 600) }, null, null, null, plane);
            Near(1.333f, 1.333f, mat.mainTextureScale);
            Near(1f, 1f, mask.Scale);
            Near(1.333f, 1.333f, ShaderUtility.GetMaskScale(mat));
            // A portrait tile: the mask's scale is swapped, then divides the main tiling.
            mat = new Material();
            mask = new TextureInfo { Scale = new Vector2(1f, 0.5f) };
            PavingFactory.GZP(mat, mask, null, new TextureInfo { Size = new Vector2(300, 600) }, null, null, null, plane);
            Near(2.667f, 1.333f, mat.mainTextureScale);
            Near(0.5f, 1f, mask.Scale);
            Near(5.333f, 1.333f, ShaderUtility.GetMaskScale(mat));
            // Turned a quarter, the tiling swaps axes.
            mat = new Material();
            ShaderUtility.SetGlobalRotation(mat, 90f);
            PavingFactory.QD(mat, null, null, new TextureInfo { Size = new Vector2(300, 600) }, null, null, null, plane);
            Near(1.333f, 2.667f, mat.mainTextureScale);
        }
    }
}
