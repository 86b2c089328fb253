/*
 * Shows the paving types of one category as a grid inside an animated popup and reports the chosen
 * type to CurrentPaveGroup. InstPave fetches types asynchronously. With at most one type the grid
 * is left alone and that type, or null, becomes current. With more, items are reused or
 * instantiated and item 0 reports itself as the default. Open and _Close play the alpha, scale and
 * position tweens forward or back, guarded by _isOpenedPavePanel. A click on an item reaches
 * _ClickPave through the delegate set when the item was created.
 */
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

/// <summary>
/// 铺贴信息
/// </summary>
public class PavePanel : MonoBehaviour
{
    public static PavePanel instance;

    // 分类父类
    [SerializeField]
    Transform _paveParent;

    // 分类预制体
    [SerializeField]
    Paving _pavePrefab;

    // panel 透明度变化
    [SerializeField]
    TweenAlpha _tweenA;

    // panel 比例变化
    [SerializeField]
    TweenScale _tweenS;

    // panel 位置变化
    [SerializeField]
    TweenPosition _tweenP;

    // panel 根节点
    [SerializeField]
    GameObject _root;

    // 背景层
    [SerializeField]
    BgShowHide _bg;

    // paveing的背景图
    [SerializeField]
    UISprite _parentBgSp;

    // 关闭按钮
    [SerializeField]
    GameObject _close;

    // 黑色
    [SerializeField]
    GameObject _blackBg;

    // ui方阵的排序
    UIGrid _mGrid;
    UIGrid _grid
    {
        get
        {
            if (_mGrid == null)
            {
                _mGrid = _paveParent.GetComponent<UIGrid>();
            }
            return _mGrid;
        }
        set
        {
            _mGrid = value;
        }
    }

    // 滑动条，刷新背景用
    UIPanel _mPanel;

    UIPanel _panel
    {
        get
        {
            if (_mPanel == null)
            {
                _mPanel = _paveParent.parent.GetComponent<UIPanel>();
            }
            return _mPanel;
        }
        set
        {
            _mPanel = value;
        }
    }


    // 滑动条
    SpringPanel _msPanel;

    SpringPanel _sPanel
    {
        get
        {
            if (_msPanel == null)
            {
                _msPanel = _paveParent.parent.GetComponent<SpringPanel>();
            }
            return _msPanel;
        }
        set
        {
            _msPanel = value;
        }
    }

    // 分类列表
    List<Paving> _paveingItem = new List<Paving>();

    void Awake ()
    {
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }

    void Start ()
    {
        UIEventListener.Get(_close).onClick += (go) =>
        {
            _Close();
        };
        // onFinished fires after the scale tween ends in either direction, so _FinishTween checks
        // the open flag.
        EventDelegate.Add(_tweenS.onFinished, _FinishTween);

        _bg.clickEvent = _Close;
    }

    bool _isOpenedPavePanel;

    // 打开面板
    public void Open ()
    {
        if (_isOpenedPavePanel)
            return;

        _isOpenedPavePanel = true;
        _bg.Show();
        _root.SetActive(true);
        _tweenA.Play(true);
        _tweenS.Play(true);

        // The position tween is rewound so it always starts from its first value; alpha and scale
        // are not reset here.
        _tweenP.ResetToBeginning();
        _tweenP.Play(true);
    }

    // 关闭面板
    public void _Close ()
    {
        if (!_isOpenedPavePanel)
            return;

        _isOpenedPavePanel = false;
        _bg.Hide();
        _tweenA.Play(false);
        _tweenS.Play(false);

        // Closing also calls CurrentPaveGroup.RestPaveCategory, whether it comes from the close
        // button or a background click.
        CurrentPaveGroup.instance.RestPaveCategory();
    }

    void _FinishTween ()
    {
        if (_isOpenedPavePanel)
            return;

        // This also runs when an opening tween ends; the flag keeps _root active in that case.
        _root.SetActive(false);
    }

    // 初始化
    public void InstPave (PavingCategoryItem productModel)
    {
        ModelManager.OnGetPavingTypeByProductType(productModel, (list) =>
        {
            if (list == null || list.Count < 1)
            {
                // With no types, the grid keeps its previous items and no paving is set.
                CurrentPaveGroup.instance._hasMorePave = false;
                return;
            }

            _InstPave(list);
        });
    }

    void _InstPave(List<PavingTypeItem> list)
    {
        int curCount = _paveParent.childCount;
        int count = list.Count;

        // One type or none needs no chooser. The single type, or null, becomes current and the
        // grid is not updated. A count of 0 cannot come from InstPave, which returns on empty
        // lists.
        if (count <= 1)
        {
            CurrentPaveGroup.instance._hasMorePave = false;

            if (count==1)
                CurrentPaveGroup.instance.CurrentPaveingSet(list[0], true);
            else
                CurrentPaveGroup.instance.CurrentPaveingSet((PavingTypeItem)null, true);
            return;
        }
        else
        {
            CurrentPaveGroup.instance._hasMorePave = true;
        }

        // For example, 4 existing items and 3 types refill items 0–2 and hide item 3. Passing i ==
        // 0 makes item 0 set itself as the default paving.
        if (curCount >= count)
        {
            for (int i = 0; i < curCount; i++)
            {
                // 是否隐藏掉
                bool isHide = i >= count;

                // 显示与隐藏
                _paveingItem[i].ShowVsHeid(!isHide);

                if (!isHide)
                {
                    // 信息设置
                    _paveingItem[i].InfoSet(list[i], i == 0);
                }
            }

            _RestListPos();

            return;
        }
        // For example, 1 existing item and 3 types refill item 0 and instantiate items 1–2, which
        // are wired to _ClickPave.
        for (int i = 0; i < count; i++)
        {
            if (i < curCount)
            {
                _paveingItem[i].ShowVsHeid(true);
                // 信息设置
                _paveingItem[i].InfoSet(list[i], i == 0);
            }
            else
            {
                // 实例化
                Paving paving = _Inst();
                paving.InfoSet(list[i], i == 0);

                _paveingItem.Add(paving);

                paving._selectDel = (pave) =>
                {
                    _ClickPave(pave);
                };
            }
        }

        _RestListPos();
    }

    Paving _Inst()
    {
        Paving categroy = Instantiate(_pavePrefab) as Paving;
        Transform catTras = categroy.transform;
        catTras.parent = _paveParent;
        catTras.localScale = Vector3.one;
        catTras.localPosition = Vector3.zero;

        return categroy;
    }

    void _RestListPos()
    {
        // Zeroes the clip offset and the scroll view's local position, then repositions the grid.
        // The SpringPanel is started towards zero so the list rests at its start.
        _panel.clipOffset = Vector2.zero;
        _paveParent.parent.localPosition = Vector3.zero;

        _grid.repositionNow = true;
        _sPanel.target = Vector3.zero;
        _sPanel.enabled = true;
    }

    // 点击拼贴铺贴 
    void _ClickPave (PavingTypeItem pave)
    {
        UIManager.SetPave(pave);
        // A click passes false, whereas the default set by the first item passes true.
        CurrentPaveGroup.instance.CurrentPaveingSet(pave, false);
    }
}
