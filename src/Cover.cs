/*
 * Shows one image list item's name and texture. A tap that is not a scroll drag shows a loading
 * popup, fetches a style or space case list by the item id depending on the main view mode, then
 * swaps to the recommend scene view. InfoSet counts loads and, on the 20th, uses a longer popup
 * close followed by asset unloading and garbage collection.
 */
using System;
using com.sytelor;
using UnityEngine;

public class Cover : MonoBehaviour {
	[SerializeField]
	private UITexture	_image;
	[SerializeField]
	private UILabel		_text;
	private GameObject	_mObj;
	private ImageListItem _model;
	private int			_loadTime;
	private bool		_isShow = true;

	public GameObject obj { get { if (null == _mObj) { _mObj = gameObject; } return _mObj; } }

	void OnClick() {
		var ox = MainView.instance.scroll.moveValue.x;
		// Only a horizontal scroll movement within 10 units either way counts as a click; for
		// example, ox = 12 means a drag and is ignored.
		if (ox > 10 || ox < -10) return;
		UIManager.SetFPS(30);
		PopupManager.ShowLoading("正在加载，请稍后……", false, -15, 1, null);
		if (MainView.instance.isStyle) {
			ModelManager.OnGetLibraryStyleCaseListById(AppConfig.IsLogined, _model.id, (StyleCaseListDictItem list) => {
				ViewManager.ShowVertical(ViewName.RecommendSceneView, 1);
				ViewManager.Hide(ViewName.MainView);
				ViewManager.Hide(ViewName.ViewExchange);
				RecommendSceneView.instance.SetItem(list.case_list, list.name, list.title, list.description);
			}, false);
			return;
		}
		// This path runs only outside style mode; its callback does the same view swap with a
		// space case list.
		ModelManager.OnGetLibrarySpaceCaseListById(AppConfig.IsLogined, _model.id, (SpaceCaseListDictItem list) => {
			ViewManager.ShowVertical(ViewName.RecommendSceneView, 1);
			ViewManager.Hide(ViewName.MainView);
			ViewManager.Hide(ViewName.ViewExchange);
			RecommendSceneView.instance.SetItem(list.case_list, list.name, list.title, list.description);
		}, false);
	}

	public void InfoSet(ImageListItem model, bool closeLoading) {
		_model = model;
		// A null model closes the popup at once and leaves the label and image unchanged.
		if (model == null) { PopupManager.CloseLoading("加载完成", 0, null); return; }
		_loadTime++;
		_text.text = model.name;
		model.OnGetImage((Texture2D tex) => {
			// A null texture keeps the previous image.
			if (null != tex) { _image.mainTexture = tex; }
			float d = 0.2f;
			// For example, the 20th load since the last reset gets a 2 second delay, and since 2 >
			// 0.3 its close callback frees memory and resets the count; earlier loads use 0.2 and
			// skip that.
			if (_loadTime >= 20) { d = 2; }
			if (closeLoading) {
				PopupManager.CloseLoading("加载完成", d, () => {
					if (d > 0.3f) { Resources.UnloadUnusedAssets(); GC.Collect(); _loadTime = 0; }
				});
			}
		});
	}

	public void ShowHide(bool show) {
		// Skips SetActive when the state is unchanged.
		if (_isShow == show) return;
		obj.SetActive(show);
		_isShow = show;
	}
}
