/*
 * Drives up to four PassProduct slots and a background whose height follows the channel count.
 * PassListSet reads the channel count from display_channel_number. Uses whose
 * String_Expand.Combine result is "9" or "11" get three slots. Otherwise it fills the first
 * passNum slots, or with fewer than two channels sends the product to UIManager's main, red, green
 * and blue outputs. CurrentPassInfoSet later puts another product into a slot and moves the
 * selection on, using PassProduct._currtntIndex and PassProduct._current. _passList needs at least
 * four entries.
 */
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

public class PavePassPanel : MonoBehaviour
{
    public static PavePassPanel instance;

    [SerializeField]
    UISprite _bgSp;

    TweenScale _mBgTween;

    TweenScale _bgTween
    {
        get
        {
            if (_mBgTween == null)
            {
                _mBgTween = _bgSp.transform.GetComponent<TweenScale>();
            }
            return _mBgTween;
        }
        set
        {
            _mBgTween = value;
        }
    }

    // 四个pass产品记录
    [SerializeField]
    List<PassProduct> _passList = new List<PassProduct>();

    int _currentPassNum;

    void Awake ()
    {
        instance = this;
    }

    void OnDestroy ()
    {
        instance = null;
    }

    /// <summary>
    /// 设置当前pass页面
    /// </summary>
    public void PassListSet (PavingTypeItem pave, GoodsListItem product ,bool isNewUse = false)
    {
        // display_channel_number must parse as an integer. It is kept for CurrentPassInfoSet and
        // _TakeTurnsSelect.
        _currentPassNum = int.Parse(pave.display_channel_number);

        UIManager.SetPave(pave);

        string good_use = product.goods_use;
        string groupUse = String_Expand.Combine(good_use);

        if (groupUse == "9" || groupUse == "11")
        {
            _OpenBg(int.Parse(pave.display_channel_number));

            _passList[0].OpenObj();
            _passList[1].OpenObj();

            _passList[2].OpenObj();

            _passList[3].CloseObj();

            // 当前的use是10，或 使用的是12
            if (good_use == "10" || good_use == "12")
            {
                // Use 10 or 12 goes into slot 2, which is selected. If slot 0 is empty, slot 1 is
                // cleared. If slot 0 holds a goods_use other than
                // String_Expand.ReduceOne(good_use), slots 0 and 1 are both cleared.
                _passList[2].InfoSet(product);
                _passList[2].Select();
                if (_passList[0]._passProduct==null)
                {
                    _passList[1].InfoSet(null);
                }
                else
                {
                    Debug.LogError(_passList[0]._passProduct.goods_use+"  "+ String_Expand.ReduceOne(good_use));
                    if (_passList[0]._passProduct.goods_use!= String_Expand.ReduceOne(good_use))
                    {
                        _passList[0].InfoSet(null);
                        _passList[1].InfoSet(null);
                    }
                }                

                return;
            }
            else            
            {
                // Any other use fills slot 0. Slot 1 is overwritten only when it is empty or holds
                // a different goods_use. Slot 2 is overwritten only when it is empty or does not
                // hold String_Expand.AddOne(good_use).
                _passList[0].InfoSet(product);
                if (_passList[1]._passProduct == null|| _passList[1]._passProduct.goods_use != good_use)
                    _passList[1].InfoSet(product);
                _passList[1].Select();
                if (_passList[2]._passProduct==null|| _passList[2]._passProduct.goods_use != String_Expand.AddOne(good_use))
                    _passList[2].InfoSet(product);
            }

            return;
        }

        _PassListSet(_currentPassNum, product, isNewUse);
    }

    void _PassListSet (int passNum, GoodsListItem productModel, bool isNewUse)
    {
        if (passNum < 2)
        {
            for (int i = 0; i < 4; i++)
            {
                _passList[i].CloseObj();
            }

            // 需要传带抠图的图片过去
            UIManager.SetMain(productModel);
            UIManager.SetRed(productModel);
            UIManager.SetGreen(productModel);
            UIManager.SetBlue(productModel);
            _CloseBg();

            // Resetting to -1 keeps the later _currtntIndex check from skipping a selection.
            PassProduct._currtntIndex = -1;
        }
        else
        {
            // The first passNum slots are initialised and the rest are closed. A passNum above
            // four still shows all four slots.
            for (int i = 0; i < 4; i++)
            {
                if (i < passNum)
                {
                    _passList[i].InfoInit(productModel);
                }
                else
                {
                    _passList[i].CloseObj();
                }
            }

            _OpenBg(passNum);

            int index = 0;

            // A new use starts at slot 1 instead of slot 0. Select is skipped when that slot is
            // already current.
            if (isNewUse)
            {
                index = 1;
            }

            if (PassProduct._currtntIndex == index)
            {
                return;
            }
            _passList[index].Select();
        }
    }


    /// <summary>
    /// 当前pass页面信息设置
    /// </summary>
    public void CurrentPassInfoSet (GoodsListItem product)
    {
        // 当前只有一个通道
        if (_currentPassNum < 2)
        {
            UIManager.SetMain(product);
            UIManager.SetRed(product);
            UIManager.SetGreen(product);
            UIManager.SetBlue(product);
            return;
        }

        string good_use = product.goods_use;

        if (good_use == "10" || good_use == "12")
        {
            _passList[2].InfoSet(product);
            _passList[2].Select();
            return;
        }
        else if (good_use == "9" || good_use == "11")
        {
            // The slots alternate. With slot 1 current, the product fills slot 1 and selection
            // moves to slot 0. Otherwise it fills slot 0 and selection moves to slot 1.
            if (PassProduct._currtntIndex==1)
            {
                _passList[1].InfoSet(product);
                _passList[0].Select();
            }
            else
            {
                _passList[0].InfoSet(product);
                _passList[1].Select();
            }
            return;
        }

        // 获取当前的信息
        PassProduct._current.InfoSet(product);

        // 下一个匹配的索引
        _TakeTurnsSelect();
    }

    // 匹配
    void _TakeTurnsSelect()
    {
        // The next slot wraps within passNum. With 3 channels, index 0 goes to 1, 1 goes to 2, and
        // 2 goes to 0 because 2 + 2 > 3. An index of -1 gives 0.
        int currentIndex = PassProduct._currtntIndex + 2 > _currentPassNum ? 0 : PassProduct._currtntIndex + 1;

        _passList[currentIndex].Select();
    }


    bool _isOpenBg;

    // 打开
    void _OpenBg(int num)
    {
        _SetPassBg(num);

        // The height changes on every call, but the tween plays only when the background was
        // closed.
        if (_isOpenBg)
            return;

        _isOpenBg = true;
        _bgTween.Play(true);
    }

    // 前关闭
    void _CloseBg()
    {
        if (!_isOpenBg)
            return;

        _isOpenBg = false;
        _bgTween.Play(false);
    }

    // 设置背景大小
    void _SetPassBg(int num)
    {
        // The height grows by 126 per channel. 1 channel gives 160, and 3 channels give 34 + 276 +
        // 102 = 412.
        _bgSp.height = 34 + 92 * num + 34 * num;
    }
}
