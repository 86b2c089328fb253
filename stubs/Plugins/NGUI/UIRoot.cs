// Stand-in for NGUI's UIRoot: the virtual screen height and the root's scale.
using System.Collections.Generic;
using UnityEngine;

public partial class UIRoot : MonoBehaviour
{
    public enum Scaling { Flexible, Constrained, ConstrainedOnMobiles }

    public static List<UIRoot> list = new List<UIRoot>();

    public Scaling scalingStyle = Scaling.Flexible;
    public int manualWidth = 1280;
    public int manualHeight = 720;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;
    public bool fitWidth = false;
    public bool fitHeight = true;

    public int activeHeight
    {
        get
        {
            int sh = Mathf.Max(Screen.height, 2), sw = Mathf.Max(Screen.width, 2);
            if (scalingStyle == Scaling.Flexible) return Mathf.Clamp(sh, minimumHeight, maximumHeight);
            float aspect = (float)sw / sh, initial = (float)manualWidth / manualHeight;
            if (fitWidth && fitHeight) return aspect < initial ? Mathf.RoundToInt(manualWidth / aspect) : manualHeight;
            if (fitWidth) return Mathf.RoundToInt(manualWidth / aspect);
            return manualHeight;
        }
    }

    public float pixelSizeAdjustment { get { return GetPixelSizeAdjustment(Screen.height); } }
    public float GetPixelSizeAdjustment(int height) { height = Mathf.Max(2, height); return (float)activeHeight / height; }

    public static float GetPixelSizeAdjustment(GameObject go)
    {
        UIRoot root = NGUITools.FindInParents<UIRoot>(go);
        return root != null ? root.pixelSizeAdjustment : 1f;
    }

    /// <summary>The screen's size in the UI units of the root above the transform.</summary>
    public static Vector2 ScreenSizeFor(Transform t)
    {
        UIRoot root = t != null ? NGUITools.FindInParents<UIRoot>(t.gameObject) : null;
        float adj = root != null ? root.pixelSizeAdjustment : 1f;
        return new Vector2(Screen.width * adj, Screen.height * adj);
    }

    void Awake() { UpdateScale(); }
    void OnEnable() { if (!list.Contains(this)) list.Add(this); }
    void OnDisable() { list.Remove(this); }
    void Start() { UpdateScale(); }
    void Update() { UpdateScale(); }

    public void UpdateScale()
    {
        float s = 2f / activeHeight;
        Vector3 ls = transform.localScale;
        if (Mathf.Abs(ls.x - s) > float.Epsilon || Mathf.Abs(ls.y - s) > float.Epsilon || Mathf.Abs(ls.z - s) > float.Epsilon)
            transform.localScale = new Vector3(s, s, s);
    }
}
