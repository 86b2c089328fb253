/*
 * Describes one saved paving scheme and its local folder under AppConfig.User_PaveSchemeDirectory,
 * named after room_scene_id. The thumbnail is read from and written to that folder.
 * GetPaveSchemeInfoFromFile runs Open as a coroutine, which either reads the scheme JSON cached in
 * the folder or downloads it from file_path and caches it. The loaded PaveSchemeModel then
 * rebuilds the scene through Restore, which runs the caller's callback when it is done.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using System.IO;
using LitJson;
using Task;
using UnityEngine;
using UnityEngine.Networking;

namespace com.sytelor
{
	public class PaveSchemeListItem : ItemModel
	{
		public string id;
		public string room_scene_id;
		public string name;
		public string thumbnail;            //缩略图
		public bool is_default;             //是否是默认
		public string file_path;            //铺设方案文件路径

		public PaveSchemeListItem()
		{

		}
		/// <summary>
		/// 获取铺设方案的宝贝方案文件地址
		/// </summary>
		/// <returns></returns>
		public string GetPaveSchemePath()
		{
			// Creates the folder as a side effect, so every caller gets an existing directory
			// ending in "/".
			string directoryPath = AppConfig.User_PaveSchemeDirectory + room_scene_id + "/";

			if (!Directory.Exists(directoryPath))
				Directory.CreateDirectory(directoryPath);

			return directoryPath;
		}

		public void GetThumbnial(Action<Texture2D> callback)
		{
			if (callback == null)
				return;
			
			// The callback receives the loaded texture only after TextureUtility.Setting has
			// processed it; a null callback skips loading.
			AssetUtility.LoadImageImmediate(GetPaveSchemePath(), thumbnail, 
				(Texture2D tex2D) =>
				{
					callback(TextureUtility.Setting(tex2D));
				});
		}

		public void SaveThumbnial(Texture2D tex2D)
		{
			string directory = GetPaveSchemePath();

			if (Directory.Exists(directory))
			{
				// Only the file name of thumbnail is kept, so it is always written directly into
				// the scheme folder.
				string path = Path.Combine(directory, Path.GetFileName(thumbnail));
				File.WriteAllBytes(path, tex2D.EncodeToJPG());
			}
		}

		public void GetPaveSchemeInfoFromFile(bool isUpdate = false,Action callback = null)
		{
			// The caller's callback is handed to Restore, so it runs after the scene is rebuilt;
			// if no model is loaded, it never runs.
			CoroutineManager.Excute(Open((PaveSchemeModel model)=>
				{
					model.Restore(callback);
				}, isUpdate));
		}

		private IEnumerator Open(Action<PaveSchemeModel> callback, bool isUpdate = false)
		{
			string directoryPath = GetPaveSchemePath();
			if (Directory.Exists(directoryPath))
			{

				// The local cache file takes the last segment of file_path, for example
				// ".../x/scheme.json" becomes <folder>/scheme.json.
				string filename = Path.Combine(directoryPath, Path.GetFileName(file_path));
				// Without isUpdate, only the cached file is read; a missing or empty file means
				// the callback is not called.
				if (isUpdate == false)
				{
					PaveSchemeModel model = FileUtility.LoadObjectFromJsonFile<PaveSchemeModel>(filename);
				
					if (model != null && callback != null)
						callback(model);
			
					yield break;
				}

				// With isUpdate, file_path is fetched as a URL; the parsed model is saved over the
				// cache, then passed on whenever the download reports no error.
				using (WWW www = new WWW(file_path))
				{
					yield return www;
					if (string.IsNullOrEmpty(www.error))
					{
						PaveSchemeModel model = JsonMapper.ToObject<PaveSchemeModel>(www.text);
						if (model != null)
							FileUtility.SaveObjectToJsonFile(filename, model);
						
						if (callback != null)
							callback(model);
					}
					else
					{
						Debug.LogError(www.error);
					}
				}
			}
		}
	}
}
