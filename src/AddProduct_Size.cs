/*
 * One size option in a single-choice list: clicking it unmarks the previously clicked option held
 * in the static _last, marks itself, and passes its width and height to clickEvent. Off iPad,
 * InfoSet stretches the background to screen width.
 */
using System;
using UnityEngine;
using com.sytelor;

public class AddProduct_Size : MonoBehaviour{
	[SerializeField] UILabel _num;
	[SerializeField] GameObject _select;
	[SerializeField] UIWidget _bg;
	public System.Action <string, string> clickEvent;
	static AddProduct_Size _last;

	string _width = "800";
	string _height = "800";

	void OnDestroy () {
		_last = null;
	}

	void OnClick () {
		if (null != _last) {
			_last._select.SetActive (false);
		}
		_select.SetActive (true);
		_last = this;
		if (null != clickEvent) {
			clickEvent (_width, _height);
		}
	}

	public void InfoSet (string w, string h) {
        if (!UIManager.isIpad) {
            _bg.width = (int)UIManager.ScreenWidth;
        }
		_num.text = w + "x" + h;
        _height = h;
        _width = w;
	}

	public static void RestLast () {
		if (null != _last) {
			_last._select.SetActive (false);
		}
	}
}
