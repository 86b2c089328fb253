/*
 * Store settings menu that opens either the store info editor or the sub-account view. It hides
 * itself rather than deleting itself, and registers the opened view with Ipad_MyView as a child.
 * That lets the opened views show StoreSetView again when they close, as StoreInfoView does on
 * save and on cancel.
 */
using UnityEngine;

using com.sytelor;

public class Ipad_StoreSetView : MonoBehaviour
{
    #region Window

    [SerializeField]
    private GameObject _storeInfo;
    [SerializeField]
    private GameObject _subAccount;

    #endregion

    #region MonoBehaviour

    private void Start()
    {
        UIEventListener.Get(_storeInfo).onClick += _OnStoreInfo;
        UIEventListener.Get(_subAccount).onClick += _OnSubAccount;
    }

    #endregion

    #region Private

    private void _OnStoreInfo(GameObject g)
    {
        Ipad_ViewManager.Show(Ipad_ViewName.StoreInfoView);
        Ipad_ViewManager.Hide(Ipad_ViewName.StoreSetView);

        Ipad_MyView.instance.AddChildView(Ipad_ViewName.StoreInfoView);
    }
    private void _OnSubAccount(GameObject g)
    {
        Debug.Log("团队管理");
        Ipad_ViewManager.Show(Ipad_ViewName.SubAccountView);
        Ipad_ViewManager.Hide(Ipad_ViewName.StoreSetView);

        Ipad_MyView.instance.AddChildView(Ipad_ViewName.SubAccountView);
    }

    #endregion
}
