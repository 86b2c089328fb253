/*
 * Runs a form for publishing a new product. The user picks a main image from the album and chooses
 * category, size and use in separate panels that call back into SetCategory, SetSize and SetUse,
 * then types a name and an optional price. _OnPublish validates the form and then chains three
 * server calls (upload count, name check, add), keeping the publish button disabled until the
 * chain ends. After a success the user can reset every field for another product, or leave for the
 * product list, which is then refreshed.
 */
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

public class AddProduct : MonoBehaviour {
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null while no form exists;
    /// AddProduct_CategoryPanel confirms its choice through it.
    /// </summary>
    public static AddProduct instance = null;

    [SerializeField] GameObject _close;
    [SerializeField] UIInput _name;
    [Space(10f), Header("添加产品图片")]
    [SerializeField] GameObject _addProduct;
    [SerializeField] UITexture _prodImage;
    [SerializeField] GameObject _deleteProdImage;
    [Space(10f), Header("产品分类")]
    [SerializeField] GameObject _openCatagory;
    [SerializeField] UILabel _currentCatogory;
    [Header("产品尺寸")]
    [SerializeField] GameObject _openSize;
    [SerializeField] UILabel _currentSize;
    [Header("产品用途")]
    [SerializeField] GameObject _openUse;
    [SerializeField] UILabel _currentUse;
    [Space(10f), Header("产品单价")]
    [SerializeField] UIInput _price;
    [SerializeField] UISprite _priceFg;
    [Header("添加产品效果图片"), Space(10f)]
    [SerializeField] UIButton _publishBtn;

    /// <summary>
    /// Fallback values sent with an upload; the matching _Rest methods restore the same values, so
    /// change them together.
    /// </summary>
    string _categoryId = "0";
    string _width = "800";
    string _height = "800";
    string _currentUseId = "0";
    /// <summary>
    /// Set after any successful add and never cleared, so closing the form later refreshes the
    /// product list even if a following upload failed.
    /// </summary>
    bool _isAddSuccess;

    void Awake () {
        instance = this;
        if (UIManager.isIphoneX) {
            _PublishBtnPos ();
        }
    }
	
    void OnDestroy () {
        instance = null;
    }

	void Start () {
        UIEventListener.Get (_close).onClick += _OnClose;

        UIEventListener.Get (_addProduct).onClick += _OpenPicture;
        UIEventListener.Get (_deleteProdImage).onClick += _ClearProduct;
        UIEventListener.Get (_prodImage.gameObject).onClick += _OnClickImage;

        UIEventListener.Get (_openCatagory).onClick += _OnCategory;
        UIEventListener.Get (_openSize).onClick += _OnSize;
        UIEventListener.Get (_openUse).onClick += _OnUse;

        EventDelegate.Add (_price.onChange, _SetPrice);

        UIEventListener.Get (_publishBtn.gameObject).onClick += _OnPublish;

	}

    /// <summary>
    /// Shows the product view for the current layout before deleting this view, and clears the
    /// album callback this form may have registered.
    /// </summary>
    void _OnClose (GameObject g) {
        if (UIManager.isIpad) {
            Ipad_ViewManager.Show (Ipad_ViewName.ProductView, 1f);
            Ipad_ViewManager.Delete (Ipad_ViewName.AddProduct);
            AddressManager.Instance.GetPhoto = null;
            if (_isAddSuccess) {
                Ipad_ProductPanel.instance.RefreshList ();
            }
        } else {
            ViewManager.ShowVertical (ViewName.ProductView);
            ViewManager.ShowVertical (ViewName.ViewExchange);
            ViewManager.Delete (ViewName.AddProduct);
            AddressManager.Instance.GetPhoto = null;
            if (_isAddSuccess) {
                ProductView.instance.RefreshProduct ();
            }
        }
    }

    void _OpenPicture (GameObject g) {
        Debug.Log ("打开图片库选择图片");
        // The callback slot is shared with AddProduct_AddEffect, so the picture goes to whichever
        // of them registered last before the album returns.
        AddressManager.Instance.GetPhoto = _SetProdImage;
        AddressManager.OpenAlbum ();
    }

    /// <summary>
    /// A null texture restores the empty add button; otherwise the image is shown at width 226. The
    /// width and height arguments are only logged.
    /// </summary>
    void _SetProdImage (Texture2D tex, int w, int h) {
        Debug.Log ("设置图片 " + (null == tex));
        if (null == tex) {
            _RestAddBtn ();
        } else {
            _addProduct.SetActive (false);
            _prodImage.gameObject.SetActive (true);
            _prodImage.SetImage (tex, 226);
        }
        // On iPhone the new image is offered for cropping at once; a crop result replaces
        // mainTexture directly, while a null result keeps the picked image.
        if (null != tex && Application.platform == RuntimePlatform.IPhonePlayer) {
            PopupManager.ShowClipImage ((Texture2D)_prodImage.mainTexture, (Texture2D clipTex) => {
                if (null != clipTex) _prodImage.mainTexture = clipTex;
            });
        }
        Debug.Log (w + "  " + h + "  回调图片 " + (null == tex));
    }

    void _ClearProduct (GameObject g) {
        _RestAddBtn ();
    }

    /// <summary>
    /// Re-crops the shown image; here the result goes through SetImage, and a null result leaves
    /// the image unchanged.
    /// </summary>
    void _OnClickImage (GameObject g) {
        Debug.Log ("点击图片");
        PopupManager.ShowClipImage ((Texture2D)_prodImage.mainTexture, (Texture2D tex) => {
            if (null != tex) {
                _prodImage.SetImage (tex, 226);
            }
        });
    }

    void _RestAddBtn () {
        // The default gray texture is what _InfoComplete treats as no image chosen, so this line
        // is what marks the image as missing.
        _prodImage.mainTexture = UIManager.defauleGray;
        _addProduct.SetActive (true);
        _prodImage.gameObject.SetActive (false);
    }

    void _OnCategory (GameObject g) {
        AddProduct_CategoryPanel.instance.Open ();
        Debug.Log ("打开选择分类");
    }

    public void SetCategory (string s, string id) {
        _currentCatogory.text = s;
        _categoryId = id;
    }

    void _RestCategory () {
        _currentCatogory.text = string.Empty;
        _categoryId = "0";
    }

    void _OnSize (GameObject g) {
        AddProduct_SizePanel.instance.Open ();
        Debug.Log ("打开选择尺寸");
    }

    /// <summary>
    /// Example: SetSize("600", "400") sends width 600 and height 400 and shows 600x400 in the
    /// label.
    /// </summary>
    public void SetSize (string w, string h) {
        _width = w;
        _height = h;
        _currentSize.text = w + "x" + h;
    }

    void _RestSize () {
        _currentSize.text = string.Empty;
        _width = "800";
        _height = "800";
    }

    void _OnUse (GameObject g) {
        AddProduct_UsePanel.instance.Open ();
        Debug.Log ("打开选择品类（用途）");
    }

    public void SetUse (string id, string name) {
        _currentUseId = id;
        _currentUse.text = name;
    }

    void _RestUse () {
        _currentUseId = "0";
        _currentUse.text = string.Empty;
    }

    void _OnPrice () {
        if (string.IsNullOrEmpty (_price.value)) {
            _priceFg.width = 240;
        } else {
            _priceFg.width = _price.label.width + 100;
        }
    }

    /// <summary>
    /// Runs on every change of the price field and empties it unless the text parses as a float
    /// above zero: 12.5 stays, while 0, -3 or abc are cleared. An empty field is uploaded as price
    /// 0.
    /// </summary>
    void _SetPrice () {
        string s = _price.value;
        float f = 0f;
        bool b = float.TryParse (s, out f);
        if (!b || f <= 0f) {
            _price.value = string.Empty;
        }

    }

    void _RestPrice () {
        _price.value = string.Empty;
        _priceFg.width = 240;
    }

    void _OnPublish (GameObject g) {
        Debug.Log ("发布产品");
        // Missing fields stop here with a popup, before any loading indicator or server call.
        if (!_InfoComplete ()) {
            return;
        }
        PopupManager.ShowLoading ("产品上传中，请稍后……");
        // The button stays disabled until a callback below ends the chain; each ending shown here,
        // success or failure, re-enables it.
        _publishBtn.isEnabled = false;
        ModelInfo.GetGoodsUploadCount ((KeyValuePair<bool, GoodsUploadCountResponseModel> kv) => {
            if (kv.Key) {
                ModelInfo.CheckGoodsUploadName (delegate (KeyValuePair<bool, GoodsNameCheckResponseModel> kvpName) {
                    // Any false result from the name check is reported to the user as a name
                    // already in use, and the add is not attempted.
                    if (!kvpName.Key) {
                        Debug.Log ("该产品名字已存在，请修改名字后再上传");
                        Loading.Close ();
                        PopupManager.ShowTitleBtn ("该产品名字已存在，请修改名字后再上传", "明白", null);
                        _publishBtn.isEnabled = true;
                        return;
                    }

                    // Sends the trimmed name, category id, size and use id, the main texture, the
                    // price or 0 when empty, and the effect textures from AddProduct_AddEffect.
                    ModelInfo.AddGoodsToGoodsList (
                        (KeyValuePair<bool, GoodsAddResponseModel> keyValue) => {
                        Loading.Close ();
                        if (keyValue.Key) {
                            _isAddSuccess = true;
                            // The first button clears every field, including the effect images,
                            // back to its defaults so another product can be entered; the second
                            // leaves for the product view and refreshes it.
                            PopupManager.ShowTitleBtns ("产品发布成功", "继续上传", "结束上传", () => {
                            Debug.Log ("继续上传");
                            _name.value = string.Empty;
                            _RestAddBtn ();
                            _RestCategory ();
                            _RestSize ();
                            _RestUse ();
                            _RestPrice ();
                            AddProduct_AddEffect.instance.ClearEffectItem ();
                            _publishBtn.isEnabled = true;

                            }, () => {
                            Debug.Log ("ipad: " + UIManager.isIpad);
                            if (UIManager.isIpad) {
                                Ipad_ViewManager.Show (Ipad_ViewName.ProductView, 1f);
                                Ipad_ProductPanel.instance.RefreshList ();
                                // The scene product panel may not exist, so it is refreshed only
                                // when present.
                                if (null != Ipad_SceneProdPanel.instance) {
                                    Ipad_SceneProdPanel.instance.Refresh ();
                                }
                                Ipad_ViewManager.Delete (Ipad_ViewName.AddProduct);
                            } else {
                                ViewManager.ShowVertical (ViewName.ProductView);
                                ViewManager.ShowVertical (ViewName.ViewExchange);
                                ProductView.instance.RefreshProduct ();
                                    ViewManager.Delete (ViewName.AddProduct);
                            }
                            _publishBtn.isEnabled = true;

                            }, 1f, null);
                        } else {
                            Loading.Close ();
                            PopupManager.ShowTitleBtn (keyValue.Value.errmsg, "好的");
                            _publishBtn.isEnabled = true;
                        }
                    }, _name.value.Trim (), _categoryId.Trim (), _width.Trim (), _height.Trim (), _currentUseId.Trim(),
                        (Texture2D)_prodImage.mainTexture, string.IsNullOrEmpty (_price.value.Trim ()) ? "0" : _price.value.Trim (),
                        AddProduct_AddEffect.instance.effectList);
                },_name.value);

            } else {
                // The upload count request failed: its errmsg is shown, and the name check and add
                // are skipped.
                PopupManager.ShowTitleBtn (kv.Value.errmsg, "确认");
                Loading.Close ();
                _publishBtn.isEnabled = true;
            }


        });
    }

    /// <summary>
    /// Checks name, image, category, size and use in that order and stops at the first gap with one
    /// popup; price is optional. Category, size and use are judged by their labels, not their ids.
    /// </summary>
    bool _InfoComplete () {
        if (string.IsNullOrEmpty (_name.value.Trim ())) {
            PopupManager.ShowTitleBtn ("请在产品图上方处填写产品名称", "知道了");
            return false;
        }
        if (_prodImage.mainTexture == null || _prodImage.mainTexture == UIManager.defauleGray) {
            PopupManager.ShowTitleBtn ("请上传产品图片", "知道了");
            return false;
        }
        if (string.IsNullOrEmpty (_currentCatogory.text.Trim ())) {
            PopupManager.ShowTitleBtn ("请选择产品分类", "知道了");
            return false;
        }
        if (string.IsNullOrEmpty (_currentSize.text.Trim ())) {
            PopupManager.ShowTitleBtn ("请填写产品尺寸", "知道了");
            return false;
        }
        if (string.IsNullOrEmpty (_currentUse.text.Trim ())) {
            PopupManager.ShowTitleBtn ("请填写产品用途", "知道了");
            return false;
        }
        return true;

    }

    //iphoneX修改发布按钮的位置
    void _PublishBtnPos () {
        UISprite pubBtn = _publishBtn.GetComponent<UISprite> ();
        // Both anchors move by the same BottomSpace, so the button shifts without changing height;
        // ResetAnchors applies the new offsets.
        pubBtn.bottomAnchor.absolute += (int)UIManager.BottomSpace;
        pubBtn.topAnchor.absolute += (int)UIManager.BottomSpace;
        pubBtn.ResetAnchors ();
    }
}
