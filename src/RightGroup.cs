/*
 * Slides a panel in and out with one position tween. _root is activated before opening and
 * deactivated after a closing tween ends.
 */
using UnityEngine;

public class RightGroup : MonoBehaviour
{
    public static RightGroup instance;

    [SerializeField]
    TweenPosition _tweenPos;

    [SerializeField]
    GameObject _root;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }

    void Start ()
    {
        // onFinished fires after the tween ends in either direction, so _Close deactivates only
        // when closed.
        EventDelegate.Add(_tweenPos.onFinished,_Close);
    }

    // 是否打开
    bool _isOpenRight;

    // 打开
    public void Open()
    {
        if (_isOpenRight)
            return;

        _root.SetActive(true);

        _isOpenRight = true;

        _tweenPos.Play(true);
    }

    //隐藏
    public void Close ()
    {
        if (!_isOpenRight)
            return;

        _isOpenRight = false;
        _tweenPos.Play(false);
    }

    // 隐藏结束
    void _Close()
    {
        if (!_isOpenRight)
            _root.SetActive(false);
    }

    // 是否是刚打开
    bool _isStart = true;

    // 启动执行
    public void StartOpen()
    {
        // This only clears _isStart on the first call; nothing else reads the flag.
        if (_isStart)
        {
            _isStart = false;
        }
    }
}
