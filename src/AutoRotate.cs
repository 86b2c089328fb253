/*
 * Tracks the device screen orientation, tells listeners when it changes between portrait and
 * landscape, and lets callers pin the screen to one orientation. Update1 compares
 * Screen.orientation against the last seen value and invokes portraitEvent or landscapeEvent only
 * on a change. The Force methods set a flag and request an orientation, and Update1 holds that
 * request until the screen reports it. On iPad the component disables itself and each public
 * setter returns without acting.
 */
using System;
using UnityEngine;

/// <summary>
/// 监测屏幕方向，并回传给相应的处理模块
/// </summary>
public class AutoRotate : MonoBehaviour
{
    /// <summary>
    /// Invoked by Update1 for Portrait or PortraitUpsideDown; landscapeEvent fires only for
    /// LandscapeLeft.
    /// </summary>
    public System.Action portraitEvent;
    public System.Action landscapeEvent;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so the most recently awakened component is the one
    /// reachable here.
    /// </summary>
    public static AutoRotate instance;
    
    /// <summary>
    /// Only DisenableAutoRotate sets this, and once it is set Update1 returns at its second check
    /// on every call.
    /// </summary>
    bool _isDisableRotate;
    /// <summary>
    /// ForceToPortrait and ForceToLandscape set these two flags as opposites; Update1 clears each
    /// one once the screen reports the matching orientation.
    /// </summary>
    bool _isForcePort;
    bool _isForceLands;
    
    /// <summary>
    /// Starting at Portrait means a first Update1 on a portrait screen sees no change and raises no
    /// event.
    /// </summary>
    ScreenOrientation _last = ScreenOrientation.Portrait;
    private void Awake()
    {
        instance = this;
        if (UIManager.isIpad)
        {
            this.enabled = false;
        }
    }

    private void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// The checks run in order: iPad, disabled, forced landscape, forced portrait, then change
    /// detection, and each earlier branch returns before the later ones run.
    /// </summary>
    void Update1()
    {
        if (UIManager.isIpad)
        {
            return;
        }

        if (_isDisableRotate)
        {
            return;
        }
        if (_isForceLands)
        {
            // _last is recorded here so that a forced switch does not raise landscapeEvent on the
            // next call.
            if (Screen.orientation == ScreenOrientation.LandscapeLeft)
            {
                _last = Screen.orientation;
                _isForceLands = false;
            }
            return;
        }

        if (_isForcePort)
        {
            if (Screen.orientation == ScreenOrientation.Portrait)
            {
                _isForcePort = false;
                _last = Screen.orientation;
            }
            // While portrait is forced and the screen still reports LandscapeLeft, portrait is
            // requested again and autorotation is switched off.
            if (Screen.orientation == ScreenOrientation.LandscapeLeft)
            {
                Screen.orientation = ScreenOrientation.Portrait;
                Screen.autorotateToLandscapeLeft = false;
                Screen.autorotateToPortrait = false; 
                _last = Screen.orientation;
                Debug.Log(_last +" 强制竖屏时，还是横屏，再次强制竖屏 "+ _last);
            }
            Debug.Log("强制竖屏竖： "+ _last);
            return;
        }
        // Events fire only on a transition; for example, Portrait to Portrait returns here without
        // raising one.
        if (Screen.orientation == _last)
        {
            return;
        }
        
        _last = Screen.orientation;
        
        Debug.Log(ScreenOrientation.Portrait+" 现在请求的屏幕： "+ Screen.orientation);
        
        // LandscapeRight matches neither branch, but _last has already been updated, so it raises
        // no event.
        if (Screen.orientation == ScreenOrientation.Portrait|| Screen.orientation == ScreenOrientation.PortraitUpsideDown)
        {

            if (portraitEvent != null)
            {
                portraitEvent();
            }
            if (_isForceLands)
            {
                Screen.orientation = ScreenOrientation.LandscapeLeft;
            }
            
            Debug.Log("竖屏");
        }
        else if (Screen.orientation == ScreenOrientation.LandscapeLeft )
        {
            Debug.Log("进入横屏");
            if (landscapeEvent != null)
            {
                landscapeEvent();
            }
            Debug.Log("进入横屏强制竖屏 ： "+ _isForcePort);
            if (_isForcePort)
            {
                Screen.orientation = ScreenOrientation.Portrait;
            }

            Debug.Log("横屏");
        }
        Debug.Log(Screen.orientation);
        
    }

    public void Enable()
    {
    }

    public void Disable()
    {
    }

    public void SetToAutorotate()
    {

    }

    /// <summary>
    /// 取消自动旋转
    /// </summary>
    public void DisenableAutoRotate()
    {
        _isDisableRotate = true;
        Screen.autorotateToLandscapeLeft = false;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToLandscapeRight = false;
        Screen.autorotateToPortraitUpsideDown = false;
        // Reassigns the current orientation to pin it; orientations other than Portrait and
        // LandscapeLeft are left unassigned.
        if (Screen.orientation == ScreenOrientation.Portrait)
        {
            Screen.orientation = ScreenOrientation.Portrait;
        }
        else if (Screen.orientation == ScreenOrientation.LandscapeLeft)
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }
        Debug.Log("禁止自动旋转");
    }
    /// <summary>
    /// 设置为横屏
    /// </summary>
    public void SetToLandscape()
    {
        if (UIManager.isIpad)
        {
            return;
        }
        
        // Autorotate settings and force flags are left untouched, so the device may rotate away
        // again.
        Screen.orientation = ScreenOrientation.LandscapeLeft;
    }

    /// <summary>
    /// 设置为竖屏
    /// </summary>
    public void SetToPortrait()
    {
        if (UIManager.isIpad)
        {
            return;
        }
        
        // Unlike ForceToPortrait, no flag is set, so Update1 will not reassert portrait later.
        Screen.orientation = ScreenOrientation.Portrait;
        Screen.autorotateToLandscapeLeft = false;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToLandscapeRight = false;
        Screen.autorotateToPortraitUpsideDown = false;
    }

    /// <summary>
    /// 强制竖屏
    /// </summary>
    public void ForceToPortrait()
    {
        if (UIManager.isIpad)
        {
            return;
        }
        
        // Setting one flag and clearing the other keeps the two force modes exclusive.
        _isForcePort = true;
        _isForceLands = false;
        Screen.orientation = ScreenOrientation.Portrait;
        Screen.autorotateToLandscapeLeft = false;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToLandscapeRight = false;
        Screen.autorotateToPortraitUpsideDown = false;
    }

    public void ForceToLandscape()
    {
        if (UIManager.isIpad)
        {
            return;
        }
        
        _isForceLands = true;
        _isForcePort = false;
        // Requests LandscapeLeft and switches off all four autorotate settings; Update1 clears
        // _isForceLands once the screen reports it.
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        Screen.autorotateToLandscapeLeft = false;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToLandscapeRight = false;
        Screen.autorotateToPortraitUpsideDown = false;
    }

}
