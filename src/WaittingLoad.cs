/*
 * Spinner that starts hidden and is toggled by Show and Hide; it turns 20 degrees every frame, so
 * its speed follows the frame rate.
 */
using com.sytelor;
using UnityEngine;

public class WaittingLoad : MonoBehaviour {
	[SerializeField]
	private Transform	_loading;
	private GameObject	_mObj;
	private bool		_isShow = true;

	private GameObject _obj { get { if (null == _mObj) { _mObj = gameObject; } return _mObj; } }

	/// <summary>
	/// _isShow starts true so that Hide passes its guard and records the hidden state.
	/// </summary>
	void Start() { _obj.SetActive(false); Hide(); }

	void Update() {
		_loading.Rotate(new Vector3(0, 0, -20));
	}

	public void Show() {
		if (_isShow) return;
		_isShow = true;
		_obj.SetActive(true);
	}

	public void Hide() {
		if (!_isShow) return;
		_isShow = false;
		_obj.SetActive(false);
	}
}
