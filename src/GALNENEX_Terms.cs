/*
 * Shows the user service agreement, fetched from `ModelInfo.GetUserAgreement` on start, with a
 * fixed fallback text if the request fails. Back runs the static `backEvent` when one is set, or
 * else returns to the login view, and then deletes this view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using com.sytelor;

public class GALNENEX_Terms : MonoBehaviour {
    /// <summary>
    /// Static and never cleared here, so a handler set by one caller is still used on later
    /// openings.
    /// </summary>
    public static System.Action backEvent;

    [SerializeField] private GameObject _back; //返回按钮
    [SerializeField] private UILabel _title; //标题文本
    [SerializeField] private UILabel _content; //内容文本
    [SerializeField] private UIScrollView _scroll; //内容的滚动组件

    void Start()
    {
        UIEventListener.Get(_back).onClick += _OnBack;

        _Test();
    }

    void _OnBack(GameObject g)
    {
        if (null != backEvent)
        {
            backEvent();
        }
        else
        {
            ViewManager.ShowVertical(ViewName.My_Login, 1f);
        }
        ViewManager.Delete(ViewName.GALNENEX_Terms);
    }

    //设置标题
    void _SetTitle(string s)
    {
        _title.text = s;
    }

    //设置内容文本
    void _SetContent(string s)
    {
        _content.text = s;
        // Scrolls back to the top after new text is set.
        _scroll.ResetPosition();
    }

    void _Test()
    {
        _SetTitle("买砖宝用户服务条款");

        // The title is shown immediately; the content appears only when the request returns.
        ModelInfo.GetUserAgreement((KeyValuePair<bool, UserAgreementResponseModel> kv) => 
        {
            if (kv.Key)
            {
                _SetContent(kv.Value.content);
            }
            else
            {
                _SetContent("暂时数据缺失，请检查您的网络\n或者直接找官方了解。\n联系电话：000-00000000");
            }
        }, false);
    }
}
