using UnityEngine;
using System.Collections.Generic;
using com.sytelor;

/// <summary>
/// 我的设计：我的全景，按空间和风格筛选
/// </summary>
public class MyDesign : MonoBehaviour
{
    public static MyDesign instance;

    [SerializeField]
    UILabel _count;
    [SerializeField]
    GameObject _noDesign;

    string _mSpaceId = "1";
    string _mStyleId = "1";
    List<PanoramaListItem> _list = new List<PanoramaListItem>();

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }

    void Start()
    {
        _InstList();
    }

    /// <summary>
    /// 空间，设置后重新加载
    /// </summary>
    public string spaceId
    {
        get { return _mSpaceId; }
        set
        {
            _mSpaceId = value;
            _InstList();
        }
    }

    /// <summary>
    /// 风格，设置后重新加载
    /// </summary>
    public string styleId
    {
        get { return _mStyleId; }
        set
        {
            _mStyleId = value;
            _InstList();
        }
    }

    void _InstList()
    {
        PopupManager.ShowLoading("加载中……");
        ModelManager.OnGetPanoramaList(list =>
        {
            _list = list ?? new List<PanoramaListItem>();
            _count.text = _list.Count.ToString();
            _noDesign.SetActive(_list.Count < 1);
            Loading.Close();
        }, _mSpaceId, _mStyleId, string.Empty);
    }
}
