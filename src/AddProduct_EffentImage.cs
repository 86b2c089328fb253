/*
 * One removable effect thumbnail: InfoSet shows the texture at width imageW, or deletes the
 * thumbnail at once on a null texture. Every delete goes through deleteEvent, which
 * AddProduct_AddEffect uses to re-slot and destroy it, and Move glides it to a new slot with
 * SpringPosition.
 */
using System;
using UnityEngine;
using com.sytelor;

public class AddProduct_EffentImage : MonoBehaviour{
	public System.Action <GameObject> deleteEvent;

	[SerializeField] UITexture _iamge;
	[SerializeField] GameObject _delete;
	[SerializeField] SpringPosition _spos;
	[SerializeField] int _index;
	[SerializeField] int imageW = 226;

	public int index {
		set {
			_index = value;
		}
		get {
			return _index;
		}
	}

	void Start () {
		UIEventListener.Get (_delete).onClick += _DeleteEffect;
	}

	void OnDestroy () {
		Resources.UnloadUnusedAssets ();
		GC.Collect ();
	}

	public void InfoSet (Texture2D tex, int w, int h) {
		if (null == tex) {
			_DeleteEffect (null);
		} else {
			_iamge.gameObject.SetActive (true);
			_iamge.SetImage (tex, imageW);
			AddressManager.Instance.GetPhoto = null;
		}

	}

	void _DeleteEffect (GameObject g) {
		if (null != deleteEvent) {
			deleteEvent (gameObject);
		}
	}

	public void Move (Vector3 pos) {
		_spos.target = pos;
		_spos.enabled = true;
	}
}
