/*
 * Reads the UI panel's view size shortly after start, publishes screen width, height and width
 * ratio to UIManager, sets safe-area insets for one device model, then destroys itself.
 */
using UnityEngine;

public class StartGetScreenWidth : MonoBehaviour
{
    [SerializeField]
    private UIPanel _panel;

    private void Start()
    {
        Debug.Log("111111111111111111111111111");
        // Called by method name after 0.1 s, so renaming _InvokeGet breaks the call.
        Invoke("_InvokeGet",0.1f);
    }

    private void _InvokeGet()
    {
        Vector2 viewSize = _panel.GetViewSize();
        float screenWidth = viewSize.x;
        // Widths within one unit of 1125 snap to it so the ratio is exactly 1. A width of 750
        // gives a ratio of about 0.667.
        screenWidth = (screenWidth >= 1124 && screenWidth <= 1126) ? 1125f : screenWidth;
        UIManager.ScreenWidth = screenWidth;
        UIManager.ScreenHeight = viewSize.y;
        UIManager.ScreenWidthRadio = screenWidth / 1125f;
        _DeviceModel();
        gameObject.SetActive(false);
        Debug.Log("222222222222");
        Destroy(gameObject);
        Resources.UnloadUnusedAssets();
    }

    private void _DeviceModel()
    {
        string model = SystemInfo.deviceModel.ToLower();
        float curRatio = (float)Screen.width / (float)Screen.height;
        //当前机型适配有问题(iphoneX)
        float preWOfH = 0.5294118f;
        // Only a matching model whose width-to-height ratio is below preWOfH sets the flag and
        // insets. Other devices keep UIManager's zero defaults.
        if (model.Contains("iphone10") && curRatio < preWOfH)
        {
            Debug.Log("IPhone X");
            UIManager.isIphoneX = true;

            UIManager.TopSpace = 0;
            UIManager.BottomSpace = 66;//适配安全区域
            UIManager.LeftSpace = 66;
        }
    }

}
