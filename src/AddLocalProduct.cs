/*
 * Lets a user pick a product picture from the photo album, save it with a name as a local product,
 * and then list, show or delete saved local products. Start wires three click handlers. The album
 * callback is registered on the AddressManager singleton before the album opens, and it puts the
 * picked texture on _image. _ClickBtn stores whatever texture _image then holds. The read button
 * alternates between listing the saved products and deleting one by a counter id. The coroutine
 * builds a platform-specific file URL under _SavePath to load a picture and the LocalProduct.json
 * list.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using com.sytelor;
using LitJson;
using UnityEngine;

public class AddLocalProduct : MonoBehaviour {

    [SerializeField]
    private UITexture _image;

    [SerializeField]
    private UILabel _name;

    [SerializeField]
    private GameObject _btn;

    private string _path;

    [SerializeField]
    private GameObject _read;

    [SerializeField]
    private UITexture _showImage;

    // Use this for initialization
    void Start () {
        // Tapping the product picture opens the album, the save button stores the product, and the
        // read button runs the list/delete toggle.
        UIEventListener.Get (_image.gameObject).onClick += _OpenPicture;
        UIEventListener.Get (_btn).onClick += _ClickBtn;
        UIEventListener.Get (_read).onClick += _GetImage;
    }
  
    // 选择图片库
    private void _OpenPicture (GameObject g) {
        Debug.Log ("打开图片库选择图片");
        // The callback must be set before the album opens, so the picked texture comes back to
        // this instance.
        Singleton <AddressManager>.Instance.GetPhoto = _SetProdImage;
        AddressManager.OpenAlbum ();
    }

    private void _SetProdImage (Texture2D tex, int w, int h) {
        Debug.Log ("设置图片 " + ( null == tex ));
        _image.mainTexture = tex;
        Debug.Log ( w + "  " + h + "  回调图片 " + ( tex == null ) );
    }

    private void _ClickBtn (GameObject g) {
        // The cast needs _image to hold a Texture2D, which is what _SetProdImage puts there; every
        // field besides the picture and name is a fixed value.
        LocalGoodsListModel.Add ((Texture2D)_image.mainTexture, _name.text, "Local", "price", "1200", "800", "1");
    }

    // 保存的路径
    private string _SavePath () {

        // On Windows the company and product name segments of the persistent path are replaced
        // with fixed names, and "User/LocalProduct/" is appended. The folder is created if it is
        // missing, so callers always get an existing directory ending in "/".
        string path = Application.persistentDataPath + "/";
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer) {
            path = path.Replace (Application.companyName, "SYTELOR");
            path = path.Replace (Application.productName, "GalnenexAppOnLine2017");
        }

        path += "User/LocalProduct/";
        if (!Directory.Exists (path)) {
            Directory.CreateDirectory (path);
        }

        return path;
    }


    /// <summary>
    /// Switches the read button between its list mode and its delete mode on each click.
    /// </summary>
    private  bool _test = true;
    /// <summary>
    /// Goes up before each delete, so the first delete uses id "2", the next "3", and so on.
    /// </summary>
    private int _id = 1;

    private void _GetImage (GameObject g) {
        if (_test) {
            List <LocalGoodsModel> list = LocalGoodsListModel.GetAll ();

            for (int i = 0; i < list.Count; i++) {
                Debug.Log (list[i].name + "  " + list[i].id);

                // Only the first saved product's image is loaded into _showImage.
                if (i == 0) {
                    list[i].GetImage ((tex) => {
                        _showImage.mainTexture = tex;
                    });
                }

            }
        } else {
            _id++;
            LocalGoodsListModel.Delete (_id.ToString ());
        }
        _test = !_test;

    }

    private IEnumerator _GetImage () {
        string path = _SavePath ();
        Debug.Log ("path : " + path);

        if (Application.platform == RuntimePlatform.WindowsPlayer
                || Application.platform == RuntimePlatform.OSXPlayer
                || Application.isEditor) {
            if (!path.StartsWith ("file:" + "//" + "/")) {
                path = "file:" + "//" + "/" + path;
            }
        } else if (Application.isMobilePlatform) {
            if (!path.StartsWith ("file:" + "//") ) {
                path = "file:" + "//" + path;
            }
        }

        using (WWW www = new WWW (path + "1533753302.jpg")) {
            // Yields one frame at a time until the load is done, then uses the texture only when
            // there is no error.
            while (!www.isDone) {
                yield return null;
            }
            if (string.IsNullOrEmpty (www.error)) {
                _showImage.mainTexture = www.texture;
            } else {
                Debug.Log ("图片加载错误： " + www.error);
            }
        }

        string jsonPath = _SavePath () + "LocalProduct.json";
        Debug.Log ("jsonPath: " + jsonPath);
        TextReader reader = new StreamReader (jsonPath);
        if (reader == null) {
            Debug.LogError ("Cannot find: " + path);
            yield return null;
        }

        string text = reader.ReadToEnd ();
        if (text == null) {
            Debug.LogError ("Cannot read data from: " + path);
        }

        // LitJson maps the JSON array straight into LocalGoodsModel entries.
        List <LocalGoodsModel> list = JsonMapper.ToObject <List <LocalGoodsModel>> (text);
        reader.Close ();

        Debug.Log (list.Count);
    }
}
