using System;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// 报价单里的小计算器：按房间长宽和损耗算出所需片数，确认后填回数量输入框
/// </summary>
public class MiniCalculatorPanel : MonoBehaviour
{
    public static MiniCalculatorPanel instance;

    [SerializeField] private UIInput _length;
    [SerializeField] private UIInput _width;
    [SerializeField] private UIInput _attrition;
    [SerializeField] private UILabel _size;
    [SerializeField] private UILabel _use;
    [SerializeField] private GameObject _confirm;
    [SerializeField] private GameObject _close;

    private UIInput _target;
    private double _tileW;
    private double _tileH;
    private double _count;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }

    void Start()
    {
        EventDelegate.Add(_length.onChange, _OnResults);
        EventDelegate.Add(_width.onChange, _OnResults);
        EventDelegate.Add(_attrition.onChange, _OnResults);
        UIEventListener.Get(_confirm).onClick += _OnConfirm;
        UIEventListener.Get(_close).onClick += g => gameObject.SetActive(false);
    }

    /// <summary>
    /// The tile size is read from the size label, e.g. "600x600" (millimetres).
    /// </summary>
    public void Open(ref UIInput input, UILabel size)
    {
        _target = input;
        _size.text = size.text;
        Match m = Regex.Match(size.text ?? string.Empty, @"(\d+(?:\.\d+)?)\D+(\d+(?:\.\d+)?)");
        _tileW = m.Success ? double.Parse(m.Groups[1].Value) : 0;
        _tileH = m.Success ? double.Parse(m.Groups[2].Value) : 0;
        _length.value = string.Empty;
        _width.value = string.Empty;
        gameObject.SetActive(true);
        _OnResults();
    }

    /// <summary>
    /// Room sides are in metres; a 3 x 4 room with 600 x 600 tiles and 10 wastage needs
    /// ceil(3000 * 4000 * 1.1 / 360000) = 37.
    /// </summary>
    private void _OnResults()
    {
        double attrition = Math.Min(50, Math.Max(0, _GetValue(_attrition)));
        if (_tileW <= 0 || _tileH <= 0)
        {
            _count = 0;
            _use.text = string.Empty;
            return;
        }
        _count = Math.Ceiling(_GetValue(_length) * 1000 * _GetValue(_width) * 1000 * (1 + attrition / 100) / (_tileW * _tileH));
        _use.text = _count.ToString();
    }

    private double _GetValue(UIInput input)
    {
        double d;
        return double.TryParse(input.value, out d) ? d : 0;
    }

    private void _OnConfirm(GameObject g)
    {
        if (null != _target)
        {
            _target.value = _count.ToString();
        }
        gameObject.SetActive(false);
    }
}
