/*
 * Transfer-payment screen with name, content and phone labels, whose back button returns to the
 * package view and deletes this one.
 */
using com.sytelor;
using UnityEngine;

public class BuyTransferAccounts : MonoBehaviour
{
    [SerializeField] private GameObject _back;
    [SerializeField] private UILabel _name;
    [SerializeField] private UILabel _content;
    [SerializeField] private UILabel _phone;
    [SerializeField] private GameObject _pay;

    private void Start()
    {
        UIEventListener.Get(_back).onClick += _OnBack;
        UIEventListener.Get(_pay).onClick += _OnPay;
    }
    private void _OnBack(GameObject g)
    {
        ViewManager.ShowVertical(ViewName.My_BuyPackage);
        ViewManager.Delete(ViewName.My_BuyTransferAccounts);
    }
    private void _OnPay(GameObject g)
    {

    }
}
