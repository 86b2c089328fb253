using System.Collections.Generic;
using com.sytelor;

/// <summary>
/// 产品裁剪图信息：index 0 为原图，其后为从原图裁剪出的图
/// </summary>
public class CullPictureInfo
{
    public string id;           // 产品编号
    public int index;           // 裁剪图序号
    public int width;           // 铺贴尺寸宽
    public int height;          // 铺贴尺寸高
    public int pixelWidth;      // 图片像素宽
    public int pixelHeight;     // 图片像素高
}

/// <summary>
/// 裁剪图信息的本地存储（当前用户目录下的 json 文件）
/// </summary>
public class CullPictureInfoManager
{
    private static CullPictureInfoManager _instance;

    public List<CullPictureInfo> List { get; set; }

    private static string _Path
    {
        get { return AppConfig.User_GoodsCullDirectory + typeof(CullPictureInfo).Name + ".json"; }
    }

    public static CullPictureInfoManager Read()
    {
        AppConfig.IsUsedLocalCullInfo = true;

        if (_instance != null)
        {
            return _instance;
        }

        _instance = FileUtility.LoadObjectFromJsonFile<CullPictureInfoManager>(_Path);
        if (_instance == null)
        {
            _instance = new CullPictureInfoManager();
        }
        if (_instance.List == null)
        {
            _instance.List = new List<CullPictureInfo>();
        }
        return _instance;
    }

    public static void Save()
    {
        FileUtility.SaveObjectToJsonFile<CullPictureInfoManager>(_Path, Read());
    }

    /// <summary>
    /// 清除内存中的记录（切换账号时），下次读取时从新用户的目录加载
    /// </summary>
    public static void Clean()
    {
        _instance = null;
    }

    /// <summary>
    /// 添加一条裁剪图信息，同一产品同一序号的记录会被替换
    /// </summary>
    public static void AddToList(string id, int width, int height, int index, int pixelWidth, int pixelHeight)
    {
        List<CullPictureInfo> list = Read().List;
        list.RemoveAll(item => item.id == id && item.index == index);
        list.Add(new CullPictureInfo
        {
            id = id,
            index = index,
            width = width,
            height = height,
            pixelWidth = pixelWidth,
            pixelHeight = pixelHeight
        });
    }

    /// <summary>
    /// 产品的全部记录（含原图），按序号排列；没有时返回空列表
    /// </summary>
    public static List<CullPictureInfo> FindListById(string id)
    {
        List<CullPictureInfo> list = Read().List.FindAll(item => item.id == id);
        list.Sort((a, b) => a.index.CompareTo(b.index));
        return list;
    }

    /// <summary>
    /// 产品可供选择显示的裁剪图（不含原图）
    /// </summary>
    public static List<CullPictureInfo> FindShowListById(string id)
    {
        return FindListById(id).FindAll(item => item.index > 0);
    }
}
