using UnityEngine;
using System.Collections.Generic;
using com.sytelor;

/// <summary>
/// 我的设计：我的全景，按空间和风格筛选；点击打开全景，长按删除
/// </summary>
public class MyDesign : MonoBehaviour
{
    public static MyDesign instance;

    [SerializeField]
    UILabel _count;
    [SerializeField]
    GameObject _noDesign;
    [SerializeField]
    Transform _parent;
    [SerializeField]
    MyDesignItem _prefab;

    string _mSpaceId = "1";
    string _mStyleId = "1";
    List<PanoramaListItem> _list = new List<PanoramaListItem>();

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// Reloaded each time the view is shown, since it is hidden, not deleted, between visits.
    /// </summary>
    void OnEnable()
    {
        _InstList();
    }

    /// <summary>
    /// 空间，设置后重新加载
    /// </summary>
    public string spaceId
    {
        get { return _mSpaceId; }
        set
        {
            _mSpaceId = value;
            _InstList();
        }
    }

    /// <summary>
    /// 风格，设置后重新加载
    /// </summary>
    public string styleId
    {
        get { return _mStyleId; }
        set
        {
            _mStyleId = value;
            _InstList();
        }
    }

    void _InstList()
    {
        PopupManager.ShowLoading("加载中……");
        ModelManager.OnGetPanoramaList(list =>
        {
            _list = list ?? new List<PanoramaListItem>();
            _count.text = _list.Count.ToString();
            _noDesign.SetActive(_list.Count < 1);
            _InstItem();
            Loading.Close();
        }, _mSpaceId, _mStyleId, string.Empty);
    }

    void _InstItem()
    {
        //先清空原有的
        for (int i = 0; i < _parent.childCount; i++)
        {
            Destroy(_parent.GetChild(i).gameObject);
        }
        for (int i = 0; i < _list.Count; i++)
        {
            MyDesignItem item = Instantiate(_prefab);
            Transform t = item.transform;
            t.parent = _parent;
            t.localScale = Vector3.one;
            // The row template is kept hidden in the view, so each copy is shown here.
            t.gameObject.SetActive(true);
            item.InfoSet(_list[i], _OnOpen, _InstList);
        }
        _parent.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// The row has the panorama's faces on the device by now; the panorama scene opens under the
    /// panorama view.
    /// </summary>
    void _OnOpen(PanoramaListItem model)
    {
        UIManager.CurrentPanorama = model;
        PopupManager.ProgBar("全景打开中……", () =>
        {
            model.GetProducts(list =>
            {
                ProgressBar.DestroyObj();
                ViewManager.ShowVertical(ViewName.FullShotPreview);
                ViewManager.Hide(ViewName.MyDesign);
                ViewManager.Hide(ViewName.ViewExchange);
                FullShotViewModel.instance.Open(list, null);
                FullShotViewModel.instance.backDel = () =>
                {
                    model.CloseAsset();
                    ViewManager.ShowVertical(ViewName.MyDesign);
                    ViewManager.ShowVertical(ViewName.ViewExchange);
                    ViewManager.Delete(ViewName.FullShotPreview);
                };
            });
        }, 1f);
        model.OpenAsset(f =>
        {
            PopupManager.progressBarValue = f;
        });
    }
}
