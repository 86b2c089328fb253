using UnityEngine;
using com.sytelor;

/// <summary>
/// One room tile of the iPad design view. A click opens the room in the scene view, as
/// Ipad_HouseImage does for houses.
/// </summary>
public class Ipad_SceneImage : MonoBehaviour
{
    [SerializeField]
    UITexture _image;
    [SerializeField]
    UILabel _name;

    RoomSceneListItem _model;

    public void InfoSetScene(RoomSceneListItem model)
    {
        _model = model;
        model.GetName(str =>
        {
            _name.text = str;
        });
        model.GetSmallPicture(tex =>
        {
            if (null != tex && model == _model)
            {
                _image.mainTexture = tex;
            }
        });
    }

    void OnClick()
    {
        if (_model == null)
        {
            return;
        }
        PopupManager.ShowLoading("正在打开，请稍候……", false, -15, 1f, Ipad_ViewManager.RootTrans);

        UIManager.curSceneName = _model.code;
        _model.OpenRoomScene(g =>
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
    }
}
