/*
 * Binds one shopping-cart entry to a UI row. Assigning CartGood looks up the row's child widgets,
 * then fills the toggle, image, name, size and type labels from the entry. The toggle and the
 * entry's isSelected flag are kept in step, and each click also raises OnToggleClickAction for any
 * listener.
 */
using System;
using com.sytelor;
using UnityEngine;

public class CartItem : MonoBehaviour
{
    private LocalOrderCarItem cartGood;//购物车里产品的信息
    private MarkToggle selToggle;//选择开关
    private UITexture texture;
    private UILabel nameLab;
    private UILabel sizeLab;
    private UILabel serLab;
    public Action OnToggleClickAction;
    private bool isInit = false;

    public LocalOrderCarItem CartGood
    {
        get
        {
            return cartGood;
        }
        set
        {
            cartGood = value;
            SetItem();
        }
    }
    /// <summary>
    /// Reading returns the toggle's checked state, and writing sets the toggle and the entry's
    /// isSelected together. CartGood must be set first, because the toggle is only looked up then.
    /// </summary>
    public bool SelVlaue
    {
        get
        {
            return selToggle.IsChecked;
        }
        set
        {
            selToggle.IsChecked = value;
            SetValue(value);
        }
    }





    private void SetItem()
    {
        if (!isInit)
        {
            InitItem();
        }
        selToggle.IsChecked = cartGood.isSelected;
        selToggle.OnMouseClick = OnToggleClick;
        // The picture and the type name arrive through callbacks, so those widgets may fill after
        // SetItem returns. A null texture leaves the previous image in place.
        cartGood.product.GetPicture_128(delegate (Texture2D tex)
        {
            if (tex != null)
                GameUtility.AdjustImageSize(new Vector2(150, 150), tex, texture);
        });
        nameLab.text = cartGood.product.name;
        cartGood.product.GetGoodsTypeName(AppConfig.IsLogined, delegate (string str)
        {
            serLab.text = str;
        });
        sizeLab.text = cartGood.product.size;
    }
    private void InitItem()
    {
        selToggle = GetComponentInChildren<MarkToggle>();
        texture = GetComponentInChildren<UITexture>();
        nameLab = GameUtility.FindChild(transform, "Name_Label").GetComponent<UILabel>();
        sizeLab = GameUtility.FindChild(transform, "Size_Label").GetComponent<UILabel>();
        serLab = GameUtility.FindChild(transform, "Depart_Label").GetComponent<UILabel>();
    }

    private void OnToggleClick(MarkToggle eventObj)
    {
        // The new state is flipped from the entry's stored flag, not from the toggle, and written
        // to both so they end up matching.
        if (cartGood.isSelected)
        {
            //取消
            eventObj.IsChecked = false;
            cartGood.isSelected = false;
        }
        else
        {
            //选择
            eventObj.IsChecked = true;
            cartGood.isSelected = true;
        }
        if (OnToggleClickAction != null)
            OnToggleClickAction();
    }

    private void SetValue(bool isSel)
    {
        cartGood.isSelected = isSel;
    }
}
