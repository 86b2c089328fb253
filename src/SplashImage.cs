/*
 * Sizes the splash UITexture to the screen's shape when it wakes, forces portrait whenever it
 * wakes, enables or starts, and is exposed through Instance until destroyed.
 */
using UnityEngine;


public class SplashImage : MonoBehaviour
{
    public static SplashImage Instance;

    private void Awake()
    {
        UITexture splastTexture = gameObject.GetComponent<UITexture>();


        float fWidth = Screen.width;
        float fheight = Screen.height;

        // The tall-screen branch runs when 1125 * height exceeds 2436 * width, and it uses a fixed
        // 924 x 2001.
        if (1125 * fheight > fWidth * 2436)//超长屏 iphoneX
        {
            splastTexture.height = 2001;
            splastTexture.width = 924;
        }
        else
        {
            if (Application.platform == RuntimePlatform.Android)
            {

                // On Android, width is scaled so the screen height maps to 2001, and height keeps
                // the 1125:2436 shape. A 1080 x 1920 screen gives width 1125 and height 2437.
                float width = fWidth * 2001 / fheight;

                int height = (int)(width * 2436 / 1125);

                splastTexture.width = (int)width;
                splastTexture.height = height;
            }
            else
            {
                splastTexture.width = 1125;
                splastTexture.height = 2436;
            }
        }

        gameObject.SetActive(true);
        Instance = this;
        _ToPortrait();
    }

    void OnEnable()
    {
        _ToPortrait();
    }

    void OnDestroy()
    {
        Instance = null;
    }

    void Start()
    {
        _ToPortrait();
    }

    /// <summary>
    /// OnDestroy clears Instance. Unused assets are then unloaded and a garbage collection is
    /// forced.
    /// </summary>
    public void Close()
    {
        Destroy(gameObject);
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    private void _ToPortrait()
    {
        if (Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight)
        {
            Screen.orientation = ScreenOrientation.Portrait;
        }
    }
}
