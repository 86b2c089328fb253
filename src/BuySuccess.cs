/*
 * Success screen after a payment. OK returns to the purchase hub and deletes My and every purchase
 * sub-view; Record opens the purchase history and deletes only this view. Both flag the hub to
 * refresh the user name on back and refresh My if it still exists.
 */
using com.sytelor;
using UnityEngine;

public class BuySuccess : MonoBehaviour
{
    [SerializeField] private GameObject _back;
    [SerializeField] private GameObject _ok;
    [SerializeField] private GameObject _record;
    private void Start()
    {
        UIEventListener.Get(_ok).onClick += _OnOk;
        UIEventListener.Get(_record).onClick += _OnRecord;
    }

    private void _OnOk(GameObject g)
    {
        ViewManager.ShowVertical(ViewName.My_BuyService);
        // Uses BuyService.instance directly; the hub is shown first.
        BuyService.instance.isRefreshMy = true;
        ViewManager.Delete(ViewName.My);
        ViewManager.Delete(ViewName.My_BuySuccess);
        ViewManager.Delete(ViewName.My_BuyPackage);
        ViewManager.Delete(ViewName.My_BuyPostionSubaccount);
        ViewManager.Delete(ViewName.My_BuyRenew);
        ViewManager.Delete(ViewName.My_BuyTryout);
        if (My.instance != null)
        {
            My.instance.SetUIVsInfo(true, true);
        }

    }
    private void _OnRecord(GameObject g)
    {
        ViewManager.ShowVertical(ViewName.My_BuyRecord, UIManager.ScreenWidthRadio);
        ViewManager.Delete(ViewName.My_BuySuccess);
        BuyService.instance.isRefreshMy = true;
        if (My.instance != null)
        {
            My.instance.SetUIVsInfo(true, true);
        }
    }
}
