using System.IO;
using System.Collections.Generic;
using UnityEngine;

namespace com.sytelor
{
    public class ClientInfo
    {
        public List<SceneModel> List { get; private set; }

        static ClientInfo _instance;

        public static ClientInfo Read()
        {
            AppConfig.IsUsedClientInfo = true;

            if (_instance != null)
            {
                return _instance;
            }

            string path = AppConfig.Official_Share_SceneDirectory + typeof(ClientInfo).Name + ".json";

            if (File.Exists(path))
            {
                _instance = FileUtility.LoadObjectFromJsonFile<ClientInfo>(path);
                return _instance;
            }
            else
            {
                _instance = new ClientInfo();
                return _instance;
            }
        }

        public static SceneModel FindScene(SceneType type, string id)
        {
            ClientInfo info = ClientInfo.Read();

            if (info.List == null)
                return null;

            var list = info.List.FindAll(item => item.Type == type);

            if (list == null)
                return null;

            var scene = list.Find(item => item.ID.Equals(id));

            if (scene == null)
            {
                return null;
            }

            return scene;
        }

        public static void AddScene(SceneModel model)
        {
            ClientInfo info = ClientInfo.Read();

            if (info.List == null)
            {
                info.List = new List<SceneModel>();
            }

            var obj = info.List.Find(item => item.ID.Equals(model.ID));

            if (obj != null)
            {
                info.List.Remove(obj);
            }

            info.List.Add(model);
        }

        public static void Clean()
        {
            if (_instance != null)
            {
                if (_instance.List != null)
                {
                    _instance.List.Clear();
                }

                _instance = null;
            }
        }

        public static void SaveScene()
        {
            string path = AppConfig.Official_Share_SceneDirectory + typeof(ClientInfo).Name + ".json";

            ClientInfo info = ClientInfo.Read();

            FileUtility.SaveObjectToJsonFile<ClientInfo>(path, info);
        }
    }

    public class SceneModel
    {
        public SceneModel()
        {

        }

        public SceneModel(SceneType type, string id, int time)
        {
            this.Type = type;
            this.ID = id;
            this.OpenTime = time;
        }

        public SceneType Type { get; private set; }
        public string ID { get; private set; }
        public int OpenTime { get; private set; }
    }

    public class LocalOrderCarManager
    {
        static LocalOrderCarManager _instance;

        public List<LocalOrderCarItem> List { get; private set; }

        public static LocalOrderCarManager Read()
        {
            AppConfig.IsUsedLocalOrderCar = true;

            if (_instance != null)
            {
                return _instance;
            }

            string path = AppConfig.User_DataDirectory + "LocalOrderCar.json";

            if (System.IO.File.Exists(path))
            {
                _instance = FileUtility.LoadObjectFromJsonFile<LocalOrderCarManager>(path);
                return _instance;
            }
            else
            {
                _instance = new LocalOrderCarManager();
                _instance.List = new List<LocalOrderCarItem>();
                return _instance;
            }
        }

        public static void Save()
        {
            string path = AppConfig.User_DataDirectory + "LocalOrderCar.json";

            LocalOrderCarManager manager = LocalOrderCarManager.Read();

            FileUtility.SaveObjectToJsonFile<LocalOrderCarManager>(path, manager);
        }

        public static void Clean()
        {
            if (_instance != null)
            {
                if (_instance.List != null)
                {
                    _instance.List.Clear();
                }

                _instance = null;
            }

            LocalQuotation.Clean();
        }

        public static int GetSelectCount()
        {
            LocalOrderCarManager info = LocalOrderCarManager.Read();

            if (info == null)
                return 0;

            if (info.List == null)
                return 0;

            var list = info.List.FindAll(item => item.isSelected == true);

            if (list != null)
            {
                return list.Count;
            }

            return 0;
        }

        public static void AddItemToOrderCar(GoodsListItem good)
        {
            LocalOrderCarManager manager = LocalOrderCarManager.Read();

            if (manager == null)
                return;

            var item = manager.List.Find(i => i.product.id.Equals(good.id));

            if (item != null)
                return;

            manager.List.Add(new LocalOrderCarItem(true, good));
        }

        public static void AddListToOrderCar(List<GoodsListItem> list)
        {

            if (list == null)
                return;

            foreach (var good in list)
            {
                AddItemToOrderCar(good);
            }
        }

        public static void RemoveItemToOrderCar(GoodsListItem good)
        {
            LocalOrderCarManager manager = LocalOrderCarManager.Read();

            if (manager == null)
                return;

            var item = manager.List.Find(i => i.product.id.Equals(good.id));

            if (item == null)
                return;

            manager.List.Remove(item);
        }

        public static void RemoveListToOrderCar(List<GoodsListItem> list)
        {

            if (list == null)
                return;

            foreach (var good in list)
            {
                RemoveItemToOrderCar(good);
            }
        }

        public static void AddItemToQuotationList()
        {
            LocalOrderCarManager manager = LocalOrderCarManager.Read();

            if (manager == null)
                return;

            LocalQuotation.Read().List.Clear();

            var list = manager.List.FindAll(item => item.isSelected == true);

            if (list != null)
            {
                foreach (var item in list)
                {
                    LocalQuotation.AddQuotation(item.product);
                }
            }
        }
    }

    public class LocalOrderCarItem
    {
        public bool isSelected;
        public GoodsListItem product;

        public LocalOrderCarItem()
        {

        }

        public LocalOrderCarItem(bool b, GoodsListItem good)
        {
            this.isSelected = b;
            this.product = good;
        }

        public void SetSelect(bool b)
        {
            this.isSelected = b;
        }
    }

    public class LocalQuotation
    {
        static LocalQuotation _instance;

        public List<LocalQuotationItem> List { get; private set; }

        public static LocalQuotation Read()
        {
            AppConfig.IsUsedLocalQuotation = true;

            if (_instance != null)
            {
                return _instance;
            }

            string path = AppConfig.User_DataDirectory + "LocalQuotation.json";

            if (System.IO.File.Exists(path))
            {
                _instance = FileUtility.LoadObjectFromJsonFile<LocalQuotation>(path);
                return _instance;
            }
            else
            {
                _instance = new LocalQuotation();
                _instance.List = new List<LocalQuotationItem>();
                return _instance;
            }
        }

        public static void Save()
        {
            string path = AppConfig.User_DataDirectory + "LocalQuotation.json";

            LocalQuotation manager = LocalQuotation.Read();

            FileUtility.SaveObjectToJsonFile<LocalQuotation>(path, manager);
        }

        public static void AddQuotation(GoodsListItem goods)
        {
            LocalQuotation quotation = LocalQuotation.Read();

            if (quotation == null)
                return;

            var item = quotation.List.Find(i => i.product.id.Equals(goods.id));

            if (item != null)
                return;

            quotation.List.Add(new LocalQuotationItem(goods.price, "0", goods));
        }

        public static void AddQuotationList(List<GoodsListItem> list)
        {

            if (list == null)
                return;

            foreach (var good in list)
            {
                LocalQuotation.AddQuotation(good);
            }
        }

        public static void RemoveQuotation(GoodsListItem goods)
        {
            LocalQuotation quotation = LocalQuotation.Read();

            if (quotation == null)
                return;

            var item = quotation.List.Find(i => i.product.id.Equals(goods.id));

            if (item == null)
                return;

            quotation.List.Remove(item);
        }

        public static void RemoveQuotation(List<GoodsListItem> list)
        {

            if (list == null)
                return;

            foreach (var good in list)
            {
                LocalQuotation.RemoveQuotation(good);
            }
        }

        public static string GetTotalPrice()
        {
            float total = 0f;

            LocalQuotation manager = LocalQuotation.Read();

            if (manager == null)
                return "¥" + total.ToString("0.00");

            if (manager.List == null)
                return "¥" + total.ToString("0.00");

            foreach (var item in manager.List)
            {
                total += item.GetTotalPrice();
            }

            return "¥" + total.ToString("0.00");
        }

        public static void Clean()
        {
            if (_instance != null)
            {
                if (_instance.List != null)
                {
                    _instance.List.Clear();
                }

                _instance = null;
            }
        }
    }

    public class LocalQuotationItem
    {
        public string price;  //价格
        public string number;  //数量
        public GoodsListItem product;

        public LocalQuotationItem(string price, string number, GoodsListItem item)
        {
            this.price = price;
            this.number = number;
            this.product = item;
        }

        public LocalQuotationItem()
        {
        }

        public float GetTotalPrice()
        {
            float total = float.Parse(this.price) * int.Parse(this.number);
            return total;
        }

        public string ShowTotalPrice()
        {
            return "¥" + GetTotalPrice().ToString("0.00");
        }
    }

    public class LocalRoomSceneModel
    {
        static LocalRoomSceneModel _instance;

        public List<RoomSceneListItem> List { get; private set; }

        public static LocalRoomSceneModel Read()
        {
            AppConfig.IsUsedLocalRoomScene = true;

            if (_instance != null)
            {
                return _instance;
            }

            string path = AppConfig.Official_Share_SceneDirectory + typeof(LocalRoomSceneModel).Name + ".json";

            if (!File.Exists(path))
            {
                _instance = new LocalRoomSceneModel();

                _instance.List = new List<RoomSceneListItem>();

                ModelInfo.GetRoomSceneList(AppConfig.IsLogined, kvp =>
                {
                    if (kvp.Key)
                    {
                        if (kvp.Value.list != null)
                        {
                            var list = kvp.Value.list.FindAll(item => item.IsDownLoad() == true);

                            _instance.List.AddRange(list);
                        }
                    }
                }, true);

                return _instance;
            }

            _instance = new LocalRoomSceneModel();

            _instance = FileUtility.LoadObjectFromJsonFile<LocalRoomSceneModel>(path);

            return _instance;
        }

        public static RoomSceneListItem FindScene(string id)
        {
            LocalRoomSceneModel info = LocalRoomSceneModel.Read();

            if (info.List == null)
                return null;

            RoomSceneListItem item = info.List.Find(i => i.id.Equals(id));

            if (item != null)
            {
                return item;
            }

            return null;
        }

        public static void SaveScene(RoomSceneListItem model)
        {
            LocalRoomSceneModel info = LocalRoomSceneModel.Read();

            if (info.List == null)
            {
                info.List = new List<RoomSceneListItem>();
            }

            var obj = info.List.Find(item => item.id.Equals(model.id));

            if (obj != null)
            {
                info.List.Remove(obj);
                info.List.Add(model);
            }
            else
            {
                info.List.Add(model);
            }
        }

        public static void DeleteScene(string id)
        {
            LocalRoomSceneModel info = LocalRoomSceneModel.Read();

            if (info.List == null)
            {
                info.List = new List<RoomSceneListItem>();
            }

            int index = info.List.FindIndex(item => item.id.Equals(id));

            if (index >= 0)
            {
                info.List.RemoveAt(index);
            }
        }

        public static void Clean()
        {
            if (_instance != null)
            {
                if (_instance.List != null)
                {
                    _instance.List.Clear();
                }

                _instance = null;
            }
        }

        public static void Save()
        {
            string path = AppConfig.Official_Share_SceneDirectory + typeof(LocalRoomSceneModel).Name + ".json";

            LocalRoomSceneModel info = LocalRoomSceneModel.Read();

            FileUtility.SaveObjectToJsonFile<LocalRoomSceneModel>(path, info);
        }
    }

    public class LoginInfo
    {
        public string Account { get; private set; }
        public string Password { get; private set; }
        public string PhoneNumber { get; private set; }

        public string LastVersion { get; private set; }
        public string Language { get; private set; }
        public string AccountLevel { get; private set; }
        public string LocationTime { get; private set; }

        public bool IsHiddenGuide { get; private set; }
        public bool KeepPassword { get; private set; }
        public bool IsLoginIn { get; private set; }

        public bool IsHiddenDesignGuide { get; private set; }
        public bool IsHiddenNavGuide { get; private set; }
        public bool IsHiddenProductsGuide { get; private set; }
        public bool IsHiddenLoginGuide { get; private set; }
        public bool IsHiddenMainGuide { get; private set; }
        public bool IsHiddenSubGuide { get; private set; }
        public bool IsHiddenTryGuide { get; private set; }
        public bool IsNeedUpdateRoom { get; private set; }
        public bool IsNeedUpdateHosue { get; private set; }

        public LoginInfo()
        {

        }

        public LoginInfo(string account, string password, bool keepPassword)
        {
            this.Account = account;
            this.Password = password;
            this.KeepPassword = keepPassword;

            LoginInfo info = LoginInfo.Read();
            this.LastVersion = info.LastVersion;
            this.Language = info.Language;
            this.AccountLevel = info.AccountLevel;
            this.LocationTime = info.LocationTime;

            this.IsHiddenGuide = info.IsHiddenGuide;
            this.IsLoginIn = info.IsLoginIn;

            this.IsHiddenDesignGuide = info.IsHiddenDesignGuide;
            this.IsHiddenNavGuide = info.IsHiddenNavGuide;
            this.IsHiddenProductsGuide = info.IsHiddenProductsGuide;
            this.IsHiddenLoginGuide = info.IsHiddenLoginGuide;
            this.IsHiddenMainGuide = info.IsHiddenMainGuide;
            this.IsHiddenSubGuide = info.IsHiddenSubGuide;
            this.IsHiddenTryGuide = info.IsHiddenTryGuide;
            this.IsNeedUpdateRoom = info.IsNeedUpdateRoom;
            this.IsNeedUpdateHosue = info.IsNeedUpdateHosue;
        }

        public static LoginInfo Read()
        {
            string path = AppConfig.Official_Share_LoginInfoDirectory + typeof(LoginInfo).Name + ".json";

            if (File.Exists(path))
            {
                var encrypt = FileUtility.LoadFromFile(path);
                var json = CryptographyUtility.DecryptDES(encrypt);
                LoginInfo info = LitJson.JsonMapper.ToObject<LoginInfo>(json);
                return info != null ? info : new LoginInfo();
            }
            else
            {
                return new LoginInfo();
            }
        }

        public static void Save(LoginInfo info)
        {

            string json = LitJson.JsonMapper.ToJson(info);

            string path1 = AppConfig.Official_Share_LoginInfoDirectory + typeof(LoginInfo).Name + ".json";

            var encrypt = CryptographyUtility.EncryptDES(json);

            FileUtility.SaveToFile(path1, encrypt);
        }

        public static bool IsFirstLoginInCurrentVersion()
        {
            LoginInfo loginInfo = LoginInfo.Read();

            if (loginInfo.LastVersion == Application.version)
            {
                loginInfo.IsHiddenGuide = false;
                LoginInfo.Save(loginInfo);
                return true;
            }

            return false;
        }

        public static bool CanAutoLogin()
        {
            string path = AppConfig.Official_Share_LoginInfoDirectory + typeof(TokenResponseModel).Name + ".json";

            if (File.Exists(path))
            {
                TokenResponseModel info = FileUtility.LoadObjectFromJsonFile<TokenResponseModel>(path);
                return info != null ? true : false;
            }

            return false;
        }

        public static void RecordVersoin()
        {
            LoginInfo info = LoginInfo.Read();
            info.LastVersion = Application.version;
            LoginInfo.Save(info);
        }

        public static void RecordLanguage()
        {
            LoginInfo info = LoginInfo.Read();
            info.Language = Lean.LeanLocalization.CurrentLanguage;
            LoginInfo.Save(info);
        }

        public static void RecordAccountLevel(string level)
        {
            LoginInfo info = LoginInfo.Read();
            info.AccountLevel = level;
            LoginInfo.Save(info);
        }


        public static void RecordPhoneNumber(string num)
        {
            LoginInfo info = LoginInfo.Read();
            info.PhoneNumber = num;
            LoginInfo.Save(info);
        }

        public static void RecordPassword(string num)
        {
            LoginInfo info = LoginInfo.Read();
            info.Password = num;
            LoginInfo.Save(info);
        }

        public static void RecordLocationTime()
        {
            LoginInfo info = LoginInfo.Read();
            info.LocationTime = DateTimeUtility.ConvertToTimeStamp(System.DateTime.UtcNow).ToString();
            LoginInfo.Save(info);
        }

        public static void RecordIsHiddenGuide(bool value)
        {
            LoginInfo info = LoginInfo.Read();
            info.IsHiddenGuide = value;
            LoginInfo.Save(info);
        }

        public static void RecordIsLoginIn(bool value)
        {
            LoginInfo info = LoginInfo.Read();
            info.IsLoginIn = value;
            LoginInfo.Save(info);
        }

        public static void RecordIsHiddenDesignGuide(bool value)
        {
            LoginInfo info = LoginInfo.Read();
            info.IsHiddenDesignGuide = value;
            LoginInfo.Save(info);
        }

        public static void RecordIsHiddenNavGuide(bool value)
        {
            LoginInfo info = LoginInfo.Read();
            info.IsHiddenNavGuide = value;
            LoginInfo.Save(info);
        }

        public static void RecordIsHiddenProductsGuide(bool value)
        {
            LoginInfo info = LoginInfo.Read();
            info.IsHiddenProductsGuide = value;
            LoginInfo.Save(info);
        }

        public static void RecordIsHiddenLoginGuide(bool value)
        {
            LoginInfo info = LoginInfo.Read();
            info.IsHiddenLoginGuide = value;
            LoginInfo.Save(info);
        }

        public static void RecordIsHiddenMainGuide(bool value)
        {
            LoginInfo info = LoginInfo.Read();
            info.IsHiddenMainGuide = value;
            LoginInfo.Save(info);
        }

        public static void RecordIsHiddenSubGuide(bool value)
        {
            LoginInfo info = LoginInfo.Read();
            info.IsHiddenSubGuide = value;
            LoginInfo.Save(info);
        }

        public static void RecordIsHiddenTryGuide(bool value)
        {
            LoginInfo info = LoginInfo.Read();
            info.IsHiddenTryGuide = value;
            LoginInfo.Save(info);
        }

        public static void RecordIsNeedUpdateRoom(bool value)
        {
            LoginInfo info = LoginInfo.Read();
            info.IsNeedUpdateRoom = value;
            LoginInfo.Save(info);
        }

        public static void RecordIsNeedUpdateHouse(bool value)
        {
            LoginInfo info = LoginInfo.Read();
            info.IsNeedUpdateHosue = value;
            LoginInfo.Save(info);
        }
    }
}
