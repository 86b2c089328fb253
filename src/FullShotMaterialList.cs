/*
 * Pops up a list of materials with scale, alpha and position tweens, then fills a grid of
 * FullShotProduct rows from FullShotViewModel's material data. Open plays the tweens starting at
 * an optional source transform and runs _InitList 0.2 s later; the close button plays scale and
 * alpha back. _isOpen keeps Open and close from running twice in a row, and Start must have cached
 * _trans before Open is called.
 */
using UnityEngine;
using System.Collections.Generic;
using com.sytelor;

public class FullShotMaterialList : MonoBehaviour
{
    //---在UI中下一个UIGrid。子节点是子实例化出来的ProductInfo（拉长第一行）---
    [SerializeField]
    private TweenAlpha _tweenA;                 // alpha从0——1
    [SerializeField]
    private TweenScale _tweenS;                 // 从0.2到1
    [SerializeField]
    private TweenPosition _tweenPos;            // 从图标到本身scale

    [SerializeField]
    private GameObject _close;

    private Transform _trans;
    private bool _isOpen;

    [HeaderAttribute("实例化材料列表")]
    [SerializeField]
    private FullShotProduct _productPrefab;
    [SerializeField]
    private Transform _parent;                  // 预制物的父物体（需要挂表格）

    private UIGrid _grid;
    private UIPanel _panel;                     // 用于重置

    void Start()
    {
        _trans = transform;
        _GetCompoment();
        UIEventListener.Get(_close).onClick += (GameObject g) => { _OnClose(); };
    }

    public void Open(Transform trans = null)
    {
        // Guard against reopening while already open; _OnClose clears the flag.
        if (_isOpen) { return; }
        _isOpen = true;

        // scale透明播放
        _trans.localScale = Vector3.one * 0.1f;
        _tweenS.from = Vector3.one * 0.1f;
        _tweenS.Play(true);
        _tweenA.ResetToBeginning();
        _tweenA.Play(true);

        Vector3 fromPos = Vector3.zero;
        // 如果没有获取到trans那么默认做移动
        if (null != trans)
        {
            // The source position is converted into this object's parent space, so the list grows
            // out of the tapped icon; with no source it moves from zero.
            fromPos = _trans.parent.InverseTransformPoint(trans.position);
        }
        // 位置播放
        _tweenPos.from = fromPos;
        // Rewinding before playing makes every open start from the new from position.
        _tweenPos.ResetToBeginning();
        _tweenPos.Play(true);
        // 位置播放有bug，所以要delay.比位置动画快上0.2
        Invoke("_InitList", 0.2f);
    }
    private void _OnClose()
    {
        if (!_isOpen) { return; }
        _isOpen = false;

        // Closing shrinks from 0.6 rather than 0.1, so the reverse scale ends at 0.6 while the
        // alpha fades out.
        _tweenS.from = Vector3.one * 0.6f;
        _tweenS.Play(false);
        _tweenA.Play(false);
    }

    private void _GetCompoment()
    {
        // _parent must carry a UIGrid, and its own parent the UIPanel that is reset after filling.
        _grid = _parent.GetComponent<UIGrid>();
        _panel = _parent.parent.GetComponent<UIPanel>();
    }

    // 从管理器中获取产品信息，并将其作为参数传递给子预制物
    private void _InitList()
    {
        List<GoodsListItem> data = FullShotViewModel.instance._materialData;

        // 4 个子节点，现要实例化6个就换一个，重新赋值
        int dataCount = data.Count;
        int parentCount = _parent.childCount;
        // Existing children are reused before new ones are made: with 4 children and 2 items, two
        // are filled and two hidden; with 4 children and 6 items, all four are filled and two new
        // rows are instantiated.
        if (parentCount >= dataCount)
        {
            for (int i = 0; i < parentCount; i++)
            {
                if (i < dataCount)
                {
                    _parent.GetChild(i).gameObject.SetActive(true);
                    _parent.GetChild(i).GetComponent<FullShotProduct>().InfoSet(data[i]);
                }
                else
                {
                    _parent.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
        else
        {
            for (int i = 0; i < dataCount; i++)
            {
                if (i < parentCount)
                {
                    _parent.GetChild(i).gameObject.SetActive(true);
                    _parent.GetChild(i).GetComponent<FullShotProduct>().InfoSet(data[i]);
                }
                else
                {
                    Inst().InfoSet(data[i]);
                }
            }
        }

        // 重置位置
        _grid.Reposition();
        // Reset the scroll so a refilled list starts at the top.
        _panel.clipOffset = Vector2.zero;
        _panel.transform.localPosition = Vector3.zero;
    }

    // 实例化预制物
    private FullShotProduct Inst()
    {
        FullShotProduct info = Instantiate(_productPrefab);
        Transform t = info.transform;
        // Parenting under _parent puts the new row into the grid, with scale and position reset to
        // local defaults.
        t.parent = _parent;
        t.localScale = Vector3.one;
        t.localPosition = Vector3.zero;

        return info;
    }
}
