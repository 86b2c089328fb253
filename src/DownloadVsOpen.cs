/*
 * Shows a panel for opening a room scene. InfoSet stores the room, resets the progress bar and
 * plays the alpha tween forward. When that tween finishes, a room already downloaded opens
 * straight away; otherwise the panel waits until SetProgress reaches 1 and then plays the tween
 * back. Opening loads the scene object and, unless isFoceQuit is set, shows the scene view with a
 * back action that returns to the design views. OnClose hides everything and resets the progress
 * and the current scene name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

/// <summary>
/// 打开 下载场景
/// </summary>
public class DownloadVsOpen : MonoBehaviour
{
    public static DownloadVsOpen instance;
    [SerializeField]
    GameObject _root;

    [SerializeField]
    GameObject _close;

    [SerializeField]
    UISlider _progress;

    [SerializeField]
    TweenPosition _tweenP;

    [SerializeField]
    TweenAlpha _tweenA;

    [SerializeField]
    UIPanel _panel;

    [SerializeField]
    OpenSceneProgress _openSceneProgress;

    [SerializeField]
    ShowCloseLoadBtn _showCloseBtn;
    GameObject _mClosePObj;
    /// <summary>
    /// Cached on first use. OnOffCloseBtn toggles this parent, so the close button hides together
    /// with its siblings.
    /// </summary>
    GameObject _closePObj {
        get {
            if (null == _mClosePObj)
            {
                _mClosePObj = _close.transform.parent.gameObject;
            }
            return _mClosePObj;
        }
    }

    /// <summary>
    /// 是否开启关闭按钮
    /// </summary>
    public bool OnOffCloseBtn
    {
        set
        {
            _closePObj.SetActive(value);
        }
    }

    RoomSceneListItem _roomModel;
    /// <summary>
    /// Set from InfoSet's finishLoad and cleared before loading starts. The tween's finish event
    /// therefore starts a load at most once per InfoSet, even though the event also fires when the
    /// tween plays back.
    /// </summary>
    bool _isTweenFinish = true;

    Vector3 _startPos;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }
    void Start()
    {
        UIEventListener.Get(_close).onClick += _OnClose;
        EventDelegate.Add(_tweenA.onFinished, _OnTweenFinish);
    }

    public void InfoSet(RoomSceneListItem model, SceneImage item,bool finishLoad)
    {
        UIManager.curSceneName = model.code;
        _panel.alpha = 0;
        _root.SetActive(true);
        _roomModel = model;
        _progress.value = 0;
        _showCloseBtn.Open();
        _tweenA.ResetToBeginning();
        _tweenA.Play(true);
        _isTweenFinish = finishLoad;
    }

    void _OnTweenFinish()
    {
        if (!_isTweenFinish)
        {
            return;
        }
        if (SearchPanel.instance != null)
        {
            SearchPanel.instance.Hide();
        }
        
        PopupManager.ShowLoading("场景加载中，请稍候……", true, -15f, 1f);
        _isTweenFinish = false;
        if (_roomModel.IsDownLoad())
        {
            _OpenRoomScene();
        }
        else
        {
            // Leaving _downFinish false lets the first SetProgress value of 1 or more play the
            // tween back, once.
            _downFinish = false;
        }
    }
    void _OnClose(GameObject g)
    {
        OnClose();
    }

    public void OnClose()
    {
        UIManager.curSceneName = "-1";
        _showCloseBtn.Close();
        _progress.value = 0;
        _panel.alpha = 0;
        _root.SetActive(false);
        Loading.Close();
        SceneImage.isClickScene = false;
    }

    public void SetProgress(float f)
    {
        _SetProgress(f);
    }
    bool _downFinish = false;
    /// <summary>
    /// For example, 0.5 only moves the bar. 1.0 also plays the tween back and sets _downFinish, so
    /// a later 1.0 only moves the bar.
    /// </summary>
    void _SetProgress(float f)
    {
        _progress.value = f;
        if (f >= 1 && !_downFinish)
        {
            _downFinish = true;
            _OpenSceneView();
        }
    }

    /// <summary>
    /// A null scene object closes the panel. Otherwise the loading popup and the close button are
    /// closed, and the tween plays back.
    /// </summary>
    void _OpenRoomScene()
    {
        _downFinish = true;
        if (_roomModel != null)
        {
            UIManager.SetFPS(30);
            _roomModel.OpenRoomScene((GameObject g)=> {
                
                
                if (g == null)
                {
                    OnClose();
                    return;
                }
                Loading.Close();
                _tweenA.Play(false);
                _showCloseBtn.Close();
                UIManager.Debug("11 打开场景强退： "+ isFoceQuit);
                // A forced quit requested during loading destroys the loaded object and unloads
                // unused assets instead of showing the scene. The flag is cleared so the next open
                // is unaffected.
                if (isFoceQuit)
                {
                    Destroy(g);
                    Resources.UnloadUnusedAssets();
                    isFoceQuit = false;
                }
                else
                {
                    ViewManager.ShowVertical(ViewName.scene, 1f);
                    Preview.instance.InitView();
                    Preview.instance.SetMusicStatus();
                    StartCoroutine(_HideView());

                    Preview.instance.backEvent = delegate () {
                        ViewManager.ShowVertical(ViewName.Design, 1f);
                        ViewManager.ShowVertical(ViewName.ViewExchange, 1f);
                        ViewManager.Hide(ViewName.scene);
                        SceneImage.RefreshUse();
                    };
                }
                
            });
        }
        
    }

    public bool isFoceQuit { get; set; }

    /// <summary>
    /// After 0.2 s the design, search and exchange views are hidden and the progress resets. If a
    /// forced quit was set during the wait, nothing is hidden and the flag is cleared.
    /// </summary>
    IEnumerator _HideView()
    {
        yield return new WaitForSeconds(0.2f);
        UIManager.Debug("22 打开场景强退： " + isFoceQuit);
        if (!isFoceQuit) {
            ViewManager.Hide(ViewName.Design);
            RestProgress();
            ViewManager.Hide(ViewName.SearchPanel);
            ViewManager.Hide(ViewName.ViewExchange);
        }
        else
        {
            isFoceQuit = false;
        }
    }

    /// <summary>
    /// Only plays the tween back and closes the close button. It opens no scene.
    /// </summary>
    void _OpenSceneView()
    {
        _downFinish = true;
        Debug.Log("置空进度条回调");
        if (_roomModel != null)
        {
            _tweenA.Play(false);
            _showCloseBtn.Close();
        }
    }
    public void RestProgress()
    {
        _progress.value = 0;
        Resources.UnloadUnusedAssets();
    }

    public void TweenReverse()
    {
        _tweenA.PlayReverse();
        _showCloseBtn.Close();
    }


}
