using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using com.sytelor;
/// <summary>
/// A product stored on the device. The full constructor marks it isLocal; the empty constructor
/// lets JsonMapper build it when the list is read.
/// </summary>
public class LocalGoodsModel : GoodsListItem {
    public bool isFavorite;
    public LocalGoodsModel() {}
    public LocalGoodsModel(string id, string name, string category_id, string price, string size, string horizontal, string vertical, string goods_use, string path, string image_name) {
        this.id = id;
        this.name = name;
        this.category_id = category_id;
        this.price = price;
        this.size = size;
        this.horizontal = horizontal;
        this.vertical = vertical;
        this.goods_use = goods_use;
        this.image_name = image_name;
        this.isLocal = true;
    }

    public void GetImage(Action<Texture2D> callback) {
        CoroutineManager.Excute(this._GetImage(callback));
    }

    /// <summary>
    /// Every picture size and name loads the same single stored image; the size, name and type
    /// arguments do not change what is loaded.
    /// </summary>
    public override void GetPicture_1024(System.Action<UnityEngine.Texture2D> callback, int type = 0) {
        CoroutineManager.Excute(this._GetImage(callback));
    }

    public override void GetPicture_512(Action<Texture2D> callback) {
        CoroutineManager.Excute(this._GetImage(callback));
    }

    public override void GetPicture_256(Action<Texture2D> callback) {
        CoroutineManager.Excute(this._GetImage(callback));
    }

    public override void GetPicture_128(Action<Texture2D> callback) {
        CoroutineManager.Excute(this._GetImage(callback));
    }

    public override void GetPicture_Original(Action<Texture2D> callback) {
        CoroutineManager.Excute(this._GetImage(callback));
    }

    public override void GetPicture(string pictureName, Action<Texture2D> callback, TextureUploadPathType type = TextureUploadPathType.normal) {
        Debug.Log("pictureName: " + pictureName);
        CoroutineManager.Excute(this._GetImage(callback));
    }

    /// <summary>
    /// Hands back a file URL to the stored image. Nothing happens when callback is null.
    /// </summary>
    public override void GetResourcePath(string pictureName, System.Action<string> callback, com.sytelor.TextureUploadPathType type = com.sytelor.TextureUploadPathType.normal) {
        if (null != callback) {
            Debug.Log("picture Name = " + pictureName);
            callback(this._GetImagePath() + this.image_name);
        }
    }

    /// <summary>
    /// When the folder does not exist yet, the callback gets null. On a load error the callback is
    /// never called and the error is only logged.
    /// </summary>
    IEnumerator _GetImage(Action<Texture2D> callback) {
        string path = _ImagePath();
        if (string.IsNullOrEmpty(path)) {
            callback(null);
            yield return null;
            yield break;
        }

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || Application.isEditor) {
            if (!path.StartsWith("file:///")) {
                path = "file:///" + path;
            }
        } else {
            if ( Application.isMobilePlatform && !path.StartsWith("file://")) {
                path = "file://" + path;
            }
        }

        using (WWW localfile = new WWW(path + this.image_name)) {
            // Yields one frame at a time until the file has loaded.
            while (null != localfile && !localfile.isDone) {
                yield return null;
            }

            if (string.IsNullOrEmpty(localfile.error)) {
                if (null != callback) {
                    Texture2D t = localfile.texture;
                    t.wrapMode = TextureWrapMode.Clamp;
                    t.filterMode = FilterMode.Trilinear;
                    t.anisoLevel = 16;
                    // Apply uploads the changed sampling settings before the texture is handed
                    // out.
                    t.Apply();
                    callback(t);
                }
            } else {
                Debug.Log("图片加载错误： " + localfile.error);
            }
        }
    }

    public void Delete() {
        LocalGoodsListModel.Delete(this.id);
    }

    /// <summary>
    /// Does nothing if already a favourite, so the file is not rewritten.
    /// </summary>
    public void AddToFavorite() {
        if (this.isFavorite) {
            return;
        }
        
        LocalGoodsListModel.AddToFavorite(this.id);
    }

    public void RemoveFormFavorite() {
        if (!this.isFavorite) {
            return;
        }

        LocalGoodsListModel.RemoveFavorite(this.id);
    }

    public bool IsFavorite() {
        return this.isFavorite;
    }

#region 图片路径
    string _GetImagePath() {
        string Path = _ImagePath();

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || Application.isEditor) {
            if (!Path.StartsWith("file:///")) {
                Path = "file:///" + Path;
            }
        } else {
            if ( Application.isMobilePlatform && !Path.StartsWith("file://")) {
                Path = "file://" + Path;
            }
        }

        return Path;
    }

    /// <summary>
    /// Same folder as LocalGoodsListModel._SavePath, but it is never created here; an empty string
    /// means no image has been saved yet.
    /// </summary>
    string _ImagePath() {
        string Path = Application.persistentDataPath + "/";

        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Path = Path.Replace(Application.companyName, "SYTELOR");
            Path = Path.Replace(Application.productName, "GalnenexAppOnLine2017");
        }  
        Path += "User/LocalProduct/";
        if (!Directory.Exists(Path)) {
            Path = string.Empty;
            Debug.Log("还没有图片");
        }
        return Path;
    }
#endregion
}
