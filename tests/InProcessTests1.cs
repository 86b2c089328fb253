using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.sytelor;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Rules checked on the program's own classes, run in this process (AppConfig starts the app once).</summary>
    public class InProcessTests1
    {
        // The app started once in this process (InProcessTests); SignIn signs in as the store owner.
        static void Start() { InProcessTests.StartApp(); }
        static bool RunUntil(Func<bool> done) { return InProcessTests.Until(done); }
        static void SignIn()
        {
            InProcessTests.SignIn();
            // The program's runs may have signed in as demo on other devices since: a fresh sign-in makes this device the account's.
            KeyValuePair<bool, TokenResponseModel>? fresh = null;
            ModelInfo.GetToken("demo", "123456", kv => fresh = kv, true);
            Assert.True(RunUntil(() => fresh != null) && fresh.Value.Key);
        }

        // Job 7: the screen's photo comes from the native album, so the upload runs from the model it calls.
        [Fact]
        public void Job07_AnOwnProductIsUploadedToTheShop()
        {
            SignIn();
            KeyValuePair<bool, GoodsNameCheckResponseModel>? free = null;
            ModelInfo.CheckGoodsUploadName(kv => free = kv, "自选仿古砖");
            Assert.True(RunUntil(() => free != null) && free.Value.Key);
            KeyValuePair<bool, GoodsAddResponseModel>? added = null;
            ModelInfo.AddGoodsToGoodsList(kv => added = kv, "自选仿古砖", "3", "600", "300", "1", new Texture2D(8, 8), "70", new List<Texture2D>());
            Assert.True(RunUntil(() => added != null) && added.Value.Key);
            var row = JobTests1.Rows("goods").Single(r => r["name"] == "自选仿古砖");
            Assert.Equal(("3", "600", "300", "70"), (row["category_id"], row["horizontal"], row["vertical"], row["price"]));
            Assert.True(File.Exists(Path.Combine(Server.Data, "files/products/u" + row["id"] + ".jpg")));
            free = null;
            ModelInfo.CheckGoodsUploadName(kv => free = kv, "自选仿古砖");
            Assert.True(RunUntil(() => free != null));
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
            Assert.True(RunUntil(() => made != null));
            var row = JobTests1.Rows("panoramas").Single(r => r["id"] == made.id);
            Assert.Equal("客厅全景", row["name"]);
            foreach (string side in new[] { "Thumbnail", "Front", "Back", "Left", "Right", "Up", "Down" })
                Assert.True(File.Exists(Path.Combine(Server.Data, "files/panorama", made.id, side + ".jpg")));
            KeyValuePair<bool, PanoramaListResponseModel>? deleted = null;
            ModelInfo.DeletePanorama(kv => deleted = kv, made.id);
            Assert.True(RunUntil(() => deleted != null) && deleted.Value.Key);
            Assert.DoesNotContain(JobTests1.Rows("panoramas"), r => r["id"] == made.id);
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
            Assert.True(RunUntil(() => types != null && goods != null && rooms != null) && types.Value.Key && goods.Value.Key && rooms.Value.Key);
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
            Assert.True(RunUntil(() => mat.mainTexture != null));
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
            Assert.True(RunUntil(() => saved != null) && saved.Value.Key);
            Assert.Contains(JobTests1.Rows("schemes"), r => r["name"] == "客厅方案");
            KeyValuePair<bool, PaveSchemeListResponseModel>? listed = null;
            ModelInfo.GetPaveSchemeList(kv => listed = kv, true);
            Assert.True(RunUntil(() => listed != null) && listed.Value.Key);
            Assert.Contains(listed.Value.Value.list, s => s.name == "客厅方案");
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

        static void Near(float x, float y, Vector2 v)
        {
            Assert.Equal(x, v.x, 3);
            Assert.Equal(y, v.y, 3);
        }

        [Fact]
        public void PavingTilesBySizeTurnsPortraitMasksAndSwapsOnAQuarterTurn()
        {
            Start();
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
