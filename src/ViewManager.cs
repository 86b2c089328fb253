/*
 * Static loader and cache for NGUI views. Each ViewName is instantiated from the Resources prefab
 * "View/<name>" and kept in _cacheView so it can be shown, hidden, faded out or destroyed later.
 * The vertical and horizontal UI roots are created on first access, and root reads its UIRoot from
 * the vertical root.
 */
using System.Collections.Generic;
using UnityEngine;

public class ViewManager : MonoBehaviour {

    /// <summary>
    /// Holds at most one instance per ViewName; _Inst uses Dictionary.Add, so callers check the key
    /// first, as ShowVertical does.
    /// </summary>
    private static Dictionary<ViewName, GameObject> _cacheView = new Dictionary<ViewName, GameObject>();
    private static UIRoot _mRoot;
    private static Transform _mVerticalRoot;
    private static Transform _mHorizontalRoot;
    /// <summary>
    /// Shared by every HideA call and their fade-finish callbacks.
    /// </summary>
    static bool _isTweenFinish = true;

    public static UIRoot root
    {
        get
        {
            if (null == _mRoot)
            {
                _mRoot = verticalRoot.GetComponent<UIRoot>();
            }
            return _mRoot;
        }
    }

    
    public static Transform verticalRoot
    {
        get
        {
            if (null == _mVerticalRoot)
            {
                // InstUIRoot renames every root it creates to "UI Root", so the horizontal root
                // carries that name too.
                _mVerticalRoot = InstUIRoot("UI Root");
            }
            return _mVerticalRoot;
        }
    }

    public static Transform horizontalRoot
    {
        get
        {
            if (null == _mHorizontalRoot)
            {
                _mHorizontalRoot = InstUIRoot("UI Root_16-9");
            }
            return _mHorizontalRoot;
        }
    }

    /// <summary>
    /// Unity's overloaded null check makes a destroyed root compare equal to null, so the next
    /// horizontalRoot access builds a new one.
    /// </summary>
    public static void DestroyHoriRoot()
    {
        if (null != _mHorizontalRoot)
        {
            Object.Destroy(_mHorizontalRoot.gameObject);
        }
    }

    /// <summary>
    /// 屏幕高
    /// </summary>
    public static int ScreenHeight
    {
        set { root.manualHeight = value; }
        get { return root.manualHeight; }
    }

    /// <summary>
    /// Returns null for a view that is not cached.
    /// </summary>
    public static Transform GetViewTrans(ViewName name)
    {
        if (_cacheView.ContainsKey(name))
        {
            GameObject g = _cacheView[name];
            return g.transform;
        }
        return null;
    }

    
    /// <summary>
    /// A cached view is only reactivated and keeps its current scale. Otherwise it is instantiated
    /// under the vertical root at the given scale, and null is returned when the prefab is not
    /// found.
    /// </summary>
    public static Transform ShowVertical(ViewName viewName,float scale=1f)
    {
        if (_cacheView.ContainsKey(viewName))
        {
            GameObject g = _cacheView[viewName];
            g.SetActive(true);
            return g.transform;
        }
        return _Inst(viewName, verticalRoot,scale);
    }

    public static void Hide(ViewName viewName)
    {
        if (_cacheView.ContainsKey(viewName))
        {
            _cacheView[viewName].SetActive(false);
            UIManager.DebugErr("隐藏界面： " + viewName);
        }
    }
    /// <summary>
    /// The view must be cached and carry TweenAlpha and UIPanel, or this throws. The fade restarts
    /// from the beginning with alpha 1. The finish callback hides the view only while the shared
    /// flag is set, then clears it.
    /// </summary>
    public static void HideA(ViewName viewName)
    {
        var view = _cacheView[viewName];
        var a = view.GetComponent<TweenAlpha>();
        var panel = view.GetComponent<UIPanel>();
        panel.alpha = 1;
        a.ResetToBeginning();
        a.Play(true);
        _isTweenFinish = true;
        EventDelegate.Add(a.onFinished,()=> {

            if (_isTweenFinish)
            {
                view.SetActive(false);
                _isTweenFinish = false;
                panel.alpha = 1;
            }
        });
    }
    /// <summary>
    /// Besides destroying and uncaching the view, this unloads unused assets and forces a garbage
    /// collection.
    /// </summary>
    public static void Delete(ViewName viewName)
    {
        if (_cacheView.ContainsKey(viewName))
        {
            Object.Destroy(_cacheView[viewName]);
            _cacheView.Remove(viewName);
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
            UIManager.DebugErr("删除界面： " + viewName);
        }
    }

    public static void DeleteAllExcept(ViewName v1,ViewName v2)
    {
        // Keys are copied first because removing from a Dictionary while enumerating its keys
        // would throw.
        List<ViewName> list = new List<ViewName>(_cacheView.Keys);

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != v1 && list[i] != v2)
            {
                Object.Destroy(_cacheView[list[i]]);
                _cacheView.Remove(list[i]);
            }
        }

        // Switches to portrait, then shows both kept views, instantiating any that are missing,
        // and resets their scale and position.
        Screen.orientation = ScreenOrientation.Portrait;
        ScreenHeight = 2001;
        var v = ViewManager.ShowVertical(v1);
        v.localScale = Vector3.one;
        v.localPosition = Vector3.zero;
        var t = ViewManager.ShowVertical(v2);
        t.localScale = Vector3.one;
        t.localPosition = Vector3.zero;
        UIManager.DebugErr("ViewManager 强退显示界面：" + v1 + "  " + v2 +"  "+ t.name + "   " + t.gameObject.activeSelf);
    }


    /// <summary>
    /// The view is cached only when instantiation succeeds.
    /// </summary>
    private static Transform _Inst(ViewName viewName, Transform parent, float scale=1f)
    {

        Transform t = _Inst(viewName.ToString(), parent, scale);
        if (null == t)
        {
            return null;
        }
        _cacheView.Add(viewName, t.gameObject);
        return t;
        
    }
    private static Transform _Inst(string name, Transform parent, float scale = 1f)
    {

        // Returns null and logs when no prefab exists at "View/<name>"; otherwise the copy is
        // parented and placed at the local origin with the given uniform scale.
        Transform pre = Resources.Load<Transform>("View/" + name);
        if (null == pre)
        {
            Debug.Log("可能是预制件的名称与不对 ： " + name);
            return null;
        }

        Transform t = GameObject.Instantiate(Resources.Load<Transform>("View/" + name));
        t.parent = parent;
        t.localScale = Vector3.one * scale;
        t.localPosition = Vector3.zero;

        return t;
    }


    public static void InstVerticalRoot(string name)
    {
        _mVerticalRoot = InstUIRoot(name);
    }
    /// <summary>
    /// Creates a root with no parent from the "View/&lt;name&gt;" prefab.
    /// </summary>
    public static Transform InstUIRoot(string name)
    {
        Transform t = GameObject.Instantiate(Resources.Load<Transform>("View/" + name));
        t.localScale = Vector3.one;
        t.localPosition = new Vector3(2, 0, 0);
        t.name = "UI Root";//为了其他脚本不用改名字；直接赋值为 “UI Root”...
        return t;
    }


}
