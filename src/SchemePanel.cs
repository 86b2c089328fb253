/*
 * Runs the scheme-list panel. Open hides Preview, forces landscape and plays the show tweens. When
 * the alpha tween finishes, _TweenFinish fills the slots through _InitScheme after a show, or
 * deactivates the root and restores autorotation after a hide. The name-input and hint sub-panels
 * follow the same pattern: opening sets a flag and plays tweens forward, closing clears it and
 * plays them backward, and the finish handler deactivates the sub-panel only if the flag is still
 * false. SchemeItem reaches the panel through the static instance to close it or to request a
 * name.
 */
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;
using UnityEngine.UI;

public class SchemePanel : MonoBehaviour {

    public static SchemePanel instance;

    [SerializeField]
    private GameObject _root;
    [SerializeField]
    private List<SchemeItem> _schemeList;
    [SerializeField]
    private GameObject _waht;
    /// <summary>
    /// Slot count for primary accounts, parsed from GetPaveSchemeCount. It keeps its previous value
    /// (initially 0) when the request fails and becomes 0 when parsing fails, in which case no
    /// slots are shown.
    /// </summary>
    private int _postion;
    [SerializeField]
    private Transform _texParent;
    [SerializeField]
    private UISprite _texSp;
    private UIGrid _mGrid;

    [Header("输入方案名称面板")]
    [SerializeField]
    private GameObject _inputPanel;
    [SerializeField]
    private TweenAlpha _inputTweenA;
    [SerializeField]
    private TweenScale _intutTweenS;
    [SerializeField]
    private UIInput _input;
    [SerializeField]
    private GameObject _confirm;
    [SerializeField]
    private GameObject _cancel;

    /// <summary>
    /// Receives the entered name. OpenInput replaces it even when the input panel is already open.
    /// </summary>
    private System.Action<string> _confirmDel;
    private bool _isOpenInput;

    [Header("提示面板")]
    [SerializeField]
    private GameObject _hintPanel;
    [SerializeField]
    private TweenAlpha _hintTweenA;
    [SerializeField]
    private TweenScale _hintTweenS;
    [SerializeField]
    private GameObject _hintClose;

    private bool _isOpenHint;

    [Header("面板显示隐藏")]
    [SerializeField]
    private TweenAlpha _tweenA;
    [SerializeField]
    private TweenScale _tweenS;
    [SerializeField]
    private TweenPosition _tweenP;
    [SerializeField]
    private GameObject _close;

    private bool _isOpen;
    /// <summary>
    /// Stays true until the first list callback arrives, and selects the first-time setup path in
    /// _InitScheme.
    /// </summary>
    private bool _isStart = true;
    private bool _isPrimary;
    private bool _isShowedproduct;

    List<PaveSchemeListItem> _schemeDataList = new List<PaveSchemeListItem>();

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(_close).onClick += Close;
        EventDelegate.Add(_tweenA.onFinished, _TweenFinish);
        _AddEvent();
        _HintAddEvent();
    }

    /// <summary>
    /// On the first fill, a non-primary account hides the hint trigger, moves the strip and shows
    /// one slot per existing scheme. A primary account first fetches the allowed count, then shows
    /// that many slots, binding schemes in order and leaving the rest empty. For example, a count
    /// of 5 with 3 schemes binds slots 0–2 and sets 3–4 to null. Later fills rebind slots for
    /// primary accounts only, without resizing. _schemeList must hold at least as many items as the
    /// slots shown.
    /// </summary>
    private void _InitScheme(bool isPrimary, List<PaveSchemeListItem> schemeList)
    {
        if (_isStart)
        {
            if (!isPrimary)
            {
                _texParent.localPosition = new Vector3(0, 421, 0);
                _waht.SetActive(false);
                AppConfig.CurrentRoomSceneInstance.GetPaveSchemeList(list =>
                {
                    // The flag clears only when the list arrives, so reopening before then repeats
                    // the first-time setup.
                    _isStart = false;
                    int count = list.Count;
                    _SetTexBgWidth(count, 48);
                    for (int i = 0; i < count; i++)
                    {
                        _schemeList[i].InfoSet(list[i]);
                    }
                });
            }
            else
            {
                ModelInfo.GetPaveSchemeCount(kv =>
                {
                    if (kv.Key)
                    {
                        int.TryParse(kv.Value.number, out _postion);
                    }
                    _SetTexBgWidth(_postion, 108);
                    AppConfig.CurrentRoomSceneInstance.GetPaveSchemeList(list =>
                    {
                        _isStart = false;
                        int count = list.Count;
                        for (int i = 0; i < _postion; i++)
                        {
                            if (i < count)
                            {
                                _schemeList[i].InfoSet(list[i]);
                            }
                            else
                            {
                                _schemeList[i].InfoSet(null);
                            }
                        }
                    });
                }, false);
            }
            return;
        }
        if (isPrimary)
        {
            AppConfig.CurrentRoomSceneInstance.GetPaveSchemeList(list =>
             {
                 int count = list.Count; //已有方案数
                 if (isPrimary)
                 {
                     for (int i = 0; i < _postion; i++)
                     {
                         if (i < count)
                         {
                             _schemeList[i].InfoSet(list[i]);
                         }
                         else
                         {
                             _schemeList[i].InfoSet(null);
                         }
                     }
                 }
                 else
                 {
                     _SetTexBgWidth(count, 48);
                     for (int i = 0; i < count; i++)
                     {
                         _schemeList[i].InfoSet(list[i]);
                     }
                 }
             });
        }
    }

    /// <summary>
    /// Looks up the UIGrid on _texParent on first use and caches it.
    /// </summary>
    private UIGrid _grid
    {
        get
        {
            if (null == _mGrid)
            {
                _mGrid = _texParent.GetComponent<UIGrid>();
            }
            return _mGrid;
        }
    }
    
    private void _SetTexBgWidth(int num, int width = 0)
    {
        // Width is num cells plus 10 px padding plus the extra width. For example, 3 slots with
        // cellWidth 200 and extra 48 give 658.
        _texSp.width = (int)(num * _grid.cellWidth + 10f) + width;
        // Activates slots below num and deactivates the rest; Reposition then lays out only the
        // active ones.
        for (int i = 0, imax = _schemeList.Count; i < imax; i++)
        {
            if (i < num)
            {
                _schemeList[i].gameObject.SetActive(true);
            }
            else
            {
                _schemeList[i].gameObject.SetActive(false);
            }
        }
        _grid.Reposition();
    }

    #region 保存预览图片事件
    private void _AddEvent()
    {
        UIEventListener.Get(_confirm).onClick += _OnConfirm;
        UIEventListener.Get(_cancel).onClick += _OnCancel;
        EventDelegate.Add(_inputTweenA.onFinished, _HideInput);
    }

    private void _OnConfirm(GameObject g)
    {
        // The tweens only start here, so _input.value still holds the typed text when the callback
        // reads it.
        _CloseInput();
        if (null != _confirmDel)
        {
            _confirmDel(_input.value);
        }
    }

    private void _OnCancel(GameObject g)
    {
        _CloseInput();
    }

    public void OpenInput(string oName, System.Action<string> confirmDel)
    {
        _confirmDel = confirmDel;
        // When the panel is already open, only the callback changes and the typed text is kept.
        if (_isOpenInput)
        {
            return;
        }
        _input.value = oName;
        _isOpenInput = true;
        _inputPanel.SetActive(true);
        _inputTweenA.Play(true);
        _intutTweenS.Play(true);
    }

    private void _CloseInput()
    {
        if (!_isOpenInput)
        {
            return;
        }
        _isOpenInput = false;
        _inputTweenA.Play(false);
        _intutTweenS.Play(false);
    }

    /// <summary>
    /// Runs whenever the alpha tween finishes, including after the open animation; the flag check
    /// keeps the panel active in that case.
    /// </summary>
    private void _HideInput()
    {
        if (!_isOpenInput)
        {
            _inputPanel.SetActive(false);
        }
    }
    #endregion

    #region 第一次保存预览提示

    private void _HintAddEvent()
    {
        UIEventListener.Get(_waht).onClick += _OpenHint;
        UIEventListener.Get(_hintClose).onClick += _CloseHint;
        EventDelegate.Add(_hintTweenA.onFinished, _HideHint);
    }

    private void _OpenHint(GameObject g)
    {
        if (_isOpenHint)
        {
            return;
        }

        // The hint is shown in landscape, and _HideHint returns to autorotation after the close
        // tween.
        AutoRotate.instance.SetToLandscape();
        _hintPanel.SetActive(true);
        _isOpenHint = true;
        _hintTweenA.Play(true);
        _hintTweenS.Play(true);
    }

    private void _CloseHint(GameObject g)
    {
        if (!_isOpenHint)
        {
            return;
        }
        _isOpenHint = false;
        _hintTweenA.Play(false);
        _hintTweenS.Play(false);
    }

    private void _HideHint()
    {
        if (!_isOpenHint)
        {
            _hintPanel.SetActive(false);

            AutoRotate.instance.SetToAutorotate();
        }
    }
    #endregion

    #region 显示隐藏
    /// <summary>
    /// Ignored while the panel is open. The list is bound only after the show tweens finish, not
    /// here.
    /// </summary>
    public void Open(bool isPrimary, List<PaveSchemeListItem> schemeList)
    {
        if (_isOpen)
        {
            return;
        }
        _root.SetActive(true);
        _CloseOrderPanel();
        _isPrimary = isPrimary;
        _schemeDataList = schemeList;
        _isOpen = true;
        _tweenA.Play(true);
        _tweenP.Play(true);
        _tweenS.Play(true);
    }

    /// <summary>
    /// Overload matching the UIEventListener click signature, used by the close button.
    /// </summary>
    public void Close(GameObject g)
    {
        Close();
    }

    public void Close()
    {
        if (!_isOpen)
        {
            return;
        }
        _isOpen = false;
        _tweenA.Play(false);
        _tweenP.Play(false);
        _tweenS.Play(false);
        // Preview reopens at the start of the hide animation, while autorotation is restored only
        // when the animation finishes.
        _ShowOrderPanel();
    }

    /// <summary>
    /// The same alpha tween fires on both show and hide, and _isOpen tells which one finished.
    /// </summary>
    private void _TweenFinish()
    {
        if (_isOpen)
        {
            _InitScheme(_isPrimary, _schemeDataList);
        }
        else
        {
            _root.SetActive(false);
            AutoRotate.instance.SetToAutorotate();
        }
    }
    #endregion

    private void _CloseOrderPanel()
    {
        Preview.instance.Close();
        AutoRotate.instance.SetToLandscape();
    }

    private void _ShowOrderPanel()
    {
        Preview.instance.Open();
    }
}
