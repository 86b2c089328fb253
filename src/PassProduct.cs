/*
 * One of four pass slots, chosen in the inspector, that shows a product thumbnail and a selection
 * tag. Setting a product hands it to the UIManager setter for the slot's type. Selecting a slot
 * records its position, 0 to 3, in the static _currtntIndex, and the static _current keeps at most
 * one slot tagged. _isOpen tracks whether the slot's object is active, so OpenObj, CloseObj and
 * InfoInit change it only when needed; CloseObj also drops the product.
 */
using UnityEngine;
using com.sytelor;

public class PassProduct : MonoBehaviour {
    [SerializeField] private UITexture _image;
    [SerializeField] private GameObject _selectTag;
    [SerializeField] private PassType _passType;
    private GoodsListItem _productModel;

    public static PassProduct _current;

    private GameObject _mObj;
    private GameObject _obj {
        get {
            if (_mObj == null) { _mObj = gameObject; }
            return _mObj;
        }
        set { _mObj = value; }
    }
    private bool _isOpen;

    /// <summary>
    /// Destroying any slot resets both statics, not only the selected one.
    /// </summary>
    private void OnDestroy() {
        _current = null;
        _currtntIndex = 0;
    }

    private void OnClick () {
        // Tapping the selected slot does nothing.
        if (_current == this) {
            return;
        }
        if (_current != null) {
            _current.Rest();
        }
        Select();
    }

    public GoodsListItem _passProduct {
        get {
            return _productModel;
        }
    }

    //第一次初始化，默认产品和铺贴
    public void InfoInit (GoodsListItem model) {
        // On an open slot, a product with the same goods_use as the current one is skipped, so
        // nothing is resent or reloaded. A closed slot is activated first and always takes the
        // model.
        if (_isOpen) {
            if (_productModel != null && _productModel.goods_use == model.goods_use) { return; }
        } else {
            _obj.SetActive(true);
            _isOpen = true;
        }
        _productModel = model;
        _SetPassModel();
        _SetImage(model);
    }

    /// <summary>
    /// Unlike InfoInit, this always stores the model, sends it to UIManager and reloads the image.
    /// </summary>
    public void InfoSet (GoodsListItem model) {
        _productModel = model;
        _SetPassModel();
        _SetImage(model);
    }
    
    public void InitNoSameProd (GoodsListItem model) {
        // Only the thumbnail changes, and only for a different goods_use; the stored model and the
        // UIManager state stay as they were.
        if (model.goods_use == _productModel.goods_use) { return; }

        _SetImage(model);
    }
    private void _SetImage (GoodsListItem model) {
        // The placeholder shows first. The 256 picture is tried, the 512 picture is asked for only
        // when that returns null, and both are drawn with the same SetImage arguments.
        _image.mainTexture = UIManager.defauleGray;
        if (model == null) { return; }
        model.GetPicture_256((Texture2D tex) => {
            if (tex == null) {
                Debug.Log("没有产品图");
                model.GetPicture_512((Texture2D image) => {
                    if (image == null) {
                        Debug.Log("大图也没有");
                    } else {
                        _image.SetImage(image, 102, 0);
                    }
                });
            } else {
                _image.SetImage(tex, 102, 0);
            }
        });
    }
    public void Select () {
        // The previous slot is reset before this one takes _current.
        if (_current != null) { _current.Rest(); }
        _selectTag.SetActive(true);
        _current = this;

        _SetIndex();
    }
    private void Rest () {
        _selectTag.SetActive(false);
        _current = null;
    }

    public void OpenObj () {
        // Logs the open state for the object named FourthPass only.
        if (name == "FourthPass") {
            Debug.Log("open: " + _isOpen);
        }
        if (_isOpen) { return; }
        _isOpen = true;
        _obj.SetActive(true);
    }
    public void CloseObj () {
        if (!_isOpen) { return; }
        _isOpen = false;
        if (_selectTag.activeSelf) { _selectTag.SetActive(false); }
        _obj.SetActive(false);
        _productModel = null;
    }


    /// <summary>
    /// Sends the product to the UIManager setter for this slot: first to SetMain, second to SetRed,
    /// third to SetGreen and fourth to SetBlue.
    /// </summary>
    private void _SetPassModel () {
        switch (_passType) {
            case PassType.first:
                _FirstPassSet();
                break;
            case PassType.second:
                _SecondPassSet();
                break;
            case PassType.third:
                _ThirdPassSet();
                break;
            case PassType.fourth:
                _FourthPassSet();
                break;
        }
    }

    private void _FirstPassSet () {
        UIManager.SetMain(_productModel);
    }
    private void _SecondPassSet () {
        UIManager.SetRed(_productModel);
    }
    private void _ThirdPassSet () {
        UIManager.SetGreen(_productModel);
    }
    private void _FourthPassSet () {
        UIManager.SetBlue(_productModel);
    }

    /// <summary>
    /// 0 for first, 1 for second, 2 for third and 3 for fourth; set on Select and reset to 0 by
    /// OnDestroy.
    /// </summary>
    public static int _currtntIndex { get; set; }

    private void _SetIndex () {
        switch (_passType) {
            case PassType.first:
                _currtntIndex = 0;
                break;
            case PassType.second:
                _currtntIndex = 1;
                break;
            case PassType.third:
                _currtntIndex = 2;
                break;
            case PassType.fourth:
                _currtntIndex = 3;
                break;
        }
    }

    private enum PassType {
        first, second, third, fourth
    }
}
