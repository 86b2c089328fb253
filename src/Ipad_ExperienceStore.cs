/*
 * Each row shows one experience store's logo, name, product count, inviter and time, plus a button
 * whose look and action follow the store's status: quit while experiencing, accept when invited,
 * contact when invalid. The static experienceStore and curExpeShop hold the store being
 * experienced and its row, shared by all rows. The static _isClick lock lets only one button
 * action run at a time across all rows. Joining or quitting calls ModelInfo's login or logout,
 * keeps InfoSet subscribed to the refresh event while the request runs, and on success deletes
 * cached views and refreshes the My view.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ipad_ExperienceStore : MonoBehaviour
{
    [SerializeField]
    UITexture _image;
    [SerializeField]
    GameObject _readPoint;
    [SerializeField]
    UILabel _name;
    [SerializeField]
    UILabel _tag;
    [SerializeField]
    UILabel _product;
    [SerializeField]
    GameObject _btn;
    [SerializeField]
    UILabel _master;
    [SerializeField]
    UILabel _time;

    com.sytelor.StoreExperienceListItem _model;

    /// <summary>
    /// Set when a row binds an experiencing store or a join succeeds; cleared when the same store
    /// id binds as invited or invalid, or when leaving succeeds.
    /// </summary>
    public static com.sytelor.StoreExperienceListItem experienceStore = null;
    public static Ipad_ExperienceStore curExpeShop = null;

    #region expore property
    GameObject _mTagObj;
    UISprite _mBtnSp;
    UILabel _mBtnText;

    GameObject _tagObj
    {
        get
        {
            if (null == _mTagObj)
            {
                _mTagObj = _tag.gameObject;
            }

            return _mTagObj;
        }
    }

    /// <summary>
    /// Static, so a click on any row blocks every row until a callback or an early return releases
    /// it.
    /// </summary>
    static bool _isClick;
    #endregion

    #region Life Cycle
    /// <summary>
    /// Any destroyed row clears both static references if a store is set.
    /// </summary>
    void OnDestroy()
    {
        if (null != experienceStore)
        {
            experienceStore = null;
            curExpeShop = null;

            Resources.UnloadUnusedAssets();
        }
    }
    #endregion

    #region function
    public void InfoSet(com.sytelor.StoreExperienceListItem model)
    {
        _model = model;

        model.GetLogo(
           tex =>
           {
               if (null != tex)
               {
                   _SetImage(tex);
               }
               else
               {
                   _SetImage(UIManager.defauleGray);
               }
           });

        _SetName(model.store_name);
        _SetProduct(model.product_sum);
        _SetTime(model.GetTime());
        _SetTag();
        _SetMaster(model.username);

        // The null check keeps a second InfoSet on the same row from adding _Btn_Click twice.
        if (null == UIEventListener.Get(_btn).onClick)
        {
            UIEventListener.Get(_btn).onClick += _Btn_Click;
        }
    }

    /// <summary>
    /// 设置图片
    /// </summary>
    void _SetImage(Texture2D tex)
    {
        _image.mainTexture = tex;
        _image.SetSize(86);
    }

    /// <summary>
    /// 设置红点
    /// </summary>
    void _SetReadPoint(bool b)
    {
        _readPoint.SetActive(b);
    }

    /// <summary>
    /// 设置店铺名称
    /// </summary>
    void _SetName(string name)
    {
        _name.text = name;
    }

    void _SetTag()
    {
        Debug.Log(_model.store_name + "  " + _model.GetStatus());

        // No default case, so any other status leaves the tag and button as they were.
        switch (_model.GetStatus())
        {
            case com.sytelor.StoreStatus.experience:
                experienceStore = _model;
                curExpeShop = this;

                _SetTag(true, "体验中", UIManager.Select);
                _Btn_Quit();
                break;
            
            case com.sytelor.StoreStatus.invite:
                _SetTag(false);
                _Btn_Accept();

                // Cleared only when the remembered store is this one by id, so binding some other
                // invited store keeps the current experience.
                if (null != experienceStore && experienceStore.id == _model.id)
                {
                    experienceStore = null;
                    curExpeShop = null;
                }      
                break;
            case com.sytelor.StoreStatus.Invalid:
                _SetTag(true, "已失效", UIManager.A1);
                _Btn_Contact();

                if (null != experienceStore && experienceStore.id == _model.id)
                {
                    experienceStore = null;
                    curExpeShop = null;
                }

                break;
        }
    }

    /// <summary>
    /// An omitted color is default(Color32), transparent black, which the calls here use only with
    /// show false.
    /// </summary>
    void _SetTag(bool show, string name = "", Color32 color = default(Color32))
    {
        if (!show)
        {
            _tagObj.SetActive(false);
            return;
        }

        _tagObj.SetActive(true);
        _tag.text = name;
        _tag.color = color;
    }

    /// <summary>
    /// 设置产品类目
    /// </summary>
    void _SetProduct(string s)
    {
        _product.text = "共有" + s + "件产品";
    }

    UISprite _btnSp
    {
        get
        {
            if (null == _mBtnSp)
            {
                // The sprite is searched in the button's children, while the label below must be
                // on the button object itself.
                _mBtnSp = _btn.GetComponentInChildren<UISprite>();
            }

            return _mBtnSp;
        }
    }

    UILabel _btnText
    {
        get
        {
            if (null == _mBtnText)
            {
                _mBtnText = _btn.GetComponent<UILabel>();
            }

            return _mBtnText;
        }
    }

    void _Btn_Click(GameObject g)
    {
        if (_isClick)
        {
            return;
        }

        _isClick = true;

        // Every early return releases the lock, or all buttons would stay blocked.
        if (null == _model)
        {
            PopupManager.ShowTitleBtn("店铺数据出错啦~", "知道了");
            _isClick = false;
            return;
        }

        if (_model.GetStatus() == com.sytelor.StoreStatus.Invalid)
        {
            _model.CallPhone();
            _isClick = false;
            return;
        }

        // -- 正在体验的店铺
        if (_model.GetStatus() == com.sytelor.StoreStatus.experience)
        {
            PopupManager.ShowTitleBtns("您将退出体验" + _model.store_name + "的产品，退出后将体验买砖宝体验店官方产品", "确认", "取消",
                () => {

                    PopupManager.ShowLoading("正在切换，请稍后……");

                    // The button turns to accept before the request and goes back to quit if
                    // leaving fails.
                    _Btn_Accept();

                    com.sytelor.ModelInfo.onRefreshStoreExEvent += InfoSet;

                    com.sytelor.ModelInfo.CheckExperienceStoreLogout(kv =>
                    {
                        // The local order cart is emptied whether or not leaving succeeds.
                        com.sytelor.LocalOrderCarManager.Read().List.Clear();

                        com.sytelor.ModelInfo.onRefreshStoreExEvent -= InfoSet;

                        Loading.Close();
                        _isClick = false;

                        if (kv.Key)
                        {
                            curExpeShop = null;
                            experienceStore = null;

                            PopupManager.Prompt("退出体验店铺成功!");

                            _ClearView();
                        }
                        else
                        {
                            PopupManager.ShowTitleBtn(kv.Value.errmsg + "，请下拉刷新店铺列表", "好的");
                            _Btn_Quit();
                        }                       
                    });
                }, 
                () => {
                    // Cancelling the confirm popup also releases the lock.
                    _isClick = false;
                });

            return;
        }

        // -- 邀请
        if (null != experienceStore)
        {
            PopupManager.ShowTitleBtn("您现在是" + experienceStore.store_name + "的体验会员，请先退出该体验店，才能接受本店体验哦", "明白了");

            _isClick = false;
            return;
        }

        PopupManager.ShowLoading("正在切换数据，请稍后……");
        // The button shows quit at once; a failed join turns it back to accept.
        _Btn_Quit();

        com.sytelor.ModelInfo.onRefreshStoreExEvent += InfoSet;

        com.sytelor.ModelInfo.GetExperienceStoreLogin(keyValue =>
        {
            com.sytelor.ModelInfo.onRefreshStoreExEvent -= InfoSet;

            Loading.Close();
            _isClick = false;

            if (keyValue.Key)
            {
                experienceStore = _model;
                curExpeShop = this;

                _ClearView();

                Debug.Log("切换成功 " + _model.id);

                PopupManager.ShowTitleBtn("体验店铺切换成功！", "知道了");
            }
            else
            {
                // The error payload may be null, in which case a fixed message is shown.
                if (null != keyValue.Value)
                {
                    PopupManager.ShowTitleBtn(keyValue.Value.errmsg, "好的");
                }
                else
                {
                    PopupManager.ShowTitleBtn("切换失败，请到“设置”里面同步数据后再试试", "好的");
                }

                _Btn_Accept();
            }
        }, 
        _model.id);

        // Runs right after the request starts, before its callback: a row still held as current,
        // for example after an earlier failed join, is set back to accept before this row takes
        // its place.
        if (null != curExpeShop)
        {
            curExpeShop._Btn_Accept();
        }

        curExpeShop = this;
    }

    void _Btn_Quit()
    {
        _btnSp.spriteName = "button_1";
        _btnText.text = "退出";
        _btnText.color = UIManager.Select;
    }

    void _Btn_Accept()
    {
        _btnSp.spriteName = "button_2";
        _btnText.text = "接受";
        _btnText.color = Color.white;
    }

    void _Btn_Contact()
    {
        _btnSp.spriteName = "Icon_RCBd105x87";
        _btnText.text = "联系商家";
        _btnText.color = UIManager.Select;
    }

    void _SetMaster(string s)
    {
        _master.text = "邀请人：" + s;
    }

    void _SetTime(string s)
    {
        _time.text = "时间：" + s;
    }

    /// <summary>
    /// Deletes five cached views and refreshes the shop info through Ipad_MyView, passing SetUI as
    /// the callback.
    /// </summary>
    void _ClearView()
    {
        Ipad_ViewManager.Delete(Ipad_ViewName.CoverView);
        Ipad_ViewManager.Delete(Ipad_ViewName.ProductView);
        Ipad_ViewManager.Delete(Ipad_ViewName.DesignView);
        Ipad_ViewManager.Delete(Ipad_ViewName.CartView);
        Ipad_ViewManager.Delete(Ipad_ViewName.SceneView);
        Ipad_MyView.instance.RefreshShopInfo(true,Ipad_MyView.instance.SetUI);

    }
    #endregion
}
