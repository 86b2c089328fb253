/*
 * Dismisses one onboarding hint when it is clicked. The serialized _type chooses which LoginInfo
 * "hidden" flag to record as true. The panel's parent object is then destroyed, and unused assets
 * are freed.
 */
using UnityEngine;
using com.sytelor;

public class Ipad_HintPanel : MonoBehaviour
{
    enum HintType
    {
        AddProd,
        MainMenu,
        General,
        Subaccount,
        MainAccount,
        Tourist,
        Design,
    }

    [SerializeField]
    HintType _type;

    /// <summary>
    /// Runs when the UI sends a click. Every enum value has a case, so one flag is always recorded
    /// before teardown.
    /// </summary>
    void OnClick()
    {
        switch (_type)
        {
            case HintType.AddProd:
                LoginInfo.RecordIsHiddenProductsGuide(true);
                Debug.Log("新增产品");
                break;
            case HintType.Design:
                LoginInfo.RecordIsHiddenDesignGuide(true);
                Debug.Log("场景列表");
                break;
            case HintType.General:
                LoginInfo.RecordIsHiddenLoginGuide(true);
                Debug.Log("普通会员");
                break;
            case HintType.MainAccount:
                LoginInfo.RecordIsHiddenMainGuide(true);
                Debug.Log("主账号");
                break;
            case HintType.MainMenu:
                LoginInfo.RecordIsHiddenNavGuide(true);
                Debug.Log("主菜单");
                break;
            case HintType.Subaccount:
                LoginInfo.RecordIsHiddenSubGuide(true);
                Debug.Log("子账号");
                break;
            case HintType.Tourist:
                LoginInfo.RecordIsHiddenTryGuide(true);
                Debug.Log("体验账号");
                break;
        }
        // Destroys the parent rather than this object, so the whole hint overlay is removed,
        // including this component.
        Destroy(transform.parent.gameObject);
        // Releases assets and memory left unreferenced once the overlay is gone.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        Debug.Log("新增产品提示页面");
    }
}
