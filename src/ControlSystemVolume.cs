using System;
using UnityEngine;

public class ControlSystemVolume : Singleton<ControlSystemVolume>
{
    public void Open()
    {
#if UNITY_ANDROID && !UNITY_EDITOR
        AndroidVolume.SetVolue();
#elif UNITY_IOS && !UNITY_EDITOR
		IosVolue.SetVolume();
#endif
    }

    public void ToDefault()
    {
#if UNITY_ANDROID && !UNITY_EDITOR
        AndroidVolume.SetDefaultVolume();
#elif UNITY_IOS && !UNITY_EDITOR
		IosVolue.SetDefaultVolume();
#endif
    }
}

/// <summary>
/// 专门用于音量调控
/// </summary>
public static class AndroidVolume
{

    private const int STREAM_MUSIC = 3;


    /// <summary>
    /// 音量调控的管理对象
    /// </summary>
    public static AndroidJavaObject _mAudioManager;

    /// <summary>
    /// 音量调控管理对象
    /// </summary>
    public static AndroidJavaObject audioManager
    {
        get
        {
            if (_mAudioManager == null)
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                _mAudioManager = jo.Call<AndroidJavaObject>("getSystemService",
                    new AndroidJavaObject("java.lang.String", "audio"));
            }
            return _mAudioManager;
        }
    }

    /// <summary>
    /// 获取当前音量
    /// </summary>
    /// <value>The get music volume.</value>
    public static int GetMusicVolume
    {
        get { return audioManager.Call<int>("getStreamVolume", STREAM_MUSIC); }
    }

    /// <summary>
    /// 设置当前音量
    /// </summary>
    /// <value>The set music volume.</value>
    public static int SetMusicVolume
    {
        set { audioManager.Call("setStreamVolume", STREAM_MUSIC, value, 0); }
    }

    private static int _defaultValue;

    public static void SetVolue()
    {
        var maxVolume = audioManager.Call<int>("getStreamMaxVolume", STREAM_MUSIC);
        _defaultValue = GetMusicVolume;
        if (_defaultValue <= maxVolume * 0.3f)
        {
            var target = (int)(maxVolume * 0.5f);
            SetMusicVolume = target == 0 ? 8 : target;
        }
    }

    public static void SetDefaultVolume()
    {
        SetMusicVolume = _defaultValue;
    }
}
