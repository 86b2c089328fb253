/*
 * Shows the button root once the scroll panel has moved at least 600 units up from its recorded
 * start height, and hides it below that. Start records the panel's position and clip offset.
 * ShowVsHide records them again each time it shows the object, so the 600-unit threshold is
 * measured from wherever the list sat at that moment. A click on the button stops the scroll view,
 * resets the items, restores the recorded offset and position, and then invokes backDel.
 */
using System;
using UnityEngine;

public class BackToTop : MonoBehaviour
{
    /// <summary>
    /// Invoked after the list has been returned to the top; may stay null.
    /// </summary>
    public Action backDel;

    [SerializeField]
    private GameObject _root;

    [SerializeField]
    private GameObject _btn;

    [SerializeField]
    private UIPanel _panel;

    [SerializeField]
    private WrapContent _list;

    private Vector3 _startPos;

    private Vector2 _startOff;

    private float _startPosY;

    private void Start()
    {
        // Without a panel there is nothing to measure, so no handlers are registered.
        if (null == _panel)
        {
            Debug.LogError("没有绑定Panel哦");
            return;
        }

        if (null == _root)
        {
            _root = transform.GetChild(0).gameObject;
        }
        _startPosY = _panel.transform.localPosition.y;
        _startPos = _panel.transform.localPosition;
        _startOff = _panel.clipOffset;

        _panel.onClipMove += _Switch; //裁剪事件

        // Visibility is checked again when the scroll view comes to rest, besides every clip move.
        _list.ScrollView.onStoppedMoving += delegate
        {
            var value = _panel.transform.localPosition.y - _startPosY;
            // Example: start y 100 and resting y 750 give 650, so the root is shown.
            _Switch(value >= 600);
        };

        if (null != _btn)
        {
            UIEventListener.Get(_btn).onClick += _OnBackToTop;
        }
    }

    //隐藏或显示
    public void ShowVsHide(bool isShow)
    {
        gameObject.SetActive(isShow);
        if (isShow)
        {
            _SetBtnStatus();
        }
    }

    private void _SetBtnStatus()
    {
        // Recording the start here makes the value on the next lines zero, so showing the object
        // always hides the root at first.
        _startPosY = _panel.transform.localPosition.y;
        _startPos = _panel.transform.localPosition;
        _startOff = _panel.clipOffset;

        var value = _panel.transform.localPosition.y - _startPosY;
        _Switch(value >= 600);
    }

    private void _OnBackToTop(GameObject g)
    {
        // Clicks while the list is still moving are ignored.
        if (_list.isMove)
        {
            return;
        }

        var uiScroll = _panel.transform.transform.GetComponent<UIScrollView>();
        uiScroll.forceStop = true;
        _Switch(false);
        _list.RestItemPos();
        _panel.clipOffset = _startOff;
        _panel.transform.localPosition = _startPos;
        uiScroll.ResetPosition();
        if (backDel != null)
        {
            backDel();
        }
    }

    private void _Switch(UIPanel panel)
    {
        var value = panel.transform.localPosition.y - _startPosY;
        _Switch(value >= 600);
    }

    private void _Switch(bool b)
    {
        // Skips SetActive when the root is already in the requested state.
        if (b == _root.activeSelf)
        {
            return;
        }
        _root.SetActive(b);
    }
}
