using UnityEngine;
using System;
using System.Collections.Generic;
using com.sytelor;

/// <summary>
/// 弹窗管理：提示、加载、对话框、进度条、裁剪图片
/// 弹窗预制件都在 AppConfig.PopupsResourcesDirectory 下
/// </summary>
public class PopupManager : MonoBehaviour
{
    public enum IconName
    {
        Icon_Success,
    }

    /// <summary>
    /// 当前显示的提示
    /// </summary>
    public static PopupPrompt _prompt;

    static List<GameObject> _popups = new List<GameObject>();
    static GameObject _box;

    /// <summary>
    /// A popup without a parent goes under the root of the current layout.
    /// </summary>
    static Transform _root
    {
        get { return UIManager.isIpad ? Ipad_ViewManager.RootTrans : ViewManager.verticalRoot; }
    }

    static T _Inst<T>(string name, Transform parent = null, float scale = 1f) where T : Component
    {
        Transform pre = Resources.Load<Transform>(AppConfig.PopupsResourcesDirectory + name);
        if (null == pre)
        {
            Debug.Log("可能是预制件的名称与不对 ： " + name);
            return null;
        }
        Transform t = Instantiate(pre);
        t.parent = null != parent ? parent : _root;
        t.localScale = Vector3.one * scale;
        t.localPosition = Vector3.zero;
        _popups.RemoveAll(g => g == null);
        _popups.Add(t.gameObject);
        return t.GetComponent<T>();
    }

    #region 提示
    public static void Prompt(string content, float time = 2f, float scale = 1f, bool isMask = false, Transform parent = null, float y = 0f)
    {
        if (null != _prompt)
        {
            _prompt.Hide();
        }
        _prompt = _Inst<PopupPrompt>("Prompt", parent, scale);
        if (null != _prompt)
        {
            _prompt.Show(content, time, isMask, y);
        }
    }

    public static void ShowLogoContent(string content, IconName icon, Color color, float time = 2f, Action callback = null)
    {
        PopupDialog d = _Inst<PopupDialog>("LogoContent");
        if (null == d)
        {
            return;
        }
        d.SetContent(content, color);
        d.SetIcon(icon.ToString());
        d.CloseAfter(time, callback);
    }
    #endregion

    #region 加载
    public static void ShowLoading(string content, bool isMask = false, float y = -15f, float scale = 1f, Transform parent = null)
    {
        Loading loading = Loading.instance;
        if (null == loading)
        {
            loading = _Inst<Loading>("Loading", parent, scale);
            if (null == loading)
            {
                return;
            }
        }
        loading.gameObject.SetActive(true);
        loading.Show(content, isMask, y);
    }

    /// <summary>
    /// With text the loading shows it for time seconds before it closes; without text it closes at
    /// once. The callback runs after the close.
    /// </summary>
    public static void CloseLoading(string content = "", float time = 1f, Action callback = null)
    {
        if (null != Loading.instance)
        {
            Loading.instance.Close(content, time, callback);
            return;
        }
        if (!string.IsNullOrEmpty(content))
        {
            Prompt(content, time);
        }
        if (null != callback)
        {
            callback();
        }
    }

    /// <summary>
    /// 暂时隐藏或重新显示加载
    /// </summary>
    public static void SwitchLoading(bool isShow)
    {
        if (null != Loading.instance)
        {
            Loading.instance.gameObject.SetActive(isShow);
        }
    }

    /// <summary>
    /// 下拉刷新时挡住操作
    /// </summary>
    public static void ShowBox()
    {
        if (null != _box)
        {
            return;
        }
        Transform t = _Inst<Transform>("Box");
        if (null != t)
        {
            _box = t.gameObject;
        }
    }

    public static void CloseBox()
    {
        if (null != _box)
        {
            Destroy(_box);
            _box = null;
        }
    }
    #endregion

    #region 对话框
    public static void ShowTitleBtn(string title, string btn = "知道了", Action callback = null, float scale = 1f, Transform parent = null, bool isMask = true, bool isLeft = false)
    {
        PopupDialog d = _Inst<PopupDialog>("TitleBtn", parent, scale);
        if (null == d)
        {
            return;
        }
        d.SetTitle(title, isLeft);
        d.SetMask(isMask);
        d.SetBtn(btn, callback);
    }

    public static void ShowTitleBtns(string title, string yes, string no, Action yesCallback, Action noCallback = null, float scale = 1f, Transform parent = null)
    {
        PopupDialog d = _Inst<PopupDialog>("TitleBtns", parent, scale);
        if (null == d)
        {
            return;
        }
        d.SetTitle(title);
        d.SetBtns(yes, no, yesCallback, noCallback);
    }

    public static void ShowTitleContentBtn(string title, string content, string btn, Action callback = null, float scale = 1f, Transform parent = null)
    {
        PopupDialog d = _Inst<PopupDialog>("TitleContentBtn", parent, scale);
        if (null == d)
        {
            return;
        }
        d.SetTitle(title);
        d.SetContent(content);
        d.SetBtn(btn, callback);
    }

    public static void ShowTitleContentBtns(string title, string content, string yes, string no, Action yesCallback, Action noCallback = null, float scale = 1f)
    {
        PopupDialog d = _Inst<PopupDialog>("TitleContentBtns", null, scale);
        if (null == d)
        {
            return;
        }
        d.SetTitle(title);
        d.SetContent(content);
        d.SetBtns(yes, no, yesCallback, noCallback);
    }

    public static void ShowTitleIconContentBtns(string title, string content, string yes, string no, Action yesCallback, Action noCallback = null)
    {
        PopupDialog d = _Inst<PopupDialog>("TitleIconContentBtns");
        if (null == d)
        {
            return;
        }
        d.SetTitle(title);
        d.SetContent(content);
        d.SetBtns(yes, no, yesCallback, noCallback);
    }

    /// <summary>
    /// content is the input's hint text; inputSet may fill or configure the input before it shows.
    /// The confirm callback gets the typed text.
    /// </summary>
    public static void ShowTitleInputContentBtns(string title, string content, string yes, string no, Action<string> yesCallback, Action noCallback = null, float scale = 1f, Action<UIInput> inputSet = null)
    {
        PopupDialog d = _Inst<PopupDialog>("TitleInputContentBtns", null, scale);
        if (null == d)
        {
            return;
        }
        d.SetTitle(title);
        d.SetInput(content, inputSet);
        d.SetBtns(yes, no, () =>
        {
            if (null != yesCallback)
            {
                yesCallback(d.inputValue);
            }
        }, noCallback);
    }
    #endregion

    #region 进度条
    /// <summary>
    /// 进度条；到 1 时调用 finish，没有 finish 时进度条自己关闭
    /// </summary>
    public static void ProgBar(string content, Action finish = null, float scale = 1f)
    {
        ProgressBar.DestroyObj();
        ProgressBar bar = _Inst<ProgressBar>("ProgressBar", null, scale);
        if (null != bar)
        {
            bar.Show(content, finish);
        }
    }

    public static float progressBarValue
    {
        set
        {
            if (null != ProgressBar.instance)
            {
                ProgressBar.instance.value = value;
            }
        }
    }
    #endregion

    public static void ShowClipImage(Texture2D image, Action<Texture2D> callback)
    {
        ClipImagePanel.DestroyObj();
        ClipImagePanel panel = _Inst<ClipImagePanel>("ClipImagePanel");
        if (null == panel)
        {
            return;
        }
        panel.getImageBack = callback;
        panel.Open(image);
    }

    /// <summary>
    /// 删除所有弹窗（切换布局时）
    /// </summary>
    public static void DestroyAll()
    {
        for (int i = 0; i < _popups.Count; i++)
        {
            if (null != _popups[i])
            {
                Destroy(_popups[i]);
            }
        }
        _popups.Clear();
        _prompt = null;
        _box = null;
        Loading.instance = null;
        ProgressBar.instance = null;
    }
}
