/*
 * Shows the current paving style's name and thumbnail in a panel that slides in and out with a
 * position tween, and opens the paving list when tapped. Open activates the root and plays the
 * tween forward, and Close plays it in reverse. The tween's finish callback hides the root only
 * when the panel is closed, so one callback serves both directions. CurrentPaveingSet stores the
 * model, shows a gray placeholder and asks for the thumbnail, then passes the model to the pass
 * panel. It also starts a half-second retry loop that asks for the thumbnail again while the
 * placeholder is still showing.
 */
using UnityEngine;
using com.sytelor;
using System;

public class CurrentPaveGroup : MonoBehaviour {

    public static CurrentPaveGroup instance;
    [SerializeField] private TweenPosition _currentPaveGroupTween;
    [SerializeField] private GameObject _openPaveCategory;
    // DefaulPane
    [SerializeField] private UILabel _paveName;
    [SerializeField] private UITexture _paveImage;
    [SerializeField] private UISprite _arrow;

    [SerializeField] private GameObject _root;

    private bool _mHasMorePave;
    /// <summary>
    /// Setting this also turns the arrow sprite on or off, so the arrow shows exactly when more
    /// styles can be picked; taps on the panel are ignored while it is false.
    /// </summary>
    public bool _hasMorePave {
        get { return _mHasMorePave; }
        set {
            _mHasMorePave = value;
            _arrow.enabled = value;
        }
    }
    private bool _isOpen;
    private void Awake() {
        instance = this;
    }

    private void OnDestroy() {
        instance = null;
    }
    // Use this for initialization
    void Start () {
        // Registered once; it runs after both forward and reverse plays, and _Close tells them
        // apart by _isOpen.
        EventDelegate.Add(_currentPaveGroupTween.onFinished, _Close);

        UIEventListener.Get(_openPaveCategory).onClick += _OnOpenPaveCategory;
        if (UIManager.isIphoneX) {
            // On iPhone X layouts the tween's open position moves to x = -290.
            _currentPaveGroupTween.to = new Vector3(-290, 0, 0);
        }
    }

    public void Open () {
        if (_isOpen) { return; }

        // The root is made active before the tween plays, so the slide-in runs on a visible
        // object.
        _root.SetActive(true);
        _isOpen = true;
        _currentPaveGroupTween.Play(true);
    }

    public void Close () {
        if (!_isOpen) { return; }

        _isOpen = false;
        _currentPaveGroupTween.Play(false);
    }

    private void _Close () {
        // After an Open the flag is true and the root stays active; after a Close it is
        // deactivated.
        if (!_isOpen) {
            _root.SetActive(false);
        }
    }

    /// <summary>
    /// The latest model shown. Image callbacks compare against it, so a thumbnail that arrives
    /// after the model has been replaced is dropped.
    /// </summary>
    private PavingTypeItem _model;
    // 当前默认铺贴方式初始化 ： 
    public void CurrentPaveingSet (PavingTypeItem model, bool _isNewtUse = true) {
        // 第一次初始化
        if (model == null) {
            // A null model only shows a prompt; the previous name, image and model stay as they
            // were.
            PopupManager.Prompt("没有默认的铺贴样式，请选择一个，或更新数据再重试！", 2f, 1f, false, null, 0f);
            return;
        }
        _model = model;
        _paveName.text = model.name;
        _paveImage.mainTexture = UIManager.defauleGray;
        // For example, if model A's thumbnail arrives after B was set, _model is B, so A's image
        // is not drawn over B's.
        model.GetImage((Texture2D tex) => {
            if (tex != null && _model == model) {
                _paveImage.mainTexture = tex;
            }
        }, PavingType.Thumbnail, 1);
        PavePassPanel.instance.PassListSet(model, ProductForExperience.current, _isNewtUse);
        _InvokeGetCurrentPave();
    }
    /// <summary>
    /// Overload for callers that already have the thumbnail: it is shown directly, and no load or
    /// retry loop is started.
    /// </summary>
    public void CurrentPaveingSet(PavingTypeItem model, Texture2D image, bool _isNewtUse = true)
    {
        // 第一次初始化
        if (model == null)
        {
            PopupManager.Prompt("没有默认的铺贴样式，请选择一个，或更新数据再重试！", 2f, 1f, false, null, 0f);
            return;
        }
        _model = model;
        _paveName.text = model.name;
        _paveImage.mainTexture =image;
        PavePassPanel.instance.PassListSet(model, ProductForExperience.current, _isNewtUse);
    }
    private void _InvokeGetCurrentPave () {
        // Invoked by method name, so renaming _GetPaveAgin breaks the retry.
        Invoke("_GetPaveAgin", 0.5f);
    }
    private void _GetPaveAgin () {
        // Retries only while the texture is null or still the gray placeholder. The next check is
        // queued before the request, so the loop goes on every 0.5 s and ends on the first check
        // that finds a real texture or a null model.
        if (_paveImage.mainTexture == null || _paveImage.mainTexture == UIManager.defauleGray) {
            if (_model != null) {
                _InvokeGetCurrentPave();
                // A local copy is captured so the callback can tell whether _model changed while
                // loading.
                PavingTypeItem model = _model;
                model.GetImage((Texture2D tex) => {
                    if (tex != null && _model == model) {
                        _paveImage.mainTexture = tex;
                    }
                }, PavingType.Thumbnail, 1);
            }
        }
    }
    // 打开铺贴模式列表
    private void _OnOpenPaveCategory (GameObject g) {
        // Every tap highlights the name and arrow and opens the paving panel, but the category
        // list is rebuilt only when the product's goods_use differs from the value stored at the
        // last rebuild.
        if (!_hasMorePave) { return; }
        _paveName.color = UIManager.Select;
        _arrow.color = UIManager.Select;
        PavePanel.instance.Open();
        string _uses = ProductForExperience.current.goods_use;
        if (_uses.Equals(_lastDefaulPaveType)) {
            return;
        }
        _lastDefaulPaveType = _uses;
        PaveCategoryPanel.instance.InstPaveCategory(ProductForExperience.current);
    }
    private string _lastDefaulPaveType = string.Empty;
    /// <summary>
    /// Puts back the white colour that was replaced by the highlight when the list was opened.
    /// </summary>
    public void RestPaveCategory () {
        _paveName.color = Color.white;
        _arrow.color = Color.white;
    }
}
