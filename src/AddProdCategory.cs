using UnityEngine;
using com.sytelor;
using System;
using System.Collections.Generic;
/// <summary>
/// One row in the add-product category list. Across all rows only one is selected at a time,
/// tracked by the static _lastSelect and _lastModel.
/// </summary>
public class AddProdCategory : MonoBehaviour {

    [SerializeField] UILabel _name;
    [SerializeField] GameObject _arrow;
    [SerializeField] GameObject _select;
    [SerializeField] UISprite _bg;
    public Action<string,string> openChildCategory;
    public Action<string> select;
    GameObject _mObj;
    GoodsCategoryItem _model;

    static GoodsCategoryItem _lastModel;

    public static GoodsCategoryItem lastModel {
        get {
            return _lastModel;
        }
    }
    GameObject _obj {
        get {
            if (null == _mObj) {
                _mObj = gameObject;
            }
            return _mObj;
        }
    }

    void Start() {
        UIEventListener.Get(_selectQuan.gameObject).onClick += _OnSelect;
        UIEventListener.Get(_addChild).onClick += _OnAddChildCategory;
        UIEventListener.Get(_openChild).onClick += _OnOpenChildCategory;
    }

    /// <summary>
    /// Destroying any row clears the shared selection, even when another row held it.
    /// </summary>
    void OnDestroy() {
        AddProdCategory._lastSelect = null;
        _lastModel = null;
    }

    public void InfoSet(GoodsCategoryItem model) {
        _bg.width = (int)UIManager.ScreenWidth;
        _model = model;
        _name.text = model.name;
        _ReSelect();
        _ChildStatus();
    }

    /// <summary>
    /// Clears only the shared selection; row visuals keep their state.
    /// </summary>
    public static void RestLast() {
        _lastModel = null;
        _lastSelect = null;
    }

    /// <summary>
    /// Index 3 rows can be selected but never open or add children. For other rows the async
    /// HasChild answer decides: rows with children only open them, and rows without can be
    /// selected.
    /// </summary>
    void _ChildStatus() {
        if (_model.GetIndex() == 3) {
            _ShowSelectObj();
            _HideOpenChildBtn();
            _HideAddChildBtn();
            _isHasChild = false;
            return;
        }
        _model.HasChild((bool has) => {
            _isHasChild = has;
            if (has) {
                _HideSelectObj();
                _HideAddChildBtn();
                _ShowOpenChildBtn();
            } else {
                _ShowSelectObj();
                _HideOpenChildBtn();
                _ShowOrHideAdd();
            } 

        });
    }

    /// <summary>
    /// Add-child is offered only while no product is listed under this category.
    /// </summary>
    void _ShowOrHideAdd() {
        ModelManager.OnGetGoodsList(AppConfig.IsLogined, (List<GoodsListItem> list) => {
            _isHasProd = null != list && list.Count > 0 ? true : false;
            if (_isHasProd) {
                _HideAddChildBtn();
            } else {
                _ShowAddChildBtn();
            }
        }, string.Empty, _model.id, false);
    }

    void _ShowAddChildBtn() {
        _addChild.SetActive(true);
    }

    void _HideAddChildBtn() {
        _addChild.SetActive(false);
    }

    void _ShowOpenChildBtn() {
        _openChild.SetActive(true);
        _SetChildNum();
    }

    void _HideOpenChildBtn() {
        _openChild.SetActive(false);
    }

    /// <summary>
    /// Shows the child count, e.g. 4 children give "有4子分类". A null list gives the damaged-data
    /// text.
    /// </summary>
    void _SetChildNum() {
        ModelManager.OnGetGoodsCategory(AppConfig.IsLogined, (List<GoodsCategoryItem> kv) => {
            if (null != kv) {
                _childCategoryNum.text = "有" + kv.Count + "子分类";
            } else {
                _childCategoryNum.text = "子分类数据可能损坏啦~";
            }
        }, _model.id, false);
    }

    /// <summary>
    /// After a successful add, the category panels are refreshed. ProdCategoryForScene may not
    /// exist, so it is checked for null. On failure, the server error message is shown.
    /// </summary>
    void _OnAddChildCategory(GameObject g) {
        Debug.Log("新增子分类，父ID：" + _model.id);


        PopupManager.ShowTitleInputContentBtns(
        "新增"+ _model.name +"的子分类",
        "请输入分类名称",
        "确认",
        "取消",
        (string n) => {
            PopupManager.ShowLoading("正在添加，请稍后……", false);
            ModelInfo.AddGoodsCategory((KeyValuePair<bool,GoodsCategoryAddResponseModel> kv) => {
                Loading.Close();
                if ( kv.Key ) {
                    AddProduct_CategoryPanel.instance.RefreshCategory();
                    ProductFiltratePanel.instance.RefreshAngin();

                    if (null != ProdCategoryForScene.instance) {
                        ProdCategoryForScene.instance.RefreshAgin();
                    }
                } else {
                    PopupManager.ShowTitleBtn(kv.Value.errmsg);
                }
            }, n, _model.id);
        },
        null
        );
}

    void _OnOpenChildCategory(GameObject g) {
        // The third argument is true only for index 1 rows.
        AddProduct_CategoryPanel.instance.SetTitle(_model.name, _model.id, 1 == _model.GetIndex());
        openChildCategory(_model.id, _model.name);
    }

    GameObject _mSelectObj;

    GameObject _selectObj {
        get {
            if (null == _mSelectObj) {
                _mSelectObj = _selectQuan.gameObject;
            }
            return _mSelectObj;
        }
    }

    /// <summary>
    /// The guard flags skip repeated SetActive calls, so they must start matching the object's
    /// active state.
    /// </summary>
    bool _isShowSeleObj = true;
    void _ShowSelectObj() {
        if (_isShowSeleObj) {
            return;
        }
        _isShowSeleObj = true;
        _selectObj.SetActive(true);
    }

    void _HideSelectObj() {
        if (!_isShowSeleObj) {
            return;
        }
        _isShowSeleObj = false;
        _selectObj.SetActive(false);
    }

    [SerializeField] UISprite _selectQuan;
    [SerializeField] GameObject _hook;
    [SerializeField] GameObject _addChild;
    [SerializeField] GameObject _openChild;
    [SerializeField] UILabel _childCategoryNum;
    bool _isHasChild;
    bool _isHasProd;
    /// <summary>
    /// Tapping the selected row again clears the selection and hides confirm. Otherwise the
    /// previous row is restored, its add button returning if it qualifies, and this row takes the
    /// selection.
    /// </summary>
    void _OnSelect(GameObject g) {
        if (null != _lastSelect) {
            _lastSelect._ReSelect();
            if ( !_lastSelect._isHasChild && _lastSelect._model.GetIndex() != 3 && !_lastSelect._isHasProd) {
                _lastSelect._ShowAddChildBtn();
            }
            if (_lastSelect == this) {
                _lastSelect = null;
                _lastModel = null;
                AddProduct_CategoryPanel.instance.HideConfirm();
                return;
            }
        }
        _OnSelect();
        _lastSelect = this;
        _lastModel = _model;
        if (null != select) {
            select(_model.name);
        }
        // While selected, a childless row other than index 3 hides its add button.
        if (!_isHasChild && _model.GetIndex() != 3) {
            _HideAddChildBtn();
        }
    }
    bool _isSelect;
    void _OnSelect() {
        if (_isSelect) {
            return;
        }
        _isSelect = true;
        _selectQuan.color = UIManager.Select;
        _hook.SetActive(true);
    }
    static AddProdCategory _lastSelect;
    void _ReSelect() {
        if (!_isSelect) {
            return;
        }
        _isSelect = false;
        _selectQuan.color = UIManager.A1;
        _hook.SetActive(false);
    }
    /// <summary>
    /// Starts true, so Show does nothing until Hide has run once.
    /// </summary>
    bool _isShow = true;
    public void Show() {
        if (_isShow) {
            return;
        }
        _isShow = true;
        _obj.SetActive(true);
    }

    public void Hide() {
        if (!_isShow) {
            return;
        }
        _isShow = false;
        _obj.SetActive(false);
    }
}
