/*
 * Renders one cover tile from an ImageListItem: a default texture is shown until the item's image
 * arrives, and a click opens the recommend scene view filtered to this item as a style list or a
 * space list.
 */
using UnityEngine;
using com.sytelor;

public class Ipad_Cover : MonoBehaviour
{
  [SerializeField]
  UITexture _image;
  [SerializeField]
  UILabel _name;

  ImageListItem _model;
  GameObject _mObj;
  bool _isStyle = true;

  bool _isShow = true;

  public GameObject obj
  {
    get
    {
      if (null == _mObj)
      {
        _mObj = gameObject;
      }
      return _mObj;
    }
  }

  /// <summary>
  /// 信息Set
  /// </summary>
  /// <param name="model"></param>
  /// <param name="isStyle"></param>
  public void InfoSet(ImageListItem model, bool isStyle)
  {
    _model = model;
    _isStyle = isStyle;
    // The placeholder stays if the callback later delivers a null texture.
    _image.mainTexture = UIManager.defaule;
    model.OnGetImage(delegate (Texture2D tex)
     {
       if (null != tex)
       {
         _image.mainTexture = tex;
       }
     });

    _name.text = _model.name;
  }

  void OnClick()
  {
    Transform parent = Ipad_ViewManager.RootTrans;
    PopupManager.ShowLoading("加载中……", false, -15, 1, parent);
    Ipad_ViewManager.Show(Ipad_ViewName.RecommendSceneView);
    Ipad_ViewManager.Hide(Ipad_ViewName.CoverView);
    // The view is shown before its static instance is used, and the cover view is hidden in the
    // same click.
    Ipad_RecommendSceneView.instance.SetCurFilterIdVsName(_model.name);
    if (_isStyle)
    {
      Ipad_RecommendSceneView.instance.InstStyleList(_model.id);

    }
    else
    {
      Ipad_RecommendSceneView.instance.InstSpaceList(_model.id);
    }
  }

  public void ShowHide(bool show)
  {
    // _isShow starts true to match an active object, so a repeated call with the same state does
    // not touch SetActive.
    if (_isShow == show)
    {
      return;
    }

    obj.SetActive(show);
    _isShow = show;
  }
}
