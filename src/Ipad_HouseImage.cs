using UnityEngine;
using com.sytelor;

/// <summary>
/// One house tile of the iPad design view. A click keeps the house for Ipad_HouseMap and opens its
/// first room in the scene view.
/// </summary>
public class Ipad_HouseImage : MonoBehaviour
{
    [SerializeField]
    UITexture _image;
    [SerializeField]
    UILabel _name;

    HouseSceneListItem _model;

    public static HouseSceneListItem houseModel;                        /// 当前打开的户型

    public void InfoSetHouse(HouseSceneListItem model)
    {
        _model = model;
        model.GetName(str =>
        {
            _name.text = str;
        });
        model.GetImage(tex =>
        {
            if (null != tex && model == _model)
            {
                _image.mainTexture = tex;
            }
        }, HouseSceneImageType.Small);
    }

    void OnClick()
    {
        if (_model == null)
        {
            return;
        }
        houseModel = _model;
        PopupManager.ShowLoading("正在打开，请稍候……", false, -15, 1f, Ipad_ViewManager.RootTrans);

        _model.GetIncludeRoomList(list =>
        {
            if (list == null || list.Count < 1)
            {
                Loading.Close();
                PopupManager.Prompt("这个户型数据不存在，\n请查看后台数据！", 2, 1, false, null);
                return;
            }

            UIManager.curSceneName = list[0].code;
            list[0].OpenRoomScene(g =>
            {
                Loading.Close();
                if (g == null)
                {
                    return;
                }
                Ipad_ViewManager.Show(Ipad_ViewName.SceneView);
                Ipad_ViewManager.Hide(Ipad_ViewName.DesignView);
                Ipad_PreviewPanel.instance.ShowHideBtn();
                // The preview's back button returns to the design view.
                Ipad_PreviewPanel.instance.backEvent = callback =>
                {
                    Ipad_ViewManager.Show(Ipad_ViewName.DesignView);
                    Ipad_ViewManager.Hide(Ipad_ViewName.SceneView);
                    if (callback != null)
                    {
                        callback();
                    }
                };
            });
        });
    }
}
