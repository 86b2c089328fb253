/*
 * One case-image slot on the product details view: InfoSet loads the indexed image, activates the
 * slot and sizes it to the image's aspect ratio, and a tap opens the big preview with it.
 */
using UnityEngine;
using com.sytelor;

public class Ipad_ProdEffectImage : MonoBehaviour {

    [SerializeField] private UITexture _image;

    public void InfoSet(GoodsListItem model, int index) {
        model.GetCaseImages(index, (tex) => {
            gameObject.SetActive(true);
            if(null != tex) {
                _image.mainTexture = tex;
                // Height for a 2048-wide slot: a 1000×500 image gives 2048*500/1000 = 1024.
                var height = (int)(2048 * tex.height / (float)tex.width);
                Debug.Log("height " + height);
                _image.height = height;
                _image.topAnchor.absolute = -27;
                // The anchors put the top 27 below the anchor and the bottom that height further
                // down.
                _image.bottomAnchor.absolute =  -27 - height;
            } else {
                _image.mainTexture = UIManager.defauleGray;
            }
        });
    }
    
    private void OnClick() {
        Ipad_ViewManager.Show(Ipad_ViewName.BigPicturePreview);
        BigPicturePreviewPanel._instance.InitPicture(_image, true);
        BigPicturePreviewPanel._instance.LoadBigPicture(_image.mainTexture as Texture2D);
    }
    
    public void Close() {
        if(null != gameObject) {
            gameObject.SetActive(false);
        }
    }
}
