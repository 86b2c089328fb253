/*
 * Shows the local order cart as a scrolling list of rows, lets the user select, bulk-select and
 * delete rows, and passes the selected products on to the quotation panel. OnOpen shows the panel
 * and builds the rows from LocalOrderCarManager. Every row click, select-all click or deletion
 * then re-reads the manager's selection count to update the select-all toggle, the count label and
 * whether the delete button is visible. The static instance is set in Awake and cleared in
 * OnDestroy, so other panels can reach it only while it exists.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using com.sytelor;

public class Ipad_CartPanel : MonoBehaviour
{
    public static Ipad_CartPanel instance;

    [SerializeField]
    private GameObject _root;

    [SerializeField]
    private GameObject _backButton;

    [SerializeField]
    private GameObject _deleteButton;

    [SerializeField]
    private GameObject _creatButton;

    [SerializeField]
    private MarkToggle _allToggle;

    [SerializeField]
    private UILabel _numLabel;

    [SerializeField]
    private Transform _parent;

    [SerializeField]
    private GameObject _emptyPrompt;

    [SerializeField]
    private GameObject prefab;

    private bool _isOpen = false;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    void Start()
    {
        UIEventListener.Get(_backButton).onClick = OnBackButtonClick;
        UIEventListener.Get(_deleteButton).onClick = OnDelButtonClick;
        UIEventListener.Get(_creatButton).onClick = OnCreatButtonClick;
        _allToggle.OnMouseClick = OnAllToggleClick;
    }

    private void OnBackButtonClick(GameObject go)
    {
        Ipad_ViewManager.Show(Ipad_ViewName.MainMenuPanel, 1.0f);
        Ipad_MainMenuPanel.instance.Show();
    }

    private void InitCart()
    {
        // With no cart list, or an empty one, only the empty prompt shows and no rows are built.
        if (LocalOrderCarManager.Read().List == null || LocalOrderCarManager.Read().List.Count < 1)
        {
            _emptyPrompt.SetActive(true);
            _deleteButton.SetActive(false);
            return;
        }

        _emptyPrompt.SetActive(false);
        if (LocalOrderCarManager.GetSelectCount() == 0)
        {
            _deleteButton.SetActive(false);
        }
        else
        {
            _deleteButton.SetActive(true);
        }
        InstantiateOrderList(LocalOrderCarManager.Read().List);
        SetAllToggleStatus();
    }

    private void InstantiateOrderList(List<LocalOrderCarItem> cartList)
    {
        GameUtility.InstantiatePrefabList(cartList.Count, _parent, prefab, (go, index) =>
        {
            go.GetComponent<CartItem>().CartGood = cartList[index];
            go.GetComponent<CartItem>().OnToggleClickAction = OnCartItemClick;
            // The grid is flagged to reposition once the last row has been filled.
            if (index == cartList.Count - 1)
            {
                _parent.GetComponent<UIGrid>().repositionNow = true;
            }
        });
        _parent.GetComponentInParent<UIScrollView>().ResetPosition();
    }

    private void OnCartItemClick() 
    {
        SetAllToggleStatus();
        SetDeleteStatus();
    }

    private void OnDelButtonClick(GameObject go)
    {
        string promptStr = "是否删除已选中?";
        PopupManager.ShowTitleBtns(promptStr, "确认", "取消", DelAction);
    }

    /// <summary>
    /// Removes every row whose selection is on, then rebuilds the list from the manager and
    /// refreshes the prompt, label and buttons. The final SetAllToggleStatus overwrites the plain
    /// count with the prefixed one.
    /// </summary>
    private void DelAction()
    {
        for (int i = 0, iMax = _parent.transform.childCount; i < iMax; i++)
        {
            CartItem cartItem = _parent.transform.GetChild(i).GetComponent<CartItem>();
            if (cartItem.SelVlaue)
            {
                LocalOrderCarManager.RemoveItemToOrderCar(cartItem.CartGood.product);
            }
        }
        InstantiateOrderList(LocalOrderCarManager.Read().List);
        _emptyPrompt.SetActive(LocalOrderCarManager.Read().List.Count < 1);
        _numLabel.text = LocalOrderCarManager.Read().List.Count.ToString();
        SetDeleteStatus();
        SetAllToggleStatus();
    }

    private void OnAllToggleClick(MarkToggle eventObj)
    {
        if (LocalOrderCarManager.Read().List == null || LocalOrderCarManager.Read().List.Count < 1)
        {
            return;
        }
        // Acts as a flip: a checked toggle deselects every row and unchecks itself, and an
        // unchecked one selects every row and checks itself.
        if (eventObj.IsChecked)
        {
            for (int i = 0, iMax = _parent.childCount; i < iMax; i++)
            {
                _parent.GetChild(i).GetComponent<CartItem>().SelVlaue = false;
            }
            eventObj.IsChecked = false;
        }
        else
        {
            for (int i = 0, iMax = _parent.childCount; i < iMax; i++)
            {
                _parent.GetChild(i).GetComponent<CartItem>().SelVlaue = true;
            }
            eventObj.IsChecked = true;

        }
        _numLabel.text = LocalOrderCarManager.GetSelectCount().ToString();
        SetDeleteStatus();
    }

    /// <summary>
    /// Shows the delete button only while something is selected, and calls SetActive only when the
    /// state actually changes.
    /// </summary>
    private void SetDeleteStatus()
    {
        if (LocalOrderCarManager.GetSelectCount() == 0)
        {
            if (_deleteButton.activeSelf)
            {
                _deleteButton.SetActive(false);
            }
        }
        else
        {
            if (!_deleteButton.activeSelf)
            {
                _deleteButton.SetActive(true);
            }
        }
    }

    private void SetAllToggleStatus()
    {
        // The toggle reads checked whenever the selected count equals the cart size. With three of
        // three selected it is on; with two of three it is off.
        if (LocalOrderCarManager.GetSelectCount() == LocalOrderCarManager.Read().List.Count)
        {
            _allToggle.IsChecked = true;
        }
        else
        {
            _allToggle.IsChecked = false;
        }
        _numLabel.text = "已选：" + LocalOrderCarManager.GetSelectCount().ToString();
    }

    private void OnCreatButtonClick(GameObject go)
    {
        // At least one selected product is required; otherwise a short prompt shows and nothing is
        // added.
        if (LocalOrderCarManager.GetSelectCount() < 1)
        {
            PopupManager.Prompt("至少选择一款产品！", 1f);
            return;
        }
        LocalOrderCarManager.AddItemToQuotationList();
        Ipad_QuotationPanel.instance.OnOpen();
    }

    public void OnOpen()
    {
        // Each open rebuilds the rows from the manager's current list.
        _root.SetActive(true);
        InitCart();
    }

    public void OnClose()
    {
        _root.SetActive(false);
    }
}
