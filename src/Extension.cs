/*
 * Extension helpers for UI texture widgets and scroll lists. The SetImage overloads assign a
 * texture and pass sizing to SetSize. SetSize makes the widget pixel-perfect, fits it to the
 * maximum width while keeping its aspect ratio, and switches to height-based fitting if the height
 * then exceeds the maximum. SetImageDefault sets fixed dimensions with a free aspect ratio.
 * SetScrollFPS raises the frame rate while a list is dragged and lowers it once the list stops.
 */
using UnityEngine;

/// <summary>
/// 组件的扩张
/// 常用算法的实现
/// </summary>
public static class Extension
{
    /// <summary>
    /// 图像的原始大小最大宽高
    /// </summary>
    /// <param name="uiTex"></param>
    /// <param name="tex"></param>
    public static void SetImage(this UITexture uiTex, Texture2D tex, int maxW, int maxH = 0)
    {
        // A zero height limit means a square box of maxW.
        if (maxH == 0)
        {
            maxH = maxW;
        }
        uiTex.mainTexture = tex;
        uiTex.SetSize(maxW, maxH);
    }


    public static void SetImage(this UITexture uiTex, Texture tex, int maxW, int maxH = 0)
    {
        if (maxH == 0)
        {
            maxH = maxW;
        }
        uiTex.mainTexture = tex;
        uiTex.SetSize(maxW, maxH);
    }

    /// <summary>
    /// 图像的原始大小最大宽高
    /// </summary>
    /// <param name="uiTex"></param>
    /// <param name="maxSize"></param>
    public static void SetSize(this UITexture uiTex, int maxSize)
    {
        uiTex.SetSize(maxSize, maxSize);
    }

    /// <summary>
    /// 图像的原始大小最大宽高
    /// </summary>
    /// <param name="uiTex"></param>
    /// <param name="tex"></param>
    public static void SetImage(this UITexture uiTex, Texture tex, int maxSize, System.Action callback)
    {
        uiTex.mainTexture = tex;
        // The callback runs right after sizing, within the same call.
        uiTex.SetSize(maxSize, maxSize, callback);
    }

    /// <summary>
    /// 显示最大宽高
    /// </summary>
    /// <param name="uiTex"></param>
    /// <param name="maxW"></param>
    /// <param name="maxH"></param>
    public static void SetSize(this UITexture uiTex, int maxW, int maxH, System.Action callBack = null)
    {
        // A free aspect ratio first lets MakePixelPerfect take the texture's native width and
        // height.
        uiTex.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        uiTex.MakePixelPerfect();
        // With a width-based aspect ratio, setting the width rescales the height. Example: native
        // 400x200, maxW 300, maxH 100; width 300 gives height 150, which is over 100, so the
        // height is set to 100 and the width follows to 200.
        uiTex.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
        uiTex.width = maxW;
        if (uiTex.height > maxH)
        {
            uiTex.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
            uiTex.height = maxH;
        }
        if (callBack != null)
        {
            callBack();
        }
    }

    public static void SetImageDefault(this UITexture uiTex, int width, int height)
    {
        // Fills the area with UIManager.defauleGray at exactly the given size, ignoring the aspect
        // ratio.
        uiTex.mainTexture = UIManager.defauleGray;
        uiTex.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        uiTex.width = width;
        uiTex.height = height;
    }

    public static void SetImageDefault(this UITexture uiTex, Texture2D tex, int width, int height)
    {
        uiTex.mainTexture = tex;
        uiTex.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        uiTex.width = width;
        uiTex.height = height;
    }

    public static void SetScrollFPS(this WrapContent scroll, int move = 60, int stop = 30)
    {
        // Each call adds another pair of handlers, so calling it twice on one list registers both
        // pairs.
        scroll.ScrollView.onDragStarted += delegate
        {
            UIManager.SetFPS(move);
        };
        scroll.ScrollView.onStoppedMoving += delegate
        {
            UIManager.SetFPS(stop);
        };
    }
}
