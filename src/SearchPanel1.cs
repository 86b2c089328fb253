/*
 * Runs a search popup: OnOpen activates the root and plays four tweens forward, Close plays them
 * back, and the root is deactivated when the alpha tween finishes while closed. Submitting the
 * input hands its text to the iPad panel or to ProductPanel, whose searchValue setter starts a
 * product fetch, and then closes the popup.
 */
using System;
using UnityEngine;
using com.sytelor;

public class SearchPanel1 : MonoBehaviour {
	public static SearchPanel1 instance;
	[SerializeField] private GameObject _root;
	[SerializeField] private TweenAlpha _tweenAlpha;
	[SerializeField] private TweenScale _tweenScale;
	[SerializeField] private TweenPosition _tweenPos;

	[SerializeField] private TweenAlpha _bgTween;

	[SerializeField] private UIInput _searchInput;
	public string _searchValue { 
		get {
			return _searchInput.value;
		} set {
			_searchInput.value = value;
		}
	}

	[SerializeField] private GameObject _close;

	void Awake() {
		instance = this;
	}

	void OnDestroy () {
		instance = null;
	}

	void Start () {
		UIEventListener.Get(_close).onClick += this._OnClose;
		UIEventListener.Get(_bgTween.gameObject).onClick += this._OnClose;
		EventDelegate.Add(_searchInput.onChange, this._OnSearch);
		EventDelegate.Add(_searchInput.onSubmit, this._SearchProd);
		// onFinished fires after both directions, so the _isOpen check keeps the root on after
		// opening.
		EventDelegate.Add(_tweenAlpha.onFinished, ()=>{
			if(!_isOpen) {
				_root.SetActive(false);
			}
		});
	}

	private bool _isClearOnly;
	private void _OnSearch() {
		if(_isClearOnly) {
			return;
		}
	}

	private void _SearchProd() {
		if(UIManager.isIpad) {
			Ipad_SceneProdPanel.instance.searchValue = _searchInput.value;
		}
		else {
			ProductPanel.instance.searchValue = _searchInput.value;
		}

		this.Close();
		Debug.Log("value " + _searchInput.value);
	}

	[NonSerialized] private bool _isOpen;

	public Action _closeDel;
	public void OnOpen() {
		if(_isOpen) {
			return;
		}
		_root.SetActive(true);
		_isOpen = true;
		_isClearOnly = false;
		_tweenAlpha.Play(true);
		_tweenPos.Play(true);
		_tweenScale.Play(true);
		_bgTween.Play(true);

		// While open, _closeDel holds the routine that reverses the tweens; that routine clears it
		// again.
		_closeDel = this._OnClose;
	}

	private void _OnClose(GameObject g) {
		this.Close();
	}
		
	public void Close() {
		if(!_isOpen) {
			return;
		}
		_isOpen = false;
		// _isOpen is cleared before the tweens reverse so the alpha tween's finish handler
		// deactivates the root.
		this._OnClose();
	}

	private void _OnClose() {
		_tweenAlpha.Play(false);
		_tweenPos.Play(false);
		_tweenScale.Play(false);
		_bgTween.Play(false);

		_closeDel = null;
	}

	/// <summary>
	/// Sets _isClearOnly before clearing the input, so any change event raised by the clear returns
	/// early in _OnSearch.
	/// </summary>
	public void ClearOnly() {
		_isClearOnly = true;
		_searchInput.value = "";
	}
}
