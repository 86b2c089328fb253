/*
 * Builds the row of paving-category buttons for a product and passes the first category on to
 * PavePanel. InstPaveCategory(product) is the entry point. A product with the same goods_use as
 * the last one only refreshes PavePassPanel. A new goods_use starts an asynchronous category fetch
 * through ModelManager. The callback refills or creates PaveCategory children, selects the first,
 * scrolls back to the start and hands list[0] to PavePanel.instance.InstPave. _categoryItem must
 * stay in step with the children of _categoryParent, because childCount decides which entries are
 * reused and which are instantiated.
 */
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

/// <summary>
/// 分类信息
/// </summary>
public class PaveCategoryPanel : MonoBehaviour
{
    public static PaveCategoryPanel instance;

    // 分类父类
    [SerializeField]
    Transform _categoryParent;

    // 分类预制体
    [SerializeField]
    PaveCategory _categoryPrefab;

    // 六边形排序
    UIGrid _mGrid;

    UIGrid _grid
    {
        get
        {
            if (_mGrid == null)
            {
                _mGrid = _categoryParent.GetComponent<UIGrid>();
            }
            return _mGrid;
        }
        set
        {
            _mGrid = value;
        }
    }

    // 六边形排序
    UIPanel _mPanel;

    UIPanel _panel
    {
        get
        {
            if (_mPanel == null)
            {
                // The UIPanel is looked up on the parent of _categoryParent; it is the clipping
                // panel that _RestListPos scrolls back to its start.
                _mPanel = _categoryParent.parent.GetComponent<UIPanel>();
            }
            return _mPanel;
        }
        set
        {
            _mPanel = value;
        }
    }

    // 分类列表
    List<PaveCategory> _categoryItem = new List<PaveCategory>();

    void Awake ()
    {
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }

    // 初始化
    void Start ()
    {

    }

    // 缓存上一个产品信息
    GoodsListItem _lastProduct;

    // 初始化分类
    public void InstPaveCategory (GoodsListItem product)
    {
        // Same goods_use as the cached product: the category buttons stay as they are and only the
        // pass slots take the new product.
        if (_lastProduct != null && product.goods_use == _lastProduct.goods_use)
        {
            PavePassPanel.instance.CurrentPassInfoSet(product);
            return;
        }
        // The product is cached before the fetch answers, so a later call with the same goods_use
        // skips the fetch even if this one finds no categories.
        _lastProduct = product;

        _InstPaveCategory(product);
    }

    void _InstPaveCategory (GoodsListItem productModel)
    {
        // The callback parses goods_use with int.Parse, so a non-numeric value throws there. On
        // success it rebuilds the buttons and then passes list[0] straight to _OnPaveCategory, so
        // PavePanel shows the first category.
        ModelManager.OnGetPavingCategoryByGoodUse(productModel, (list) =>
        {
            if (list == null || list.Count < 1)
            {
                Debug.Log("该产品没有铺贴样式");

                // With no categories, no alternative paving exists, and the existing buttons are
                // left untouched.
                CurrentPaveGroup.instance._hasMorePave = false;
                return;
            }

            // 实例化分类
            InstPaveCategory(list, int.Parse(productModel.goods_use));

            // 设置指定铺贴
            _OnPaveCategory(list[0]);
        });
    }
    /// <summary>
    /// 实例化铺贴分类信息
    /// </summary>
    /// <param name="list">铺贴分类的数据列表</param>
    /// <param name="group">所属拼贴的模组Id</param>
    void InstPaveCategory (List<PavingCategoryItem> list, int group)
    {
        // 当前分类的数量
        int curCount = _categoryParent.childCount;

        // 列表的数量
        int count = list.Count;

        // Enough buttons exist. For example, 5 children and 3 categories refill items 0–2 and hide
        // items 3–4. Item 0 is selected unconditionally here.
        if (curCount >= count)
        {
            for (int i = 0; i < curCount; i++)
            {
                // 是否隐藏掉
                bool isHide = i >= count;

                // 显示与隐藏
                _categoryItem[i].ShowVsHeid(!isHide);

                if (!isHide)
                {
                    // 信息设置
                    _categoryItem[i].InfoSet(list[i], group);
                }
            }

            // 设置第一个
            _categoryItem[0].Select();

            _RestListPos();

            return;
        }
        // Too few buttons exist. For example, 2 children and 4 categories refill items 0–1 and
        // instantiate items 2–3. Only the new items get _selectDel, because reused ones were wired
        // when they were created.
        for (int i = 0; i < count; i++)
        {
            if (i < curCount)
            {
                _categoryItem[i].ShowVsHeid(true);
                // 信息设置
                _categoryItem[i].InfoSet(list[i], group);

                if (i == 0)
                {
                    _categoryItem[0].Select();
                }
            }
            else
            {
                // 实例化
                PaveCategory categroy = _InstCategory();
                categroy.InfoSet(list[i], group);

                _categoryItem.Add(categroy);

                categroy._selectDel = (category) =>
                {
                    _OnPaveCategory(category);
                };
                // A newly created first button is selected unless its category name equals this
                // literal. A reused first button in the branch above is selected regardless.
                if (i == 0 && list[i].name != "单片")
                {
                    _categoryItem[0].Select();
                }
            }
        }

        _RestListPos();
    }

    PaveCategory _InstCategory ()
    {
        // Setting parent keeps the world transform, so scale and position are reset to put the
        // button at the parent's origin before the grid lays it out.
        PaveCategory categroy = Instantiate(_categoryPrefab) as PaveCategory;
        Transform catTras = categroy.transform;
        catTras.parent = _categoryParent;
        catTras.localScale = Vector3.one;
        catTras.localPosition = Vector3.zero;

        return categroy;
    }

    void _RestListPos ()
    {
        // repositionNow makes UIGrid rearrange the children, including those just shown or hidden.
        // Zeroing the panel position and clip offset scrolls the list back to its start.
        _grid.repositionNow = true;
        _panel.transform.localPosition = Vector3.zero;
        _panel.clipOffset = Vector2.zero;
    }

    /// <summary>
    /// 获取第一个拼贴信息
    /// </summary>
    void _GetFirstPave (GoodsListItem productModel)
    {
        // Fetches the categories, then the types of the first category. If that category has no
        // types, _hasMorePave is true only when another category exists. Otherwise it is true when
        // there is more than one type, and the first type becomes the current paving.
        ModelManager.OnGetPavingCategoryByGoodUse(productModel, (list) =>
        {
            if (list == null || list.Count < 1)
            {
                Debug.Log("改产品没有铺贴样式");

                CurrentPaveGroup.instance._hasMorePave = false;
                return;
            }

            ModelManager.OnGetPavingTypeByProductType(list[0], (pavelist) =>
            {
                if (pavelist == null || pavelist.Count < 1)
                {
                    Debug.Log("第一分类没有铺贴样式");

                    if (list.Count > 1)
                    {
                        CurrentPaveGroup.instance._hasMorePave = true;
                    }
                    else
                    {
                        CurrentPaveGroup.instance._hasMorePave = false;
                    }
                    return;
                }


                if (pavelist.Count > 1)
                {
                    CurrentPaveGroup.instance._hasMorePave = true;
                }
                else
                {
                    CurrentPaveGroup.instance._hasMorePave = false;
                }
                CurrentPaveGroup.instance.CurrentPaveingSet(pavelist[0], true);
            });
        });
    }

    // 设置指定铺贴
    void _OnPaveCategory (PavingCategoryItem model)
    {
        if (model == null)
            return;

        PavePanel.instance.InstPave(model);
    }
}
