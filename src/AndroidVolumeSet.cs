/*
 * Reads and sets Android per-stream audio volumes through the platform AudioManager, reached from
 * Unity over JNI. Awake gets the current activity from UnityPlayer, asks it for the "audio" system
 * service and keeps the result in a static field. Input and Set then call getStreamVolume and
 * setStreamVolume on that field. On other platforms Awake returns early and the field stays
 * unassigned, so Input and Set need Awake to have run on Android first. The integer constants are
 * Android stream-type ids passed straight to those Java methods.
 */
using System;
using UnityEngine;

/// <summary>
/// Android系统音量管理
/// </summary>
public class AndroidVolumeSet : Singleton<AndroidVolumeSet>
{
    //据音量类型获取参数值  
    private const string currentVolume = "getStreamVolume";

    //据音量类型获取最大值  
    private const string maxVolume = "getStreamMaxVolume";

    //通话音量  
    private const int STREAM_VOICE_CALL = 0;

    //系统音量  
    private const int STREAM_SYSTEM = 1;

    //铃声音量  
    private const int STREAM_RING = 2;

    //音乐音量  
    private const int STREAM_MUSIC = 3;

    //闹钟音量  
    private const int STREAM_ALARM = 4;

    //系统通知音量  
    private const int STREAM_NOTIFICATION = 5;

    //拨号音量  
    private const int STREAM_DTMF = 8;

    /// <summary>
    /// Static, so every instance shares it; it stays null until Awake runs on Android.
    /// </summary>
    public static AndroidJavaObject audioManager;

    public TextMesh STREAM_VOICE_CALL_Text;
    public TextMesh STREAM_SYSTEM_Text;
    public TextMesh STREAM_RING_Text;
    public TextMesh STREAM_MUSIC_Text;
    public TextMesh STREAM_ALARM_Text;
    public TextMesh STREAM_NOTIFICATION_Text;
    public TextMesh STREAM_DTMF_Text;

    void Awake()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        // getSystemService takes a Java string, so the service name is wrapped in a
        // java.lang.String object before the call.
        audioManager = currentActivity.Call<AndroidJavaObject>("getSystemService", new AndroidJavaObject("java.lang.String", "audio"));
    }

    void Start()
    {
    }

    public void Input()   //获取音量相关信息
    {
        // Each line reads one stream's current index from the device and logs it. The value is an
        // index within that stream's own range, not a percentage.
        UnityEngine.Debug.Log("电话 " + audioManager.Call<int>(currentVolume, STREAM_VOICE_CALL));
        UnityEngine.Debug.Log("系统 " + audioManager.Call<int>(currentVolume, STREAM_SYSTEM));
        UnityEngine.Debug.Log("铃声 " + audioManager.Call<int>(currentVolume, STREAM_RING));
        UnityEngine.Debug.Log("音乐 " + audioManager.Call<int>(currentVolume, STREAM_MUSIC));
    }

    public void Set()    //设置音量
    {
        UnityEngine.Debug.Log("________________________=");
        // Sets the music stream to index 6 with flags 0, so no volume panel is shown. The next
        // line reads the level back and logs it so the change can be checked.
        audioManager.Call("setStreamVolume", STREAM_MUSIC, 6, 0);

        UnityEngine.Debug.Log("音乐 " + audioManager.Call<int>(currentVolume, STREAM_MUSIC));
    }
}
