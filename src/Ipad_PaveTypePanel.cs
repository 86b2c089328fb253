using System;
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

/// <summary>
/// 铺贴分类（Ipad）：按产品用途列出分类，选中分类后在 Ipad_PavePanel 里列出图案
/// </summary>
public class Ipad_PaveTypePanel : MonoBehaviour
{
    public static Ipad_PaveTypePanel instance;

    [SerializeField]
    Transform _parent;
    [SerializeField]
    PaveCategory _prefab;

    List<PaveCategory> _items = new List<PaveCategory>();

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// The callback gets the categories, or null when the product's use has none.
    /// </summary>
    public void InstPaveType(GoodsListItem product, Action<List<PavingCategoryItem>> callback)
    {
        if (product == null)
        {
            if (callback != null) callback(null);
            return;
        }
        ModelManager.OnGetPavingCategoryByGoodUse(product, (list) =>
        {
            if (list == null || list.Count < 1)
            {
                for (int i = 0; i < _items.Count; i++)
                {
                    _items[i].ShowVsHeid(false);
                }
                if (callback != null) callback(null);
                return;
            }
            int group = int.Parse(product.goods_use);
            for (int i = 0; i < Mathf.Max(list.Count, _items.Count); i++)
            {
                if (i >= list.Count)
                {
                    _items[i].ShowVsHeid(false);
                    continue;
                }
                PaveCategory item = i < _items.Count ? _items[i] : _Inst();
                item.ShowVsHeid(true);
                item.InfoSet(list[i], group);
            }
            _parent.GetComponent<UIGrid>().Reposition();
            if (callback != null) callback(list);
        });
    }

    PaveCategory _Inst()
    {
        PaveCategory item = Instantiate(_prefab);
        Transform t = item.transform;
        t.parent = _parent;
        t.localScale = Vector3.one;
        t.localPosition = Vector3.zero;
        item._selectDel = (model) =>
        {
            Ipad_PavePanel.instance.InstPave(model);
        };
        _items.Add(item);
        return item;
    }
}
