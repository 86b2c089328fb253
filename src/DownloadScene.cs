/*
 * A selectable row in the list of downloaded scenes. Every live row registers itself in a static
 * list. The ids of selected rows sit in a shared static idList, which InfoSet reads to restore a
 * row's tick and _OnSelect edits on each tap. Taps also report to SceneDownload.instance so its
 * select-all state follows the rows. The static SeleAll and CancelSeleAll flip every registered
 * row at once.
 */
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;
#pragma warning disable 0649

public class DownloadScene : MonoBehaviour
{
    [SerializeField] UITexture _image;
    [SerializeField] UILabel _name;
    [SerializeField] UILabel _size;
    [SerializeField] GameObject _delete;
    [SerializeField] GameObject _selectTag;
    //
    RoomSceneListItem _model;
    bool _isSelect;
    static List<DownloadScene> _list = new List<DownloadScene>();
    public static List<string> idList = new List<string>();

    public static int SelectCount
    {
        get
        {
            return (null == idList || idList.Count < 1) ? 0 : idList.Count;
        }
    }

    /// <summary>
    /// Both lists are static, so destroying any one row empties them for all rows.
    /// </summary>
    void OnDestroy()
    {
        _list.Clear();
        idList.Clear();
    }

    void Start()
    {
        _list.Add(this);

        UIEventListener.Get(_delete).onClick += _OnSelect;
    }

    public void InfoSet(RoomSceneListItem model, int index)
    {
        _model = model;
        model.GetName(str =>
        {
            _name.text = str;
        });
        _size.text = model.GetAssetMemory();
        _model.GetSmallPicture(tex =>
        {
            if (null != tex)
            {
                _image.mainTexture = tex;
            }
        });
        // A row can be rebound to another item, so its tick is rebuilt from idList rather than
        // kept. An id missing from idList makes Find return null, which leaves the row unticked.
        if (null == idList || idList.Count < 1)
        {
            _isSelect = false;
            _selectTag.SetActive(false);
            return;
        }
        string id = idList.Find(item =>
        {
            return item == model.id;
        });
        if (string.IsNullOrEmpty(id))
        {
            _isSelect = false;
            _selectTag.SetActive(false);
        }
        else
        {
            _isSelect = true;
            _selectTag.SetActive(true);
        }
    }

    void _OnSelect(GameObject g)
    {
        _isSelect = !_isSelect;
        _selectTag.SetActive(_isSelect);
        Debug.Log("_isSelect " + _isSelect);
        if (_isSelect)
        {
            idList.Add(_model.id);
            // Example: with 5 downloaded scenes, ticking the fifth brings idList to 5 entries and
            // turns select-all on. Any untick always turns it off.
            if (idList.Count == SceneDownload.instance._allDownloadScene.Count) {
                SceneDownload.instance.SelectAllState();
            }
        }
        else
        {
            idList.Remove(_model.id);
            SceneDownload.instance.CancelSelectAllState();
        }

        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    public static void CancelSeleAll()
    {
        for (int i = 0, n = _list.Count; i < n; i++)
        {
            _list[i]._selectTag.SetActive(false);
            _list[i]._isSelect = false;
        }
        idList.Clear();
    }

    /// <summary>
    /// Ticks every registered row and replaces idList with the ids of the given list, so the
    /// selection matches that list even for items that have no live row.
    /// </summary>
    public static void SeleAll(List<RoomSceneListItem> list)
    {
        for (int i = 0, n = _list.Count; i < n; i++)
        {
            _list[i]._selectTag.SetActive(true);
            _list[i]._isSelect = true;
        }
        idList.Clear();
        for (int i = 0, n = list.Count; i < n; i++)
        {
            idList.Add(list[i].id);
        }
    }
}
