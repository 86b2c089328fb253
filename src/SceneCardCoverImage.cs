/*
 * Opens the scene card view on a tap of a cover tile, sets up each tile's cover picture and name,
 * and keeps drags from counting as taps. OnPress records the list's scroll position so that
 * SceneCardCoverView can put it back, and OnClick passes this tile's index to the card view.
 */
using System.Collections;
using UnityEngine;
using com.sytelor;

public class SceneCardCoverImage : MonoBehaviour {

    [SerializeField]
    private UITexture _image;
    [SerializeField]
    private UILabel _name;

    private int _index;

    private void OnPress(bool b)
    {
        if (b)
        {
            // Records the position only on press-down, not on release.
            SceneCardCoverView.instance.RecodePanelPos();
        }
    }

    private void OnClick()
    {
        SceneCardCoverView.instance.list.ScrollView.forceStop = true;
        float recodeMove = SceneCardCoverView.instance.list.ScrollView.moveValue.y;
        // A vertical move beyond ±5 counts as a drag: the scroll is stopped and cleared, and the
        // tap is ignored. For example, y = 7 returns early and y = 3 opens the card view.
        if (recodeMove > 5 || recodeMove < -5)
        {
            SceneCardCoverView.instance.list.ScrollView.forceStop = true;
            SceneCardCoverView.instance.list.ScrollView.moveValue = Vector3.zero;
            return;
        }
        ViewManager.ShowVertical(ViewName.SceneCardView, 1);
        SceneCardCoverView.instance.SetPanelPos();
        ViewManager.Hide(ViewName.SceneCardCoverView);
        ViewManager.Hide(ViewName.ViewExchange);
        // The camera gets at most one WebCameraTest component, however many tiles are tapped.
        if ( UICamera.mainCamera.GetComponent<WebCameraTest>() == null )
        {
            UICamera.mainCamera.gameObject.AddComponent<WebCameraTest>();
        }
        SceneCardView._instance.SetSceneCardListInfo(_index, SceneCardCoverView.instance.cardListData);
    }

    IEnumerator OpenWebCamera()
    {
        yield return new WaitForSeconds(0.25f);
    }

    /// <summary>
    /// Shows a gray placeholder until GetImage's callback delivers the texture; the index is what
    /// OnClick later hands to the card view.
    /// </summary>
    public void InfoSet (SceneCardListItem model, int index)
    {
        _index = index;
        _image.mainTexture = UIManager.defauleGray;

        model.GetImage((Texture2D tex) => {
            _image.mainTexture = tex;
        });
        _name.text = model.GetName();
    }
}
