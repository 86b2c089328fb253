// Stand-in for NGUI's UICamera: delivers the host's taps, drags and typing as NGUI events.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public partial class UICamera : MonoBehaviour
{
    public partial class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 delta;
        public Vector2 totalDelta;
        public GameObject current;
        public GameObject pressed;
        public GameObject dragged;
        public bool dragStarted;
    }

    public static List<UICamera> list = new List<UICamera>();
    public static UICamera current;
    public static MouseOrTouch currentTouch;
    public static int currentTouchID = -100;
    public static Vector2 lastEventPosition;
    public static GameObject hoveredObject;
    public static GameObject genericEventHandler;
    public static bool inputHasFocus;
    static GameObject mSelected;
    static Camera mCurrentCamera;
    static int mTouches;

    public static Camera currentCamera { get { return mCurrentCamera != null ? mCurrentCamera : mainCamera; } set { mCurrentCamera = value; } }
    public static int touchCount { get { return mTouches; } }
    public static bool isOverUI { get { return hoveredObject != null || (currentTouch != null && currentTouch.pressed != null); } }

    public static Camera mainCamera
    {
        get
        {
            UICamera cam = eventHandler;
            return cam != null ? cam.cachedCamera : null;
        }
    }

    public static UICamera eventHandler
    {
        get
        {
            foreach (var c in list) if (c != null && c.enabled && c.gameObject.activeInHierarchy) return c;
            return null;
        }
    }

    public Camera cachedCamera { get { return GetComponent<Camera>(); } }

    public static GameObject selectedObject
    {
        get { return mSelected; }
        set
        {
            if (mSelected == value) return;
            GameObject old = mSelected;
            mSelected = null;
            if (old != null) Notify(old, "OnSelect", false);
            mSelected = value;
            if (value != null) Notify(value, "OnSelect", true);
        }
    }

    void Awake() { if (!list.Contains(this)) list.Add(this); }
    void OnEnable() { if (!list.Contains(this)) list.Add(this); }
    void OnDisable() { list.Remove(this); }
    void OnDestroy() { list.Remove(this); }

    static readonly BindingFlags kFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    /// <summary>Calls the method of that name on every script of the object, as SendMessage does.</summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy) return;
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
        {
            if (mb == null) continue;
            for (System.Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo found = null;
                foreach (MethodInfo m in t.GetMethods(kFlags | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != funcName) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0 || (ps.Length == 1 && (obj == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(obj)))) { found = m; break; }
                }
                if (found == null) continue;
                found.Invoke(mb, found.GetParameters().Length == 0 ? null : new object[] { obj });
                break;
            }
        }
        if (genericEventHandler != null && genericEventHandler != go) Notify(genericEventHandler, funcName, obj);
    }

    static bool Accepts(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return false;
        Collider col = go.GetComponent<Collider>();
        if (col != null && !col.enabled) return false;
        UIButton btn = go.GetComponent<UIButton>();
        return btn == null || btn.isEnabled;
    }

    static void Begin(GameObject go)
    {
        current = eventHandler;
        currentTouchID = -1;
        if (currentTouch == null) currentTouch = new MouseOrTouch();
        currentTouch.current = go;
        currentTouch.delta = Vector2.zero;
        currentTouch.totalDelta = Vector2.zero;
        currentTouch.dragStarted = false;
        hoveredObject = go;
        mTouches = 1;
    }

    static void End()
    {
        currentTouch.pressed = null;
        currentTouch.dragged = null;
        currentTouch.current = null;
        hoveredObject = null;
        mTouches = 0;
        currentTouchID = -100;
    }

    /// <summary>The host's tap on an object: press, select, release and click, as NGUI sends them. False when the object takes no touches.</summary>
    public static bool Tap(GameObject go)
    {
        if (!Accepts(go)) return false;
        // While the click is delivered, Input holds the one touch that ends, as on a device.
        Touch[] held = Input.touches;
        EngineHost.SetTouches(new Touch { position = Input.mousePosition, phase = TouchPhase.Ended });
        try
        {
            Begin(go);
            currentTouch.pressed = go;
            Notify(go, "OnPress", true);
            selectedObject = go;
            Notify(go, "OnPress", false);
            Notify(go, "OnClick", null);
            End();
        }
        finally { EngineHost.SetTouches(held); }
        return true;
    }

    /// <summary>Two taps in a row, then OnDoubleClick.</summary>
    public static bool DoubleTap(GameObject go)
    {
        if (!Tap(go)) return false;
        Tap(go);
        Begin(go);
        Notify(go, "OnDoubleClick", null);
        End();
        return true;
    }

    /// <summary>The host's drag that starts on an object and moves it by delta (screen pixels) over the given number of steps, all in this frame.</summary>
    public static bool Drag(GameObject go, Vector2 delta, int steps = 1)
    {
        if (!Accepts(go)) return false;
        Begin(go);
        currentTouch.pressed = go;
        currentTouch.dragged = go;
        Notify(go, "OnPress", true);
        currentTouch.dragStarted = true;
        Notify(go, "OnDragStart", null);
        if (steps < 1) steps = 1;
        for (int i = 0; i < steps; ++i)
        {
            currentTouch.delta = delta / steps;
            currentTouch.totalDelta += currentTouch.delta;
            currentTouch.pos += currentTouch.delta;
            lastEventPosition = currentTouch.pos;
            Notify(go, "OnDrag", currentTouch.delta);
        }
        Notify(go, "OnDragEnd", null);
        Notify(go, "OnPress", false);
        End();
        return true;
    }

    /// <summary>The host's typing into the UIInput on (or under) the object: selects it, sets the text, and submits it when asked.</summary>
    public static bool Type(GameObject go, string text, bool submit = false)
    {
        if (go == null) return false;
        UIInput input = go.GetComponent<UIInput>();
        if (input == null) input = go.GetComponentInChildren<UIInput>();
        if (input == null || !Tap(input.gameObject)) return false;
        input.value = text;
        if (submit) input.Submit();
        if (selectedObject == input.gameObject) selectedObject = null;
        return true;
    }
}
