using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

/// <summary>
/// 场景左侧产品列表（Ipad）
/// </summary>
public class Ipad_SceneProdPanel : MonoBehaviour
{
    public static Ipad_SceneProdPanel instance;

    [SerializeField] private Ipad_ShowHideTween _showHide;
    [SerializeField] private SingleListView _singleList;

    private List<GoodsListItem> _dataList = new List<GoodsListItem>();
    private Dictionary<GameObject, Ipad_SceneProduct> _itemDic = new Dictionary<GameObject, Ipad_SceneProduct>();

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
        _InitProduct();
    }

    public void Show()
    {
        _showHide.Show();
    }

    public void Hide()
    {
        _showHide.Hide();
    }

    // 产品分类
    private string _mCategoryId = "0";
    /// <summary>
    /// Setting this reloads with the current search value too.
    /// </summary>
    public string categoryId
    {
        get { return _mCategoryId; }
        set
        {
            _mCategoryId = value;
            _InitProduct();
        }
    }

    // 搜索的值
    private string _mSearchValue = string.Empty;
    public string searchValue
    {
        get { return _mSearchValue; }
        set
        {
            _mSearchValue = value;
            _InitProduct();
        }
    }

    /// <summary>
    /// 产品有变化（如新增产品）后刷新
    /// </summary>
    public void Refresh()
    {
        _InitProduct();
    }

    private void _InitProduct()
    {
        ModelManager.OnGetGoodsList(AppConfig.IsLogined, (list) =>
        {
            _InitProduct(list);
        }, _mSearchValue, _mCategoryId, false);
    }

    private void _InitProduct(List<GoodsListItem> list)
    {
        _dataList = list;
        _singleList.SetItemInfo(list.Count, _SetItemInfo, _CacheCompoment);
        _singleList.RestItemPos();
        _singleList.RestListTrans();
        _singleList.RestScrollView();
    }

    private void _SetItemInfo(Transform t, int index)
    {
        _itemDic[t.gameObject].InfoSet(_dataList[index]);
    }

    private void _CacheCompoment(GameObject g)
    {
        _itemDic.Add(g, g.GetComponent<Ipad_SceneProduct>());
    }
}
