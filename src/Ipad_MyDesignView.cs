using UnityEngine;
using System.Collections.Generic;
using com.sytelor;

/// <summary>
/// 我的设计（Ipad）：我的全景；点击打开全景，长按删除
/// </summary>
public class Ipad_MyDesignView : MonoBehaviour
{
    [SerializeField]
    Transform _parent;
    [SerializeField]
    MyDesignItem _prefab;

    /// <summary>
    /// Reloaded each time the view is shown, since it is hidden, not deleted, between visits.
    /// </summary>
    void OnEnable()
    {
        _InstList();
    }

    void _InstList()
    {
        PopupManager.ShowLoading("加载中……");
        ModelManager.OnGetPanoramaList(list =>
        {
            //先清空原有的
            for (int i = 0; i < _parent.childCount; i++)
            {
                Destroy(_parent.GetChild(i).gameObject);
            }
            list = list ?? new List<PanoramaListItem>();
            for (int i = 0; i < list.Count; i++)
            {
                MyDesignItem item = Instantiate(_prefab);
                Transform t = item.transform;
                t.parent = _parent;
                t.localScale = Vector3.one;
                // The row template is kept hidden in the view, so each copy is shown here.
                t.gameObject.SetActive(true);
                item.InfoSet(list[i], _OnOpen, _InstList);
            }
            _parent.GetComponent<UIGrid>().Reposition();
            Loading.Close();
        });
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
                Ipad_ViewManager.Show(Ipad_ViewName.FullshotView, 1f);
                Ipad_ViewManager.Hide(Ipad_ViewName.My);
                Ipad_ViewManager.Hide(Ipad_ViewName.MyDesignView);
                Ipad_FullShotView.instance.Open(list, null);
                Ipad_FullShotView.instance.backDel = () =>
                {
                    model.CloseAsset();
                    Ipad_ViewManager.Show(Ipad_ViewName.My, 1f);
                    Ipad_ViewManager.Show(Ipad_ViewName.MyDesignView, 1f);
                    Ipad_ViewManager.Delete(Ipad_ViewName.FullshotView);
                };
            });
        }, 1f);
        model.OpenAsset(f =>
        {
            PopupManager.progressBarValue = f;
        });
    }
}
