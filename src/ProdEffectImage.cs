/*
 * Shows one case image for a goods item, fitted to the screen width and anchored at a fixed top
 * offset, and opens a large preview when tapped. InfoSet fills the image through a callback and
 * makes the object visible; Close hides it again.
 */
using UnityEngine;
using com.sytelor;

/// <summary>
/// 生产效果图
/// </summary>
public class ProdEffectImage : MonoBehaviour
{
    [SerializeField]//线稿/开发稿
    private UITexture _image;

    public void InfoSet(GoodsListItem model, int index)
    {
        model.GetCaseImages(index, (tex) =>
        {          
            gameObject.SetActive(true);
            if (null != tex)
            {
                _image.mainTexture = tex;
                _image.width = (int)UIManager.ScreenWidth;
                // Height keeps the texture's aspect ratio: a 1080 screen width and a 540×270
                // texture give 1080×270/540 = 540.
                int height = (int)(UIManager.ScreenWidth * tex.height / tex.width);
                _image.height = height;
                _image.leftAnchor.absolute = 0;
                _image.rightAnchor.absolute = 0;
                //特效1
                if (this.name == "Effect1")               
                {
                    _image.topAnchor.absolute = -7;
                    // Bottom sits height below top, so the anchored rect keeps the computed
                    // height.
                    _image.bottomAnchor.absolute = -7 - height;
                }
                //效果图
                else 
                {
                    _image.topAnchor.absolute = -25;
                    _image.bottomAnchor.absolute = -25 - height;
                }
                _image.ResetAnchors();
            }
            else
            {
                // With no texture only the gray placeholder is set; size and anchors stay as they
                // were.
                _image.mainTexture = UIManager.defauleGray;
            }
        });
    }

    /// <summary>
    /// NGUI sends OnClick to this object when its collider is clicked.
    /// </summary>
    private void OnClick()
    {
        Debug.Log("点击放大");
        ViewManager.ShowVertical(ViewName.BigPicturePreview, UIManager.ScreenWidthRadio);
        BigPicturePreviewPanel._instance.InitPicture(_image, true);
        BigPicturePreviewPanel._instance.LoadBigPicture((Texture2D)_image.mainTexture);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
