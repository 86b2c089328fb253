/*
 * Shows a pop-up list of the materials held by Ipad_FullShotView.instance. Open plays scale, alpha
 * and position tweens so the panel grows out of the tapped transform, and 0.2 s later _InitList
 * fills the grid. _InitList reuses existing children of _parent and instantiates the product
 * prefab only for the shortfall. _OnClose reverses the scale and alpha tweens, and _isOpen stops
 * either call from replaying while already in that state. Start must run before Open, since it
 * caches _trans, _grid and _panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ipad_FullShotMaterialList : MonoBehaviour
{

    #region 动画&关闭
    [SerializeField] TweenAlpha _tweenA;
    [SerializeField] TweenScale _tweenS;
    [SerializeField] TweenPosition _tweenPos;
    [SerializeField] GameObject _close;

    Transform _trans;

    bool _isOpen;

    void Start()
    {
        _trans = transform;

        _GetCompoment();

        UIEventListener.Get(_close).onClick += (go) =>
        {
            _OnClose();
        };
    }

    public void Open(Transform trans = null)
    {
        if (_isOpen)
        {
            return;
        }
        _isOpen = true;

        // Scale starts at 0.1, so the tween grows the panel from a tenth of its size.
        _trans.localScale = Vector3.one * 0.1f;
        _tweenS.from = Vector3.one * 0.1f;
        _tweenS.Play(true);

        _tweenA.ResetToBeginning();
        _tweenA.Play(true);

        Vector3 targetPos = Vector3.zero;
        if (null != trans)
        {
            // Converts the source's world position into the parent's local space so the panel
            // flies out from that transform; with no transform it starts from the parent's origin.
            targetPos = _trans.parent.InverseTransformPoint(trans.position);
        }
        _tweenPos.from = targetPos;

        _tweenPos.ResetToBeginning();
        _tweenPos.Play(true);

        Invoke("_InitList", 0.2f);
    }

    void _OnClose()
    {
        if (!_isOpen)
        {
            return;
        }
        _isOpen = false;

        // Closing plays in reverse from 0.6, so the panel shrinks only to 0.6 of its size while it
        // fades.
        _tweenS.from = Vector3.one * 0.6f;
        _tweenS.Play(false);

        _tweenA.Play(false);
    }
    #endregion

    #region 初始化列表

    void _GetCompoment()
    {
        _grid = _parent.GetComponent<UIGrid>();
        _panel = _parent.parent.GetComponent<UIPanel>();
    }

    UIGrid _grid;
    UIPanel _panel;

    [Header("实例化材料列表")]
    [SerializeField]
    Ipad_FullShotProduct _productPrefab;
    [SerializeField]
    Transform _parent;

    void _InitList()
    {
        List<com.sytelor.GoodsListItem> goodsList = Ipad_FullShotView.instance._materialData;
        // Example: 3 children and 5 items reuse children 0–2 and instantiate two more; 5 children
        // and 3 items fill 0–2 and hide 3–4.
        int infoCount = goodsList.Count,
            childCount = _parent.childCount;

        // 当前物体数量足够
        if (childCount >= infoCount)
        {
            for (int i = 0; i < childCount; i++)
            {
                // 启动物体，设置信息
                if (i < infoCount)
                {
                    _parent.GetChild(i).gameObject.SetActive(true);
                    _parent.GetChild(i).GetComponent<Ipad_FullShotProduct>().InfoSet(goodsList[i]);
                }
                // 隐藏物体
                else
                {
                    _parent.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
        // 需要实例化新物体
        else
        {
            for (int i = 0; i < infoCount; i++)
            {
                // 启动物体，并设置信息
                if (i < childCount)
                {
                    _parent.GetChild(i).gameObject.SetActive(true);
                    _parent.GetChild(i).GetComponent<Ipad_FullShotProduct>().InfoSet(goodsList[i]);
                }
                // 实例化物体，并设置信息
                else
                {
                    Inst().InfoSet(goodsList[i]);
                }
            }
        }

        _grid.Reposition();
        // Zeroing the clip offset and panel position returns the scroll view to its start once the
        // grid is relaid.
        _panel.clipOffset = Vector2.zero;
        _panel.transform.localPosition = Vector3.zero;
    }

    // 实例化
    Ipad_FullShotProduct Inst()
    {
        Ipad_FullShotProduct tmp = Instantiate(_productPrefab) as Ipad_FullShotProduct;
        Transform trans = tmp.transform;

        // Assigning parent keeps the world transform, so scale and position are reset to local
        // defaults; Reposition in _InitList then places the row.
        trans.parent = _parent;
        trans.localScale = Vector3.one;
        trans.localPosition = Vector3.zero;

        return tmp;
    }

    #endregion
}
