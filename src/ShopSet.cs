/*
 * Store settings page. Its back button returns to My and deletes this view, and its info button
 * opens the store-info view. Its team button, shown and wired only for Tryout accounts, opens the
 * sub-account list.
 */
using UnityEngine;

public class ShopSet : MonoBehaviour
{
    [SerializeField]
    private GameObject _back;

    [SerializeField]
    private GameObject _info;

    [SerializeField]
    private GameObject _team;

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(_back).onClick += _OnBack;
        UIEventListener.Get(_info).onClick += _OnInfo;
        // Only tryout accounts (the only ones that reach this view) see the team button and get its click handler.
        if(com.sytelor.ModelManager.OnGetAccountType() == com.sytelor.AccountType.Tryout)
        {
            _team.SetActive(true);
            UIEventListener.Get(_team).onClick += _OnTeam;
        }
        else
        {
            _team.SetActive(false);
        }
    }

    private void _OnBack(GameObject g)
    {
        ViewManager.ShowVertical(ViewName.My, 1);
        ViewManager.Delete(ViewName.My_ShopSet);
    }

    private void _OnInfo(GameObject g)
    {
        // Forward navigation hides this view instead of deleting it, so the view is kept for the
        // return trip.
        ViewManager.ShowVertical(ViewName.My_SetShopInfo, UIManager.ScreenWidthRadio);
        ViewManager.Hide(ViewName.My_ShopSet);
    }

    private void _OnTeam(GameObject g)
    {
        ViewManager.ShowVertical(ViewName.My_SubaccountList, UIManager.ScreenWidthRadio);
        ViewManager.Hide(ViewName.My_ShopSet);
    }
}
