using UnityEngine;
using System;

/// <summary>
/// 矩阵列表：固定数量的子物体按行列排布，滑动时循环复用，填入更长的数据列表
/// </summary>
public class MatrixList : WrapContent
{
    /// <summary>
    /// 每行个数
    /// </summary>
    [SerializeField]
    private int _column = 3;
    [SerializeField]
    private int _itemWidth = 300;
    [SerializeField]
    private int _itemHeight = 300;

    private Action<Transform, int> _itemInfo;
    private int _dataCount;
    private int _firstLine = -1;
    private int[] _indexs = new int[0];

    /// <summary>
    /// The children are collected and startOnce called for each only on the first call.
    /// </summary>
    public void SetItemInfo(int listLength, Action<Transform, int> itemInfo, Action<GameObject> startOnce)
    {
        if (null == _Trans)
        {
            _Trans = transform;
            _mChildren.Clear();
            for (int i = 0; i < _Trans.childCount; i++)
            {
                Transform t = _Trans.GetChild(i);
                _mChildren.Add(t);
                if (null != startOnce)
                {
                    startOnce(t.gameObject);
                }
            }
            _indexs = new int[_mChildren.Count];
            Panel.onClipMove += WrapContent;
        }
        _itemInfo = itemInfo;
        _dataCount = listLength;
        int lines = Mathf.CeilToInt(listLength / (float)Mathf.Max(1, _column));
        _listLenght = lines * _itemHeight;
        _exceedPanelDis = _listLenght - PanelRange;
        RestItemPos();
    }

    /// <summary>
    /// 回到第一行重新排布并刷新所有子物体
    /// </summary>
    public override void RestItemPos()
    {
        _firstLine = -1;
        _Layout(0);
    }

    public void WrapContent(UIPanel panel)
    {
        int line = Mathf.Max(0, Mathf.FloorToInt(-panel.clipOffset.y / _itemHeight));
        _Layout(line);
    }

    /// <summary>
    /// Row r of the data sits at y = -r * itemHeight; child i shows item firstLine * column + i.
    /// </summary>
    private void _Layout(int firstLine)
    {
        int rows = Mathf.Max(1, _mChildren.Count / Mathf.Max(1, _column));
        int allLines = Mathf.CeilToInt(_dataCount / (float)Mathf.Max(1, _column));
        firstLine = Mathf.Clamp(firstLine, 0, Mathf.Max(0, allLines - rows));
        bool refreshAll = firstLine != _firstLine;
        _firstLine = firstLine;
        float left = -(_column - 1) * _itemWidth * 0.5f;
        for (int i = 0; i < _mChildren.Count; i++)
        {
            Transform t = _mChildren[i];
            int index = firstLine * _column + i;
            if (index >= _dataCount)
            {
                t.gameObject.SetActive(false);
                _indexs[i] = -1;
                continue;
            }
            t.gameObject.SetActive(true);
            t.localPosition = new Vector3(left + (index % _column) * _itemWidth, -(index / _column) * _itemHeight, 0);
            if (refreshAll || _indexs[i] != index)
            {
                _indexs[i] = index;
                if (null != _itemInfo)
                {
                    _itemInfo(t, index);
                }
            }
        }
    }
}
