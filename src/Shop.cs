/*
 * Fills one row of the experience-store list from a StoreExperienceListItem and handles its single
 * action button. What the button does follows the store's status: it calls the merchant for an
 * invalid store, leaves the store being experienced, or accepts an invitation. Two statics are
 * shared by all rows: experienceStore holds the store currently being experienced and curExpeShop
 * holds the row showing it; InfoSet and the click handler update both from the server's answers. A
 * static _isClick flag blocks clicks on every row while one row's dialog or request is pending.
 */
using com.sytelor;
using UnityEngine;

// 店铺
public class Shop : MonoBehaviour
{
    // UITexture - 图片
    [SerializeField]
    private UITexture _image;
    // Obj - 已读红点
    [SerializeField]
    private GameObject _readPoint;
    // UILabel - 名字
    [SerializeField]
    private UILabel _name;
    // UILabel - 标签
    [SerializeField]
    private UILabel _tag;
    // UILabel - 产品数量
    [SerializeField]
    private UILabel _product;
    // Obj - 体验会员
    [SerializeField]
    private GameObject _btn;
    // UILabel - 检查人
    [SerializeField]
    private UILabel _master;
    // UILabel - 时间
    [SerializeField]
    private UILabel _time;
    // 试验店数据模型
    private StoreExperienceListItem _model;
    // 当前店铺
    public static Shop curExpeShop;
    // 通过物体获取Tag
    private GameObject _mTagObj;
    /// <summary>
    /// Looks up the tag label's GameObject once and caches it; the two properties below cache the
    /// button's sprite and label the same way.
    /// </summary>
    private GameObject _tagObj
    {
        get {
            if (null == _mTagObj)
                _mTagObj = _tag.gameObject;
            return _mTagObj;
        }

    }
    // 获取按钮精灵
    private UISprite _mBtnSp;
    private UISprite _btnSp {
        get {
            if (null == _mBtnSp)
            {
                _mBtnSp = _btn.GetComponent<UISprite>();
            }

            return _mBtnSp;
        }
           }
    // 获取按钮文字
    private UILabel _mBtnText;
    private UILabel _btnText{
        get {
            if (null == _mBtnText) {
                _mBtnText = _btn.GetComponentInChildren<UILabel>();
            }
            return _mBtnText; 
        }
    }
    // Ont Destroy
    private void OnDestroy()
    {
        // Destroying any row while a store is recorded clears both statics and unloads unused
        // assets.
        if (experienceStore != null)
        {
            experienceStore = null;
            curExpeShop = null;
            Resources.UnloadUnusedAssets();
        }
    }
    // Info Set
    public void InfoSet(StoreExperienceListItem model)
    {
        _model = model;
        // The logo arrives through a callback, and a null texture falls back to the shared gray
        // default.
        model.GetLogo(tex =>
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
        // Rows are reused by the list, so the click handler is added only when none is attached
        // yet; repeated InfoSet calls do not stack handlers.
        if (UIEventListener.Get(_btn).onClick == null)
        {
            UIEventListener.Get(_btn).onClick += _Btn_Click;
        }
    }
    
    // 设置图片
    private void _SetImage(Texture2D tex)
    {
        _image.mainTexture = tex;
        _image.SetSize(128);
    }
    // 设置红点
    private void _SetReadPoint(bool b)
    {
        _readPoint.SetActive(b);
    }
    // 设置名字
    private void _SetName(string name)
    {
        _name.text = name;
    }
    // 设置标签
    private void _SetTag()
    {
        // Statuses that are not listed here leave the tag and the button as they were.
        switch (_model.GetStatus())
        {

            case StoreStatus.experience:
                // A store in the experience state becomes the recorded store, and this row becomes
                // the current one.
                experienceStore = _model;
                curExpeShop = this;
                _SetTag(true, "体验中", UIManager.Select);
                _Btn_Quit();

                break;
            case StoreStatus.invite:
                // 检查是否本人在体验该店铺
                _SetTag(false);
                _Btn_Accept();
                // If this store was recorded as the one being experienced, both statics are
                // cleared because its status no longer says so.
                if (experienceStore != null && experienceStore.id == _model.id)
                {
                    experienceStore = null;
                    curExpeShop = null;
                }
                break;
            case StoreStatus.Invalid:
                // 检查是否本人在体验该店铺
                _SetTag(true, "已失效", UIManager.A1);
                _Btn_Contact();
                if (experienceStore != null && experienceStore.id == _model.id)
                {
                    experienceStore = null;
                    curExpeShop = null;
                }
                break;
        }
    }
    // 设置标签
    private void _SetTag(bool show, string name = "", Color32 color = default(Color32))
    {
        // When the tag is hidden, the name and colour arguments are ignored.
        if (!show)
        {
            _tagObj.SetActive(false);
            return;
        }
        _tagObj.SetActive(true);
        _tag.text = name;
        _tag.color = color;
    }
    // 设置产品数量
    private void _SetProduct(string s)
    {
        _product.text = "共有" + s + "件产品";
    }
    // 按钮点击
    private static bool _isClick = false;
    /// <summary>
    /// _isClick is static, so while one row's dialog or request is open, clicks on every other row
    /// are ignored too; each exit path below resets it.
    /// </summary>
    private void _Btn_Click(GameObject g)
    {
        if (_isClick)
        {
            return;
        }
        _isClick = true;
        if (_model == null)
        {
            PopupManager.ShowTitleBtn("店铺数据出错啦~", "知道了", null);
            _isClick = false;
            return;
        }

        /******
         * 1.点击用户试用商店的时候，查看状态。
         *      1.1 状态为失效，直接拨打电话
         *      1.3 状态为试用，提示取消 取消请求（是、否）
         *      1.2 状态为待接受，请求接收服务
         */
        if (_model.GetStatus() == StoreStatus.Invalid)
        {
            // 联系商家，拨打电话
            _model.CallPhone();
            _isClick = false;
        }
        else
        {
            // Leaving a store: after confirmation the button switches to Accept before the request
            // is sent, and goes back to Quit if the server refuses.
            if (_model.GetStatus() == StoreStatus.experience)
            {
                PopupManager.ShowTitleBtns("您将退出体验" + _model.store_name + "的产品，退出后将体验买砖宝体验店官方产品", "确认", "取消", () =>
                {
                    PopupManager.ShowLoading("正在切换，请稍后……");
                    _Btn_Accept();
                    // InfoSet is subscribed to the store refresh event only while the request
                    // runs, and its callback removes it first.
                    ModelInfo.onRefreshStoreExEvent += InfoSet;
                    ModelInfo.CheckExperienceStoreLogout(kv =>
                    {
                        ModelInfo.onRefreshStoreExEvent -= InfoSet;
                        Loading.Close();
                        _isClick = false;
                        if (kv.Key)
                        {
                            curExpeShop = null;
                            experienceStore = null;
                            PopupManager.Prompt("退出体验店铺成功!", 2f);
                            _ClearView();
                        }
                        else
                        {
                            PopupManager.ShowTitleBtn(kv.Value.errmsg + "，请下拉刷新店铺列表", "好的", null);
                            _Btn_Quit();
                        }
                    });
                }, () =>
                {
                    _isClick = false;
                });
            }
            else
            {
                // Only one store can be experienced at a time, so accepting another store is
                // refused until the current one is left.
                if (experienceStore != null)
                {
                    PopupManager.ShowTitleBtn("您现在是" + experienceStore.store_name + "的体验会员，请先退出该体验店，才能接受本店体验哦", "明白了", null);
                    _isClick = false;
                    return;
                }
                PopupManager.ShowLoading("正在切换数据，请稍后……");
                // 待确认请求，查看体验
                _Btn_Quit();
                ModelInfo.onRefreshStoreExEvent += InfoSet;
                ModelInfo.GetExperienceStoreLogin(keyValue =>
                {
                    ModelInfo.onRefreshStoreExEvent -= InfoSet;
                    Loading.Close();
                    _isClick = false;
                    if (keyValue.Key)
                    {
                        //切换成功！
                        //接受
                        //设置（数据、状态、任务状态）
                        experienceStore = _model;
                        curExpeShop = this;
                        _ClearView();
                        Debug.Log("切换成功 " + _model.id);
                        PopupManager.ShowTitleBtn("体验店铺切换成功！", "知道了", null);
                    }
                    else
                    {
                        if (keyValue.Value != null)
                        {
                            PopupManager.ShowTitleBtn(keyValue.Value.errmsg, "好的", null);
                        }
                        else
                        {
                            PopupManager.ShowTitleBtn("切换失败，请到“设置”里面同步数据后再试试", "好的", null);
                        }
                        _Btn_Accept();
                    }





                }, _model.id);



                // These lines run as soon as the login request has been sent, without waiting for
                // its result: the previous current row's button goes back to Accept and this row
                // becomes the current one.
                if (curExpeShop != null)
                {
                    curExpeShop._Btn_Accept();
                }
                curExpeShop = this;
            }
        }
    }
    // 本体验门店状态，在试用中
    private void _Btn_Quit()
    {
        _btnSp.spriteName = "Icon_RCBd105x87";
        _btnText.text = "退出";
        _btnText.color = UIManager.Select;
    }
    // 本体验门店状态，待接受
    private void _Btn_Accept()
    {
        _btnSp.spriteName = "Icon_RCBg91x87";
        _btnText.text = "接受";
        _btnText.color = Color.white;
    }
    // 本体验门店状态，已失效
    private void _Btn_Contact()
    {
        _btnSp.spriteName = "Icon_RCBd105x87";
        _btnText.text = "联系商家";
        _btnText.color = UIManager.Select;
    }
    // 设置时间
    private void _SetTime(string s)
    {
        _time.text = "时间：" + s;
    }
    // 设置检查人
    private void _SetMaster(string s)
    {
        _master.text = "邀请人：" + s;
    }
    /// <summary>
    /// 转换体验的店铺后需要清除的?界面
    /// </summary>
    private void _ClearView()
    {
        // Called from both success callbacks in _Btn_Click, after the recorded store has been
        // updated.
        ViewManager.Delete(ViewName.MainView);
        ViewManager.Delete(ViewName.ProductView);
        ViewManager.Delete(ViewName.Design);
        ViewManager.Delete(ViewName.MyDesign);
        ViewManager.Delete(ViewName.My);
        ViewManager.Delete(ViewName.scene);
    }
    // 当前体验店铺
    public static StoreExperienceListItem experienceStore = null;
}
