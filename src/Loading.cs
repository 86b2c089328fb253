using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// 加载弹窗，由 PopupManager.ShowLoading 打开
/// </summary>
public class Loading : MonoBehaviour
{
    public static Loading instance;

    [SerializeField] private UILabel _content;
    [SerializeField] private Transform _icon;
    [SerializeField] private GameObject _mask;

    private bool _isClosing;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    void Update()
    {
        _icon.Rotate(0, 0, -360 * Time.deltaTime);
    }

    public void Show(string content, bool isMask, float y)
    {
        StopAllCoroutines();
        _isClosing = false;
        _icon.gameObject.SetActive(true);
        _content.text = content;
        _content.transform.localPosition = new Vector3(0, y, 0);
        _mask.SetActive(isMask);
    }

    public void Close(string content, float time, Action callback)
    {
        if (string.IsNullOrEmpty(content) || time <= 0)
        {
            _Close(callback);
            return;
        }
        _content.text = content;
        _icon.gameObject.SetActive(false);
        gameObject.SetActive(true);
        _isClosing = true;
        StartCoroutine(_IEClose(time, callback));
    }

    IEnumerator _IEClose(float time, Action callback)
    {
        yield return new WaitForSeconds(time);
        if (_isClosing)
        {
            _Close(callback);
        }
    }

    void _Close(Action callback)
    {
        Destroy(gameObject);
        instance = null;
        if (null != callback)
        {
            callback();
        }
    }

    /// <summary>
    /// 关闭加载
    /// </summary>
    public static void Close()
    {
        if (null != instance)
        {
            instance._Close(null);
        }
    }
}
