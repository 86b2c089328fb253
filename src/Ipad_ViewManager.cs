/*
 * Static view registry. Views are prefabs loaded from Resources under "43/" by enum name, placed
 * under a UI root that is created on first access, and cached with one instance per name. Show
 * reactivates a cached view or creates it. Hide deactivates it. Delete destroys it, removes it
 * from the cache, then unloads unused assets and forces a garbage collection. DeleteAllExcept
 * keeps up to three views, and HideA fades a view out before deactivating it.
 */
using UnityEngine;
using System.Collections.Generic;
//  类名：视图管理器
public class Ipad_ViewManager : MonoBehaviour
{
  private static UIRoot _mRoot;
  private static Transform _mVerticalRoot;

  /// <summary>
  /// 缓存当前界面用
  /// </summary>
  static Dictionary<Ipad_ViewName, GameObject> _cacheView = new Dictionary<Ipad_ViewName, GameObject>();

  static bool _isTweenFinish = true;


  public static UIRoot root
  {
    get
    {
      if (null == _mRoot)
      {
        // Reading RootTrans creates the UI root on first access if needed.
        _mRoot = RootTrans.GetComponent<UIRoot>();
      }

      return _mRoot;
    }
  }

  public static Transform RootTrans
  {
    get
    {
      if (null == _mVerticalRoot)
      {
        // InstUIRoot stores the new transform in _mVerticalRoot, so the root is created once.
        InstUIRoot("UIRoot");
      }

      return _mVerticalRoot;
    }
  }

  /// <summary>
  /// 展示
  /// </summary>
  /// <param name="viewName"></param>
  public static void Show(Ipad_ViewName viewName, float scale = 1)
  {
    if (_cacheView.ContainsKey(viewName))
    {
      _cacheView[viewName].SetActive(true);
    } else
    {
      // If the prefab fails to load, nothing is cached, so the next Show tries the load again.
      _Inst(viewName, RootTrans, scale);
    }
  }

  /// <summary>
  /// 隐藏
  /// </summary>
  /// <param name="viewName"></param>
  public static void Hide(Ipad_ViewName viewName)
  {
    // A view that was never created is ignored.
    if (_cacheView.ContainsKey(viewName))
    {
      _cacheView[viewName].SetActive(false);
    }
  }

  public static void HideA(Ipad_ViewName viewName)
  {
    // The view must be cached and carry both a TweenAlpha and a UIPanel; an uncached name makes
    // the dictionary indexer throw.
    GameObject v = _cacheView[viewName];
    TweenAlpha a = v.GetComponent<TweenAlpha>();
    UIPanel panel = v.GetComponent<UIPanel>();
    panel.alpha = 1;
    a.ResetToBeginning();
    a.Play(true);
    _isTweenFinish = true;
    // Each call appends another onFinished handler. The shared flag lets a handler act only while
    // it is true; that handler resets the flag and restores full panel alpha.
    EventDelegate.Add(a.onFinished, () =>
    {
      if (_isTweenFinish)
      {
        v.SetActive(false);
        _isTweenFinish = false;
        panel.alpha = 1;
      }
    });
  }


  /// <summary>
  /// 删除
  /// </summary>
  /// <param name="viewName"></param>
  public static void Delete(Ipad_ViewName viewName)
  {
    if (_cacheView.ContainsKey(viewName))
    {
      Destroy(_cacheView[viewName]);
      _cacheView.Remove(viewName);

      Resources.UnloadUnusedAssets();
      System.GC.Collect();
    }
  }

  public static void DeleteAllExcept(Ipad_ViewName view1, Ipad_ViewName view2, Ipad_ViewName view3)
  {
    // The keys are copied first because removing entries while enumerating the dictionary would
    // throw.
    List<Ipad_ViewName> keys = new List<Ipad_ViewName>(_cacheView.Keys);
    for (int i = 0; i < keys.Count; i++)
    {
      Ipad_ViewName name = keys[i];

      if (name == view1 || name == view2 || name == view3)
        continue;

      // Unlike Delete, this does not unload assets or force a collection.
      Destroy(_cacheView[keys[i]]);
      _cacheView.Remove(keys[i]);
    }
  }

  static void _Inst(Ipad_ViewName viewName, Transform parent, float scale = 1)
  {
    // The enum name is the prefab name, so HalfBgPanel loads "43/HalfBgPanel".
    Transform viewTrans = _Inst(viewName.ToString(), parent, scale);
    if (null == viewTrans)
    {
      return;
    }

    // Only reached from Show after ContainsKey returned false, so Add never sees a duplicate key
    // there.
    _cacheView.Add(viewName, viewTrans.gameObject);
  }

  static Transform _Inst(string name, Transform parent, float scale = 1)
  {
    Transform perfabObj = Resources.Load<Transform>("43/" + name);

    if (null == perfabObj)
    {
      Debug.Log("可能是预制件的名称与不对 ： " + name);
      return null;
    }


    Transform obj = GameObject.Instantiate(perfabObj);
    obj.parent = parent;
    obj.localScale = Vector3.one * scale;
    obj.localPosition = Vector3.zero;
    return obj;
  }

  public static Transform InstUIRoot(string name)
  {
    Transform perfabObj = Resources.Load<Transform>("43/" + name);

    Transform obj = GameObject.Instantiate(perfabObj);
    obj.localScale = Vector3.one;
    // The root is placed 5 units right of the origin and renamed "UI Root".
    obj.localPosition = new Vector3(5, 0, 0);
    obj.name = "UI Root";
    _mVerticalRoot = obj;
    return obj;
  }

  public static void ShowHint(Ipad_ViewName name)
  {

    Debug.Log("Hint: " + name.ToString());
    // Hint prefabs come from "Hint/" and are not cached, so each call adds a new copy under the
    // root.
    Transform perfabObj = Resources.Load<Transform>("Hint/" + name);
    Transform obj = GameObject.Instantiate(perfabObj);
    obj.parent = RootTrans;
    obj.localScale = Vector3.one;
    obj.localPosition = Vector3.zero;
  }
}
