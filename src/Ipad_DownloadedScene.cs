/*
 * Each row of the downloaded-scene list shows one scene's image, name and size, and toggles its
 * selection when clicked. Two static lists are shared by every row and by
 * Ipad_DownloadedSceneView: the rows that have started, and the ids of the selected scenes. A
 * row's selected look is always read from the id list, so a row bound to another item by InfoSet
 * shows that item's state. The view drives select-all, clear-all and the showing of the select
 * marks through the static methods.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ipad_DownloadedScene : MonoBehaviour
{
    [SerializeField]
    UITexture _image;
    [SerializeField]
    UILabel _name;
    [SerializeField]
    UILabel _size;
    [SerializeField]
    UISprite _selectTag;

    // select tag obj
    GameObject _mSelectTagObj;

    com.sytelor.RoomSceneListItem _model;
    bool _isSelect;

    #region expore property
    GameObject _selectTagObj
    {
        get
        {
            if (null == _mSelectTagObj)
            {
                _mSelectTagObj = _selectTag.gameObject;
            }

            return _mSelectTagObj;
        }
    }


    /// <summary>
    /// Ids of the selected scenes, shared by all rows; the view passes this same list to the delete
    /// request.
    /// </summary>
    static List<string> _idList = new List<string>();
    public static List<string> idList { get { return _idList; } }

    public static int SelectCount
    {
        get
        {
            if (null == _idList || _idList.Count < 1)
            {
                return 0;
            }

            return _idList.Count;
        }
    }


    /// <summary>
    /// Every row whose Start has run, so the static methods can restyle all rows at once.
    /// </summary>
    static List<Ipad_DownloadedScene> _list = new List<Ipad_DownloadedScene>();
    #endregion

    #region Life Cycle
    /// <summary>
    /// Destroying any one row empties both shared lists for every row, not just this row's entries.
    /// </summary>
    void OnDestroy()
    {
        if (null != _list)
        {
            _list.Clear();
        }

        if (null != _idList)
        {
            _idList.Clear();
        }
    }

    void Start()
    {
        _list.Add(this);

        UIEventListener.Get(gameObject).onClick += _OnSelect;
    }
    #endregion

    #region function
    /// <summary>
    /// 初始化数据
    /// </summary>
    /// <param name="model">数据</param>
    public void InfoSet(com.sytelor.RoomSceneListItem model)
    {
        _model = model; 

        _image.mainTexture = UIManager.defauleGray;
        // The 1024 image is tried first; the small picture is requested only when that returns
        // null, and the gray default stays if both fail.
        model.GetImage_1024(tex =>
        {
            if (null != tex)
            {
                _image.mainTexture = tex;
            }
            else
            {
                model.GetSmallPicture(mTex => 
                {
                    if (null != mTex)
                    {
                        _image.mainTexture = mTex;
                    }
                });
            }
        });

        _name.text = model.name;
        _size.text = model.GetAssetMemory();

        // The mark follows the shared id list, so a rebound row drops the look of its previous
        // item.
        if (_idList.Contains(_model.id))
        {
            _Select();
        }
        else
        {
            _Rest();
        }
    }

    /// <summary>
    /// 选择
    /// </summary>
    void _OnSelect(GameObject g)
    {
        // _isSelect belongs to this row object and is not reset in InfoSet, so the new state is
        // taken from whether the id is in _idList.
        _isSelect = !_idList.Contains(_model.id);

        Debug.Log("_isSelect " + _isSelect);
        if (_isSelect)
        {
            _idList.Add(_model.id);
            _Select();

            // An id is added only when absent, so the count has no duplicates; for example, 5
            // selected of 5 downloaded turns the header to select-all.
            if (_idList.Count == Ipad_DownloadedSceneView.instance.allDownloadScene.Count)
            {
                Ipad_DownloadedSceneView.instance.SelectAllState();
            }
        }
        else
        {
            _idList.Remove(_model.id);
            _Rest();
            // Any deselect makes select-all false in the header.
            Ipad_DownloadedSceneView.instance.CancelSelectAllState();
        }

        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    public static void CancelSeleAll()
    {
        for (int i = 0, max = _list.Count; i < max; i++)
        {
            _list[i]._Rest();
            _list[i]._isSelect = false;
        }

        _idList.Clear();
    }

    public static void SeleAll(List<com.sytelor.RoomSceneListItem> list)
    {
        // Only rows that have started are restyled; the id list below is filled from the data list
        // instead.
        for (int i = 0, max = _list.Count; i < max; i++)
        {
            _list[i]._Select();
            _list[i]._isSelect = true;
        }

        _idList.Clear();

        // Ids come from the data, so items with no row yet still count as selected.
        for (int i = 0, max = list.Count; i < max; i++)
        {
            _idList.Add(list[i].id);
        }
    }

    void _Select()
    {
        _selectTag.spriteName = "trolley_option_selected";
        _selectTag.color = UIManager.Select;
        _selectTag.MakePixelPerfect();
    }

    void _Rest()
    {
        _selectTag.spriteName = "option";
        _selectTag.color = new Color32(160, 160, 160, 255);
        _selectTag.MakePixelPerfect(); 
    }

    /// <summary>
    /// Shows or hides the select mark on every started row, in edit mode and when it closes.
    /// </summary>
    public static void SwitchTag(bool isShow)
    {
        for (int i = 0, max = _list.Count; i < max; i++)
        {
            _list[i]._selectTagObj.SetActive(isShow);
        }
    }
    #endregion
}
