/*
 * Fading, sliding panel that lists saved schemes, reachable through the static instance between
 * Awake and OnDestroy. Opening shows the root, plays both tweens forward and fills the grid after
 * 0.2 seconds, while closing plays them back and destroys the slots. For the main account type,
 * the grid first gets one numbered empty slot per allowed scheme, then saved schemes fill the
 * leading slots. Other accounts see only their saved schemes. A long press on a main-account slot
 * opens the save dialog for that slot.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using com.sytelor;
using System;
using System.Collections.Generic;

public class Ipad_SchemePanel : MonoBehaviour
{

	#region 私有方法

	[SerializeField]
	private GameObject _root;

	[SerializeField]
	private GameObject _windowButton;

	[SerializeField]
	private TweenAlpha _alphaTween;

	[SerializeField]
	private TweenPosition _posTween;

	[SerializeField]
	private GameObject _tips;

	[SerializeField]
	private GameObject _tipsButton;

	[SerializeField]
	private GameObject _schemeParent;

	[SerializeField]
	private GameObject _schemePrefab;

	private bool _isOpen;

	[SerializeField]
	private SaveScheme _saveScheme;

	[SerializeField]
	private UISprite _writeBg;


	#endregion

	public static Ipad_SchemePanel instance;
	public List<PaveSchemeListItem> schemeList = new List<PaveSchemeListItem>();

	void Awake()
	{
		instance = this;
	}
	void OnDestroy()
	{
		instance = null;
	}

	void Start()
	{
		UIEventListener.Get(_windowButton).onClick = OnWindowButtonClick;
		UIEventListener.Get(_tipsButton).onClick = OnTipsButtonClick;
		// The tween finishes in both directions, so _isOpen decides whether the root is hidden,
		// which happens only after a close.
		EventDelegate.Add(_alphaTween.onFinished, () => {
			if (!_isOpen)
			{
				_root.SetActive(false);
			}
		});
		if (_tips.activeSelf)
		{
			_tips.SetActive(false);
		}
	}
	
	#region 点击事件
	void OnWindowButtonClick(GameObject go)
	{
		OnClose();
	}

	void OnTipsButtonClick(GameObject go)
	{
		_tips.SetActive(true);
		// Invoke looks the method up by name, so HideTips must keep this exact name.
		Invoke("HideTips", 2);
	}

	void HideTips()
	{
		_tips.SetActive(false);
	}
	#endregion

	#region 打开 关闭
	public void OnOpen()
	{
		if (_isOpen)
			return;

		_root.SetActive(true);
		SwitchWindow(true);

		StartCoroutine(_InfoSet());
	}

	public void OnClose()
	{
		if (!_isOpen)
			return;

		SwitchWindow(false);
		for(int i = 0; i < _schemeParent.transform.childCount; i++) {
			// Destroy is deferred, so childCount stays stable throughout the loop. Each
			// SaveDestory call also unloads assets and runs a collection.
			GameUtility.SaveDestory(_schemeParent.transform.GetChild(i).gameObject);
		}
	}

	private void SwitchWindow(bool boolShow)
	{
		_isOpen = boolShow;
		_alphaTween.Play(boolShow);
		_posTween.Play(boolShow);
	}

	IEnumerator _InfoSet()
	{
		yield return new WaitForSeconds(0.2f);
		if(ModelManager.OnGetAccountType().Equals(AccountType.Main)) {
			ModelInfo.GetPaveSchemeCount((KeyValuePair<bool, PaveSchemeCountResponseModel> numKV) => {
				if(numKV.Key) {
					GameUtility.InstantiatePrefabList(int.Parse(numKV.Value.number), _schemeParent.transform, _schemePrefab, (GameObject obj, int index) => {
						Ipad_SchemeItem item = obj.GetComponent<Ipad_SchemeItem>();
						item.InitName((index + 1).ToString());
						item.OnMouseLongPress = this.OnSaveOrReplaceScheme;
					});
					_schemeParent.GetComponent<UIGrid>().repositionNow = true;
					// The background width is 330 per slot plus 130; for example, 3 slots gives
					// 330*3+130 = 1120.
					_writeBg.width = 330 * int.Parse(numKV.Value.number) + 130;
					AppConfig.CurrentRoomSceneInstance.GetPaveSchemeList((List<PaveSchemeListItem> schemeList) => {
						if(schemeList != null && schemeList.Count > 0) {
							// With 5 slots and 2 schemes, slots 0-1 get schemes and slots 2-4 stay
							// visible as numbered empty slots.
							GameUtility.InstantiateSchemePrefabList(schemeList.Count, _schemeParent.transform, _schemePrefab, (GameObject obj, int index) => {
								Ipad_SchemeItem item = obj.GetComponent<Ipad_SchemeItem>();
								item.Scheme = schemeList[index];
								item.OnMouseLongPress = this.OnSaveOrReplaceScheme;
							});
						}
					});
				}
			});
		} else {
			AppConfig.CurrentRoomSceneInstance.GetPaveSchemeList((List<PaveSchemeListItem> schemeList) => {
				if(schemeList != null && schemeList.Count > 0) {
					GameUtility.InstantiatePrefabList(schemeList.Count, _schemeParent.transform, _schemePrefab, (GameObject obj, int index) => {
						Ipad_SchemeItem item = obj.GetComponent<Ipad_SchemeItem>();
						item.Scheme = schemeList[index];
					});
				}

				_writeBg.width = 330 * (schemeList != null ? schemeList.Count : 0) + 130;
				_schemeParent.GetComponent<UIGrid>().repositionNow = true;
			});
		}
		
	}

	void OnSaveOrReplaceScheme(Ipad_SchemeItem eventObj)
	{
		// The dialog opens only when the scene has a non-empty list of changes; otherwise a prompt
		// appears.
		if (RoomSceneInfo.Read().List != null && RoomSceneInfo.Read().List.Count > 0)
		{
			Debug.Log("genggaifangan");
			_saveScheme.gameObject.SetActive(true);
			_saveScheme.Scheme = eventObj;
		}
		else
		{
			PopupManager.Prompt("未对场景进行任何修改!");
		}
		
	}

	#endregion


}
