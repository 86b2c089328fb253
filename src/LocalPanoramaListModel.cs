/*
 * Keeps the locally saved panorama records as one cached object, stored as
 * LocalPano/LocalPono.json under AppConfig.UserDirectory. Read fills the static _instance on first
 * use, or caches an empty list when the file is absent, and later calls reuse it until Clear drops
 * it. Add takes a fresh id from GetCurId and lets ModelManager build the panorama. It then puts
 * the new item first and rewrites the whole file. DeleData removes an item by id and rewrites the
 * file through SavePanoDataList. The curId counter lives in the same object, so it reaches disk
 * only when one of these writes happens.
 */
using System.Collections.Generic;
using System.IO;
using System;
using LitJson;
using UnityEngine;

using AppConfig = com.sytelor.AppConfig;
using ModelManager = com.sytelor.ModelManager;
using ItemModel = com.sytelor.ItemModel;

public class LocalPanoramaListModel : ItemModel
{
	//全景位置
	public int curId;

	//位置与本地全景的保存
	public List<LocalPanoramaModel> list ;

	/// <summary>
	/// Shared cache of the loaded model. Read, GetList(callback) and Add set it, and Clear resets
	/// it to null so the next Read goes back to the file.
	/// </summary>
	private static LocalPanoramaListModel _instance;


	public LocalPanoramaListModel()
	{
	}
/// <summary>全景数据json转对象</summary>
	public void JsonToObject(string json)
	{
		list = JsonMapper.ToObject<List<LocalPanoramaModel>>(json);
	}

	/// <summary>读取全景数据列表  </summary>
	public static LocalPanoramaListModel Read()
	{
		// Once cached, the file is not read again, so changes made to it on disk are not seen
		// until Clear.
		if (_instance != null)
		{
			return _instance;
		}
		string path = AppConfig.UserDirectory + "LocalPano/LocalPono.json";

		// With no file yet, an empty list is cached so Add and DeleData can work on it. curId
		// starts at 0, so the first GetCurId returns 1.
		if (!File.Exists(path))
		{
			LocalPanoramaListModel listModel2 = new LocalPanoramaListModel();
			listModel2.list = new List<LocalPanoramaModel>();
			_instance = listModel2;
			return listModel2;
		}

		TextReader t = new StreamReader(path);

		if (t == null)
		{
			UnityEngine.Debug.LogError("Cannot find: " + path);
			LocalPanoramaListModel listModel2 = new LocalPanoramaListModel();
			listModel2.list = new List<LocalPanoramaModel>();
			_instance = listModel2;
			return listModel2;
		}

		string json = t.ReadToEnd();
		if (json == null)
		{
			UnityEngine.Debug.LogError("Cannot read data from: " + path);
		}
		LocalPanoramaListModel listModel = JsonMapper.ToObject<LocalPanoramaListModel>(json);
		t.Close();
		 // If the file maps no list, list is left null; an empty one is put in so callers can use
		 // Count and Insert.
		 if(listModel.list == null){
				listModel.list=new List<LocalPanoramaModel>();
			}
			_instance  = listModel;
			UnityEngine.Debug.Log("count : "+listModel.list.Count);
		return listModel;

	}
	/// <summary>清除缓存</summary>
	public static void Clear()
	{
		_instance = null;
	}


	public static int GetCurId()
	{
		// Read returns the same cached object both times, so this increments then returns the
		// counter. With curId 4 the call returns 5 and leaves 5 in memory until a later save
		// writes it.
		Read().curId++;
		return Read().curId;
	}
	
	/// <summary>获取全景列表</summary>
	public static List<LocalPanoramaModel> GetList()
	{
		return Read().list;
	}
	/// <summary>获取当前全景列表 </summary>
	public static void GetList(Action<List<LocalPanoramaModel>> callback)
	{
		// Unlike Read, this always reads the file, ignores the cache and replaces _instance with
		// what it read. A missing file gives an empty list and leaves the cache untouched.
		string path = AppConfig.UserDirectory + "LocalPano/LocalPono.json";
		if (!File.Exists(path))
		{
			callback(new List<LocalPanoramaModel>());
			return;
		}

		TextReader t = new StreamReader(path);

		if (t == null)
		{
			callback(new List<LocalPanoramaModel>());
			return;
		}

		string json = t.ReadToEnd();
		if (json == null)
		{
			UnityEngine.Debug.LogError("Cannot read data from: " + path);
			callback(new List<LocalPanoramaModel>());
			return;
		}

		LocalPanoramaListModel listModel = JsonMapper.ToObject<LocalPanoramaListModel>(json);
		t.Close();

		 if(listModel.list == null){
			listModel.list=new List<LocalPanoramaModel>();
		}
		

		_instance  = listModel;
		callback(listModel.list);

	}
	/// <summary>添加全景模型</summary>
	public static void Add(string title, Action<UnityEngine.Texture2D> ScreenShot, System.Action<float> OnProgress,
	Action<LocalPanoramaModel> callback)
	{
		ModelManager.OnAddLocalPanorama(title, GetCurId(),
		ScreenShot, OnProgress, (LocalPanoramaModel item) =>
		{
			// Insert at 0 keeps the newest panorama first, both in memory and in the saved file.
			LocalPanoramaListModel listModel = Read();
			_instance = listModel;
			listModel.list.Insert(0, item);
			
			string path = _SavePath() + "LocalPono.json";
			TextWriter t = new StreamWriter(path);
			if (t == null)
			{
				UnityEngine.Debug.Log("错了");
				return;
			}
			UnityEngine.Debug.Log("写入");
			if (listModel == null) {
				UnityEngine.Debug.Log("空的");
			}else if (listModel.list == null) {
				UnityEngine.Debug.Log("列表为空");
				
			}else if (listModel.list .Count<1) {
				UnityEngine.Debug.Log("数据为空");
				
			}else{
				UnityEngine.Debug.Log("数据正常： "+listModel.list[0].name);

			}
			// The whole model is written, curId included, so the counter advanced by GetCurId is
			// kept with the new item.
			string json = JsonFormatter.PrettyPrint(JsonMapper.ToJson(listModel));
			
			t.Write(json);
			t.Flush();
			t.Close();

			if (callback != null)
			{
				callback(item);
			}
		});

	}
	
	/// <summary>保存全景模型的数据</summary>
	public static void SavePanoDataList()
	{
		UnityEngine.Debug.Log("再次保存全景数据");
		if (_instance == null) {
			UnityEngine.Debug.LogError("记录数据时空了");
			return;
		}
		string path = _SavePath() + "LocalPono.json";
		TextWriter t = new StreamWriter(path);
		if (t == null)
		{
			UnityEngine.Debug.Log("错了");
			return;
		}
		string json = JsonFormatter.PrettyPrint(JsonMapper.ToJson(_instance));
		t.Write(json);
		t.Flush();
		t.Close();
	}

	/// <summary>删除本地的全景数据</summary>
	public static void DeleData(int id)
	{
		// This is the cached list itself, so Remove below edits _instance directly, and
		// SavePanoDataList then writes that.
		List<LocalPanoramaModel> list = Read().list;
		
		UnityEngine.Debug.Log("移除前：" + Read().list.Count);
		if (list.Count < 1) {
			UnityEngine.Debug.LogError("列表没有数据");
			return;
		}
		LocalPanoramaModel localPano = list.Find((LocalPanoramaModel item) =>
		{
			return item.id == id;
		});
		if (localPano != null)
		{
			list.Remove(localPano);
		}
		else
		{
			UnityEngine.Debug.Log("没有找到这个数据： " + id + "  " + list.Count);
		}
		SavePanoDataList();
		UnityEngine.Debug.Log("移除后：" + Read().list.Count);
	}
	///<summary>数据储存路径</summary>
	private static string  _SavePath()
	{
		string path = AppConfig.UserDirectory + "LocalPano/";

		if (!Directory.Exists(path))
		{
			UnityEngine.Debug.Log("不存在路径");
			Directory.CreateDirectory(path);
		}
		return path;
	}
}
