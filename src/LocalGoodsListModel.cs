using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using com.sytelor;

/// <summary>
/// Holds the locally added products and the last issued id. Read caches one instance in _instance,
/// and every static method edits and saves that same object.
/// </summary>
public class LocalGoodsListModel : ItemModel {
    public List<LocalGoodsModel> list;
    public string id = "0";

    static LocalGoodsListModel _instance;

    public LocalGoodsListModel() {}

    public void JsonToObject(string json) {
        list = JsonMapper.ToObject<List<LocalGoodsModel>>(json);
    }

    /// <summary>
    /// Advances the decimal id counter and returns it, e.g. "0" gives "1" and then "2". It is
    /// persisted only when the whole model is written, as Add does. int.Parse throws if id is not a
    /// number.
    /// </summary>
    public string CurId() {
        Debug.Log("old id: " + this.id);
        int i = int.Parse(this.id);
        i += 1;
        this.id = i.ToString();
        Debug.Log("new id: " + this.id);
        return this.id;
    }

    /// <summary>
    /// This is an upcast only. ConvertAll puts the same objects in the new list, so changes through
    /// GetAllGoods items reach the cached list.
    /// </summary>
    static Converter<LocalGoodsModel, GoodsListItem> _Converter = (LocalGoodsModel item) => { return item; };

    /// <summary>
    /// Only the first call touches the disk; later calls return the cached instance. With no file
    /// yet, it gives an empty list and writes nothing.
    /// </summary>
    public static LocalGoodsListModel Read() {

        if ( null != _instance) {
            return _instance;
        }
        string jsonPath = _SavePath() + "LocalProductList.json";
        Debug.Log("jsonPath: " + jsonPath);
        if (!File.Exists(jsonPath)) {
            LocalGoodsListModel m = new LocalGoodsListModel();
            m.list = new List<LocalGoodsModel>();
            _instance = m;
            return m;
        }
        TextReader tr = new StreamReader(jsonPath);
        if (null == tr) {
            Debug.LogError("Cannot find: " + jsonPath);
            LocalGoodsListModel m = new LocalGoodsListModel();
            m.list = new List<LocalGoodsModel>();
            _instance = m; 
            return m;
        }

        string AllData = tr.ReadToEnd();

        if (null == AllData) {
            Debug.LogError("Cannot read data from: " + jsonPath);
        }

        // The whole model is read back, id included, so the counter continues across runs.
        LocalGoodsListModel result = JsonMapper.ToObject<LocalGoodsListModel>(AllData);
        tr.Close();
        _instance = result;

        Debug.Log("count : " + result.list.Count);
        return result;
    }

    /// <summary>
    /// RGB24 textures are saved as JPG and all other formats as PNG. The file name is whole seconds
    /// plus the suffix, e.g. 1500 gives "1500.png". Two adds in the same second with the same
    /// format get the same name, and the second image replaces the first.
    /// </summary>
    public static void Add(Texture2D texture, string name, string category, string price, string width, string height, string use = "1" ) {
        byte[] image;
        string suff = ".jpg";
        if ( texture.format == TextureFormat.RGB24) {
            image = texture.EncodeToJPG();
        } else {
            image = texture.EncodeToPNG();
            suff = ".png";
        }

        DateTime it = new DateTime(1970, 1, 1);
        TimeSpan t = DateTime.UtcNow - TimeZone.CurrentTimeZone.ToLocalTime(it);
        int t1 = (int)t.TotalSeconds;
        string imageName = t1.ToString() + suff;

        //写图片
        File.WriteAllBytes(_SavePath() + imageName, image);

        // Stored as width, "x", height, e.g. "120" and "80" give "120x80".
        string size = width + "x" + height;

        //写Json
        LocalGoodsListModel m = LocalGoodsListModel.Read();
        // CurId runs on the cached model so the new id follows the last stored one.
        LocalGoodsModel p = new LocalGoodsModel( m.CurId(), name, category, price, size, width, height, use, _SavePath(), imageName);
        m.list.Add(p);
        // StreamWriter truncates the file, so the full list is rewritten on every save.
        TextWriter tw = new StreamWriter(_SavePath() + "LocalProductList.json");
        if (null == tw) {
            Debug.Log("错了");
            return;
        }
        Debug.Log("写入");
        string prettyJson = JsonFormatter.PrettyPrint(JsonMapper.ToJson(m));
        tw.Write(prettyJson);
        tw.Flush();
        tw.Close();
    }

    public static List<LocalGoodsModel> GetAll() {
        return Read().list;
    }

    public static List<GoodsListItem> GetAllGoods() {
        if (LocalGoodsListModel.Read().list.Count > 0) {
            Debug.Log(LocalGoodsListModel.Read().list[0].name + "  是否本地： " + LocalGoodsListModel.Read().list[0].isLocal);
        }
        List<GoodsListItem> list = LocalGoodsListModel.Read().list.ConvertAll<GoodsListItem>(_Converter);
        if (list.Count > 0) {
            Debug.Log(LocalGoodsListModel.Read().list[0].name + "  新的是否本地: " + list[0].isLocal);
        }
        return list;
    }

    /// <summary>
    /// Removes only the first product with this id and deletes its image file. The break matters
    /// because count is cached while the list shrinks. An unknown id still rewrites the file
    /// unchanged.
    /// </summary>
    public static void Delete(string id) {
        List<LocalGoodsModel> list = LocalGoodsListModel.Read().list;
        for (int i = 0, count = list.Count; i < count; ++i) {
            if (list[i].id.Equals(id)) {
                File.Delete(_SavePath() + list[i].image_name);
                list.Remove(list[i]);
                break;
            }
        }
        TextWriter tw = new StreamWriter(_SavePath() + "LocalProductList.json");
        if (null == tw) {
            Debug.Log("错了");
            return;
        }
        Debug.Log("写入");
        string prettyJson = JsonFormatter.PrettyPrint(JsonMapper.ToJson(LocalGoodsListModel.Read()));
        tw.Write(prettyJson);
        tw.Flush();
        tw.Close();
        Debug.Log("count : " + LocalGoodsListModel.Read().list.Count);
    }

    /// <summary>
    /// Empties the cached list in place and resets the counter, so the next Add issues id "1".
    /// </summary>
    public static void DeleteAll() {
        List<LocalGoodsModel> list = LocalGoodsListModel.Read().list;
        if (list != null && list.Count > 0) {
            list.Clear();
        }
        list = new List<LocalGoodsModel>();
        LocalGoodsListModel.Read().id = "0";
        TextWriter tw = new StreamWriter(_SavePath() + "LocalProductList.json");
        if (null == tw) {
            Debug.Log("错了");
            return;
        }
        Debug.Log("写入");
        string prettyJson = JsonFormatter.PrettyPrint(JsonMapper.ToJson(LocalGoodsListModel.Read()));
        tw.Write(prettyJson);
        tw.Flush();
        tw.Close();
        Debug.Log("count : " + LocalGoodsListModel.Read().list.Count);
    }

    /// <summary>
    /// Matches a case-sensitive substring of the name; an empty search returns every product. The
    /// callback gets an empty list when nothing is stored, and nothing is called when callback is
    /// null.
    /// </summary>
    public static void Search(string search, Action<List<LocalGoodsModel>> callback) {
        List<LocalGoodsModel> list = LocalGoodsListModel.Read().list;

        if (null == list || list.Count < 1) {
            if (null != callback) {
                callback(new List<LocalGoodsModel>());
            }
            return;
        }

        if (null != callback) {
            callback(list.FindAll((LocalGoodsModel item) => { return item.name.Contains(search); }));
        }
    }

    public static List<LocalGoodsModel> Search(string search) {
        List<LocalGoodsModel> list = LocalGoodsListModel.Read().list;

        if (null == list || list.Count < 1) {
            return new List<LocalGoodsModel>();
        }

        return list.FindAll((LocalGoodsModel item) => { return item.name.Contains(search); });

    }

    public static void AddToFavorite(string id) {
        _Favorite(id, true);
    }

    public static void RemoveFavorite(string id) {
        _Favorite(id, false);
    }

    /// <summary>
    /// Sets the flag on the first product with this id and rewrites the file. An empty list returns
    /// without writing.
    /// </summary>
    static void _Favorite(string id, bool isFavorite) {
        List<LocalGoodsModel> list = LocalGoodsListModel.Read().list;

        if (null == list || list.Count < 1) {
            return;
        }

        for (int i = 0, count = list.Count; i < count; ++i) {
            if (list[i].id.Equals(id)) {
                list[i].isFavorite = isFavorite;
                break;
            }
        }

        TextWriter tw = new StreamWriter(_SavePath() + "LocalProductList.json");
        if (null == tw) {
            Debug.Log("错了");
            return;
        }
        Debug.Log("写入");
        string prettyJson = JsonFormatter.PrettyPrint(JsonMapper.ToJson(LocalGoodsListModel.Read()));
        tw.Write(prettyJson);
        tw.Flush();
        tw.Close();
        Debug.Log("count : " + LocalGoodsListModel.Read().list.Count);
    }

#region 图片路径
    static string _GetImagePath() {
        string Path = _SavePath();
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || Application.isEditor) {
            if (!Path.StartsWith("file:///")) {
                Path = "file:///" + Path;
            }
        } else {
            if ( Application.isMobilePlatform && !Path.StartsWith("file://")) {
                Path = "file://" + Path;
            }
        }
        return Path;
    }

    /// <summary>
    /// Always ends in "/" and creates the folder if it is missing, so callers can append file names
    /// directly.
    /// </summary>
    static string _SavePath() {
        string Path = Application.persistentDataPath + "/";
        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Path = Path.Replace(Application.companyName, "SYTELOR");
            Path = Path.Replace(Application.productName, "GalnenexAppOnLine2017");
        } 

        Path += "User/LocalProduct/";
        if (!Directory.Exists(Path)) {
            Debug.Log("不存在路径");
            Directory.CreateDirectory(Path);
        }
        return Path;
    }
#endregion
}
