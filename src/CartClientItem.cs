/*
 * Shows one guest's name and mobile number in a list row and reports clicks on the row to whoever
 * assigned OnMouseClick.
 */
using UnityEngine;
using com.sytelor;

public class CartClientItem : MonoBehaviour
{
    public delegate void onMouseClick(CartClientItem eventObj);
    public onMouseClick OnMouseClick;

    private GuestListItem guest;
    /// <summary>
    /// Assigning a guest refreshes both labels at once. On the first assignment the labels are
    /// first found by child name.
    /// </summary>
    public GuestListItem Guest
    {
        get { return guest; }
        set
        {
            guest = value;
            SetItem();
        }
    }

    private bool isInit;

    private UILabel nameLab;

    private UILabel mobileLab;

    private void SetItem()
    {
        if (!isInit)
        {
            InitItem();
        }
        nameLab.text = guest.name;
        mobileLab.text = guest.mobile_phone;
    }

    private void InitItem()
    {
        nameLab = GameUtility.FindChild(gameObject.transform, "Name_Label").GetComponent<UILabel>();
        mobileLab = GameUtility.FindChild(gameObject.transform, "Mobile_Label").GetComponent<UILabel>();
        isInit = true;
    }

    void OnClick()
    {
        // A touch ID of -2 returns early, so that input never reaches the callback.
        if (UICamera.currentTouchID == -2) { return; }
        if (OnMouseClick != null)
        {
            OnMouseClick(this);
        }
    }
}
