using UnityEngine;


public static class PlatformManager
{
    public static bool IsStandlonePlatform
    {
        get
        {
            return Application.platform == RuntimePlatform.WindowsEditor ||
                   Application.platform == RuntimePlatform.WindowsPlayer ||
                   Application.platform == RuntimePlatform.OSXEditor ||
                   Application.platform == RuntimePlatform.OSXPlayer;
        }
    }
    public static bool IsMobilePlatform
    {
        get
        {
            return Application.platform == RuntimePlatform.IPhonePlayer ||
                   Application.platform == RuntimePlatform.Android;
        }
    }
    public static bool IsAndroidPlatform
    {
        get { return Application.platform == RuntimePlatform.Android; }
    }
    public static bool IsIosPlatform
    {
        get { return Application.platform == RuntimePlatform.IPhonePlayer; }
    }
}
