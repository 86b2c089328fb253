/*
 * Catalogue image entry whose cover picture is loaded from the user library directory when logged
 * in, or from the official library directory otherwise, then passed through
 * TextureUtility.Setting.
 */
using UnityEngine;
using System;

namespace com.sytelor
{
	public class ImageListItem : ItemModel
	{
		public string id;
		public string cover_picture;
		public string name;

		public ImageListItem(): base()
		{
			
		}

		public void OnGetImage(Action<Texture2D> callback)
		{
			if (callback == null) return;

			string directory = AppConfig.IsLogined ? AppConfig.User_LibraryDirectory : AppConfig.Official_Image_LibraryDirectory;
			AssetUtility.LoadImageImmediate(directory, cover_picture,
			(tex2D)=> {
				callback(TextureUtility.Setting(tex2D));
			});
		}
	}
}
