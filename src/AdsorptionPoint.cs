/*
 * Steers an NGUI center-on-child component by watching a scroll view. Start subscribes to
 * drag-finished, momentum and clip-move events, then sets the rightmost stop from the item count.
 * _OnMove compares the drag direction and the panel x against -200 and rightDis, and sets
 * isDefault and isFront to pick the snap target. _DragFinish records whether the panel has passed
 * the end of the strip. While that flag is set, _OnMove no longer switches the default snap back
 * on.
 */
using UnityEngine;

public class AdsorptionPoint : MonoBehaviour
{


    [SerializeField]
    UICenterOnChild _centerChild;
    [SerializeField]
    UIPanel _panel;
    [SerializeField]
    UIScrollView _scroll;
    Transform _panelTrans;
    float _moveX;
    float _panelX;
    /// <summary>
    /// Static, so the value from the most recent SetRightDis call is shared by every instance.
    /// </summary>
    public static float rightDis { get; set; }
    bool _isFinish;
    int _itemCount = 3;

    void Start()
    {
        _scroll.onDragFinished += _DragFinish;
        _panelTrans = _panel.transform;
        // This overrides the field's initial 3, so Start always sets rightDis to -777.
        _itemCount = 4;
        SetRightDis(_itemCount);
        _panel.onClipMove += _OnMove;
        _scroll.onMomentumMove += _DragFinish;
    }

    void _OnMove(UIPanel panel)
    {
        _moveX = _scroll.moveValue.x;

        _panelX = _panelTrans.localPosition.x;

        if (_moveX > 0 && _panelX > -200)
        {
            _centerChild.isDefault = false;
            _centerChild.isFront = true;
        }
        else if (_moveX < 0 && _panelX < rightDis)
        {
            _centerChild.isDefault = false;
            _centerChild.isFront = false;
        }
        else
        {
            if (!_isFinish)
            {
                _centerChild.isDefault = true;
            }
        }
    }

    /// <summary>
    /// 设置停靠点的位置
    /// </summary>
    /// <param name="count"></param>
    public void SetRightDis(int count)
    {
        // Each item past three moves the stop 777 further left, so a count of 5 gives -1554.
        // Counts below 3 or above 7 leave rightDis unchanged.
        if (count < 3)
        {
            return;
        }

        switch (count)
        {
            case 3:
                rightDis = 0;
                break;
            case 4:
                rightDis = -777;
                break;
            case 5:
                rightDis = -1554;
                break;
            case 6:
                rightDis = -2331;
                break;
            case 7:
                rightDis = -3108;
                break;
        }
    }

    void _DragFinish()
    {
        UnityEngine.Debug.Log("----------------");
        // With _itemCount 4 the threshold is -(3108 - 2048) = -1060, so any panel x at or left of
        // -1060 counts as finished.
        if (_panelTrans.localPosition.x <= -(_itemCount * 777 - 2048))
        {
            _isFinish = true;
        }
        else
        {
            _isFinish = false;
        }
        UnityEngine.Debug.Log("_isFinish " + _isFinish);
    }
}
