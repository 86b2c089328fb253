using UnityEngine;
using System;

using com.sytelor;


public class ShareTo : MonoBehaviour {
    /// <summary>
    /// Static handle set in Awake and cleared in OnDestroy. If several instances exist, the last
    /// one to awaken is the one stored, and it becomes null once that object is destroyed.
    /// </summary>
    public static ShareTo instance;

    void Awake() {
        instance = this;
    }

    void OnDestroy() {
        instance = null;
    }

    /// <summary>
    /// Texture kept for printing. It is set by Show(Texture2D) or by _SetQrCode, and _OnPrint
    /// refuses to print while it is null.
    /// </summary>
    Texture2D _qrcodeTex;

    [Header("显示关闭")]
    [SerializeField]
    ShowHideTween _showHide;
    [SerializeField]
    GameObject _cancel;
    [SerializeField]
    GameObject _bg;

    [Header("微信")]
    [SerializeField]
    GameObject _wechat;

    [Header("QQ")]
    [SerializeField]
    GameObject _qq;

    [Header("保存")]
    [SerializeField]
    GameObject _save;

    [Header("预览")]
    [SerializeField]
    GameObject _preview;
    [SerializeField]
    ShowHideTween _showHideQrCode;

    [Header("设置二维码图片")]
    [SerializeField]
    UITexture _qrcode;
    
    [Header("打印按钮")]
    [SerializeField]
    GameObject _print;

    /// <summary>
    /// Handlers are added with += on each assigned object, so every serialized reference must be
    /// set in the inspector. Cancel and background share one handler, which restores the preview.
    /// </summary>
    void Start() {
        UIEventListener.Get(_save).onClick += _OnSave;
        UIEventListener.Get(_print).onClick += _OnPrint;
        UIEventListener.Get(_wechat).onClick += _OnWechat;
        UIEventListener.Get(_qq).onClick += _OnQQ;
        UIEventListener.Get(_preview).onClick += _OnPreview;
        UIEventListener.Get(_cancel).onClick += _Hide;
        UIEventListener.Get(_bg).onClick += _Hide;
    }

    /// <summary>
    /// Stores the texture for a later print but does not put it on _qrcode. The displayed image
    /// only changes through _SetQrCode.
    /// </summary>
    public void Show(Texture2D qrcode) {
        _qrcodeTex = qrcode;
        _showHide.Show();
    }

    public void Show() {
        _showHide.Show();
    }

    /// <summary>
    /// Click handler for cancel and background. Besides hiding both tweens, it returns to
    /// auto-rotation and reopens the preview with its switch button and music. The parameterless
    /// _Hide used before printing does none of this.
    /// </summary>
    void _Hide(GameObject g) {
        AutoRotate.instance.SetToAutorotate();//切换到自动旋转
        _Hide();
        Preview.instance.ShowSwitchBtn();
        Preview.instance.Open();
        Preview.instance.OpenMusicInShare();
    }

    void _Hide() {
        _showHide.Hide();
        _HideQRCode();
    }

    /// <summary>
    /// Ignores the panorama that _OnSbumit passes back and shares UIManager.CurrentPanorama
    /// instead. If that is null, nothing happens, even after a successful upload.
    /// </summary>
    void _OnWechat(GameObject g) {
        _OnSbumit((pano) => {
            if (UIManager.CurrentPanorama == null) return;
            UIManager.CurrentPanorama.ShareToWeChat();
        });
    }

    void _OnQQ(GameObject g) {
        _OnSbumit((pano) => {
            if (UIManager.CurrentPanorama == null) return;
            UIManager.CurrentPanorama.ShareToQQ();
        });
    }

    /// <summary>
    /// Save flow: once _OnSbumit yields a panorama, its QR image is fetched. A null result triggers
    /// a second fetch on UIManager.CurrentPanorama. Either success writes the image to the album,
    /// shows the QR panel and stores the texture for printing.
    /// </summary>
    void _OnSave(GameObject g) {
        _OnSbumit((pano) => {
            if (pano == null) return;
            PopupManager.ShowLoading("正在获取二维码，请稍后……");
            pano.GetQRImage((tex) => {
                if (null != tex) {
                    // Loading is closed here only on success. On the null path it stays open until
                    // the fallback callback closes it.
                    Loading.Close();
                    UIManager.CurrentPanorama.ShareToAlbum(tex);
                    _ShowQRCode();
                    _SetQrCode(tex);
                    PopupManager.Prompt("图片已保存到本地相册");
                } else {
                    // Fallback fetch. Only this path reports a missing QR code, and on success it
                    // shows no saved prompt.
                    UIManager.CurrentPanorama.GetQRImage((tex1) => {
                        Loading.Close();
                        if (null == tex1) {
                            PopupManager.Prompt("没有二维码，请重新生成！");
                        } else {
                            UIManager.CurrentPanorama.ShareToAlbum(tex1);
                            _ShowQRCode();
                            _SetQrCode(tex1);
                        }
                    });
                }
            });
        });
    }
    /// <summary>
    /// The progress bar is created first so that the asset-opening progress values below have a bar
    /// to update.
    /// </summary>
    void _OnPreview(GameObject g) {
        if (LocalPanoramaModel.GetLast() == null) {
            PopupManager.ShowTitleBtn("全景数据有误，请联系官网人员", "好的", null);
        } else {
            _PreviewPano();
            LocalPanoramaModel.GetLast().OpenAsset((value)=> {
                PopupManager.progressBarValue = value;
            });
            Debug.Log("last isLocal = " + LocalPanoramaModel.GetLast().isUploaded);
        }
    }

    void _PreviewPano() {
        // Inside the progress-bar callback, products are loaded, and the room scene is swapped for
        // the full-shot preview. backDel is set so that leaving the preview closes the asset
        // before _FullShotToScene runs.
        PopupManager.ProgBar("正在打开全景", () => {
            LocalPanoramaModel.GetLast().GetProducts((list) => {
                ProgressBar.DestroyObj();
                ViewManager.ShowVertical(ViewName.FullShotPreview);
                ViewManager.Hide(ViewName.scene);
                AppConfig.RoomSceneMeshRoot.gameObject.SetActive(false);
                FullShotViewModel.instance.Open(list, LocalPanoramaModel.GetLast(), true);
                FullShotViewModel.instance.backDel = () => {
                    LocalPanoramaModel.GetLast().CloseAsset((f) => {
                        _FullShotToScene();
                    });
                };
            });
        }, 1);
    }

    /// <summary>
    /// 返回到场景中
    /// </summary>
    void _FullShotToScene() {
        // Undoes _PreviewPano: shows the scene again, reinitialises the preview, reactivates the
        // room mesh and deletes the preview view.
        ViewManager.ShowVertical(ViewName.scene);
        Preview.instance.InitView();
        AppConfig.RoomSceneMeshRoot.gameObject.SetActive(true);
        ViewManager.Delete(ViewName.FullShotPreview);
    }

    /// <summary>
    /// Resolves which panorama to act on and passes it to callback, uploading first when needed.
    /// With no local panorama, it passes CurrentPanorama, or null after a popup. An already
    /// uploaded local panorama passes CurrentPanorama. Otherwise, free slots trigger an upload.
    /// With no free slots, a tryout account first deletes one listed panorama. Any failure path
    /// shows a popup and never calls callback.
    /// </summary>
    void _OnSbumit(Action<PanoramaListItem> callback) {
        if (LocalPanoramaModel.GetLast() == null) {
            if (UIManager.CurrentPanorama != null) {
                if (callback != null) {
                    callback(UIManager.CurrentPanorama);
                }
            } else {
                PopupManager.ShowTitleBtn("请先生成一个全景吧", "好的", null);
                if (callback != null) {
                    callback(null);
                }
            }
        } else {
            Debug.Log("本地全景  ：  " + LocalPanoramaModel.GetLast().isUploaded);
            if (LocalPanoramaModel.GetLast().isUploaded) {
                Debug.LogError("全景应该已经上传过了，不应再次上传");
                if (callback != null) {
                    callback(UIManager.CurrentPanorama);
                }
            } else {
                PopupManager.ShowLoading("正在获取全景仓位，请稍后……");
                ModelInfo.GetPanoramaCount((kv) => {
                    if (kv.Key) {
                        // The remainder goes through _StrToInt, so a missing or non-numeric value
                        // counts as 0 and falls into the full-slots branch.
                        if (_StrToInt(kv.Value.remainder) > 0) {
                            PopupManager.ShowLoading("正在上传全景到云端，请稍后……");
                            LocalPanoramaModel.GetLast().Submit((item) => {
                                Loading.Close();
                                if (callback != null) {
                                    callback(item);
                                }
                            });
                        } else {
                            if (ModelManager.OnGetAccountType() == AccountType.Tryout) {
                                // The list request pulls one entry with "1", "1", and the first
                                // returned panorama (panoramas[0]) is deleted to make room for the
                                // upload.
                                ModelManager.OnGetPanoramaList(panoramas => {
                                    if (panoramas != null && panoramas.Count > 0) {
                                        // Loading is closed as soon as the delete returns, so the
                                        // following Submit runs without a loading indicator,
                                        // unlike the upload path above.
                                        ModelInfo.DeletePanorama((keyValue) => {
                                            Loading.Close();
                                            if (keyValue.Key) {
                                                LocalPanoramaModel.GetLast().Submit((item) => {
                                                    if (callback != null) {
                                                        callback(item);
                                                    }
                                                });
                                            } else {
                                                PopupManager.ShowTitleBtn("您的全景仓位已满，请到“我的-我的设计“，长按删除部分全景，或者购买仓位", "知道了", null);
                                            }
                                        }, panoramas[0].id);
                                    } else {
                                        Loading.Close();
                                        PopupManager.ShowTitleBtn("您的全景仓位已满，请到“我的-我的设计“，长按删除部分全景，或者购买仓位", "知道了", null);
                                    }

                                }, "1", "1", string.Empty);

                            } else {
                                Loading.Close();
                                PopupManager.ShowTitleBtn("您的全景仓位已满，请到“我的-我的设计“，长按删除部分全景，或者购买仓位", "知道了", null);
                            }
                        }
                    } else {
                        Loading.Close();
                        // On request failure, the server's errmsg is shown when present; otherwise
                        // a generic network message is shown.
                        string msg = string.IsNullOrEmpty(kv.Value.errmsg) ? "获取全景二维码失败，请检查您的网络。" : kv.Value.errmsg;
                        PopupManager.ShowTitleBtn(msg, "知道了", null);
                    }
                });
            }
        }
    }

    /// <summary>
    /// Returns 0 on any parse failure: "abc", null or an empty string give 0, while "3" gives 3.
    /// </summary>
    int _StrToInt(string s) {
        int i = 0;
        bool b = int.TryParse(s, out i);
        return b ? i : 0;
    }

    void _ShowQRCode() {
        _showHideQrCode.Show();
    }

    void _HideQRCode() {
        _showHideQrCode.Hide();
    }

    /// <summary>
    /// A null texture shows UIManager.defauleGray, but _qrcodeTex still becomes null, so printing
    /// stays blocked until a real texture arrives.
    /// </summary>
    void _SetQrCode(Texture2D tex) {
        _qrcodeTex = tex;
        if (null != tex) {
            _qrcode.mainTexture = tex;
        } else {
            _qrcode.mainTexture = UIManager.defauleGray;
        }
    }
    
    /// <summary>
    /// Printing is refused on the Windows player and when no QR texture is stored. Otherwise this
    /// panel is hidden without restoring the preview, and the texture is handed to PrintPanel.
    /// </summary>
    void _OnPrint(GameObject g) {
        if(Application.platform == RuntimePlatform.WindowsPlayer) {
            PopupManager.Prompt("打印功能只能在移动设备上使用");
            return;
        }
        if(null == _qrcodeTex) {
            PopupManager.Prompt("没有二维码，不可以打印");
            return;
        }
        _Hide();
        ViewManager.ShowVertical(ViewName.ShareTo_PrintQRCode);
        PrintPanel.instance.OnShow(_qrcodeTex);
        Debug.Log("点击打印按钮");
    }
}
