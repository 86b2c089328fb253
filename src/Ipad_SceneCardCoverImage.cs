/*
 * One tile in the scene-card cover list. InfoSet stores its list index and shows a gray
 * placeholder, then the card's image and name. A click switches to the scene-card view and opens
 * it at this index within the cover view's current card list.
 */
using com.sytelor;
using UnityEngine;

public class Ipad_SceneCardCoverImage : MonoBehaviour
{
    [SerializeField]
    UITexture _image;
    [SerializeField]
    UILabel _name;

    private int _index;

    void OnClick()
    {
        Ipad_ViewManager.Show(Ipad_ViewName.sceneCardView);
        Ipad_ViewManager.Hide(Ipad_ViewName.SceneCardCoverView);
        Ipad_ViewManager.Hide(Ipad_ViewName.MainMenuPanel);
        // Adds WebCameraTest to the UI camera only if it is not already there, so repeat clicks do
        // not stack components.
        if (UICamera.mainCamera.GetComponent<WebCameraTest>() == null)
        {
            UICamera.mainCamera.gameObject.AddComponent<WebCameraTest>();
        }
        // Passes the cover view's current list, which must still be the list this tile's index was
        // taken from.
        SceneCardView._instance.SetSceneCardListInfo(_index, Ipad_SceneCardCoverView.instance.cardListData);
    }

    public void InfoSet(SceneCardListItem model, int index)
    {
        _index = index;
        _image.mainTexture = UIManager.defauleGray;
        model.GetImage(
            (tex)=> 
            {
                // Assigns the result even when it is null, unlike the null check in
                // Ipad_RecommendScene.
                _image.mainTexture = tex;
            });
        _name.text = model.GetName();
    }
}
