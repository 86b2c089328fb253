/*
 * A clickable check mark whose visible mark follows IsChecked. Clicking does not change the state
 * itself; it only raises OnMouseClick, so the listener must set IsChecked.
 */
using UnityEngine;

public class MarkToggle : MonoBehaviour
{
    [SerializeField]
    private GameObject mark;

    public delegate void onMouseClick(MarkToggle eventObj);
    public onMouseClick OnMouseClick;

    private bool isChecked = false;

    public bool IsChecked
    {
        get { return isChecked; }
        set
        {
            isChecked = value;
            ChangeState();
        }
    }

    public string StringInfo { get; set; }

    private void OnClick()
    {
        // A touch ID of -2 returns early, as in the guest list rows.
        if (UICamera.currentTouchID == -2) { return; }
        if (OnMouseClick != null)
        {
            OnMouseClick(this);
        }
    }

    private void ChangeState()
    {
        mark.SetActive(isChecked);
    }
}
