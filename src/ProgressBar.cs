using UnityEngine;
using System;

/// <summary>
/// 进度条弹窗，由 PopupManager.ProgBar 打开
/// </summary>
public class ProgressBar : MonoBehaviour
{
    public static ProgressBar instance;

    [SerializeField] private UILabel _content;
    [SerializeField] private UILabel _percent;
    [SerializeField] private UISlider _slider;

    private Action _finish;
    private bool _isFinish;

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

    public void Show(string content, Action finish)
    {
        _content.text = content;
        _finish = finish;
        value = 0;
    }

    /// <summary>
    /// Reaching 1 runs the finish callback once; without one the bar closes itself.
    /// </summary>
    public float value
    {
        set
        {
            float v = Mathf.Clamp01(value);
            _slider.value = v;
            _percent.text = (int)(v * 100) + "%";
            if (v < 1 || _isFinish)
            {
                return;
            }
            _isFinish = true;
            if (null != _finish)
            {
                _finish();
            }
            else
            {
                DestroyObj();
            }
        }
    }

    public static void DestroyObj()
    {
        if (null != instance)
        {
            Destroy(instance.gameObject);
            instance = null;
        }
    }
}
