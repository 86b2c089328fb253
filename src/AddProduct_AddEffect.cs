/*
 * Holds up to five effect images under _parent, each at the _posList slot matching its child
 * index, with the add button gliding to the next free slot. Pictures arrive through the album
 * callback that AddProduct also uses, and effectList hands their textures to the upload in child
 * order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

public class AddProduct_AddEffect : MonoBehaviour{
	public static AddProduct_AddEffect instance = null;

	[SerializeField] GameObject _add;
	/// <summary>
	/// ShowAdd and _SetImage read indices up to 4, so at least five entries are needed.
	/// </summary>
	[SerializeField] Vector3[] _posList;
	[SerializeField] Transform _parent;
	[SerializeField] AddProduct_EffentImage _prefab;
	[SerializeField] Transform _deleteParent;

	public List<Texture2D> effectList {
		get {
			List<Texture2D> list = new List<Texture2D> ();
			int childCount = _parent.childCount;
			if (childCount <= 0) {
				return list;
			}
			for (int i = 0; i < childCount; i++) {
				list.Add ((Texture2D)_parent.GetChild(i).GetComponent<UITexture> ().mainTexture);
			}
			return list;
		}
	}

	void Awake () {
		instance = this;
	}

	void OnDestroy () {
		instance = null;
	}


	void Start () {
		ShowAdd ();
		UIEventListener.Get (_add).onClick += _OnAdd;
	}

	void _OnAdd (GameObject g) {
		AddressManager.Instance.GetPhoto = _SetImage;
		AddressManager.OpenAlbum ();
	}

	void _TestAdd (GameObject g) {
		_SetImage (UIManager.defauleGray, 600, 600);
	}

	void _SetImage (Texture2D tex, int w, int h) {
		int childCount = _parent.childCount;
		// The new item takes the slot equal to the current count, e.g. with two items it goes to
		// _posList[2].
		AddProduct_EffentImage effect = _Inst (_posList[childCount]);
		effect.InfoSet (tex, w, h);
		ShowAdd ();
	}

	AddProduct_EffentImage _Inst (Vector3 pos) {
		AddProduct_EffentImage effect = Instantiate<AddProduct_EffentImage> (_prefab);
		Transform effectTrans = effect.transform;
		effect.index = _parent.childCount;
		effectTrans.parent = _parent;
		effectTrans.localScale = Vector3.one;
		effectTrans.localPosition = pos;
		effect.deleteEvent = _DeleteImage;
		return effect;
	}

	void _DeleteImage (GameObject g) {
		// Reparenting first takes g out of _parent, so the loop sees only the survivors: deleting
		// the middle of three items slides the last one from slot 2 to slot 1.
		g.transform.parent = _deleteParent;
		for (int i = 0; i < _parent.childCount; i++) {
			AddProduct_EffentImage effect = _parent.GetChild(i).GetComponent<AddProduct_EffentImage> ();
			int index = effect.index;
			if (index != i) {
				effect.Move (_posList[i]);
				effect.index = i;
			}
		}
		ShowAdd ();
		Destroy (g);
		Resources.UnloadUnusedAssets ();
		GC.Collect ();
	}

    public void ClearEffectItem () {
        int count = _parent.childCount;
        if (count > 0) {
			// Runs backwards because each reparent removes a child and shifts the later indices.
			for (int i = count - 1; i >= 0; i--) {
				_parent.GetChild(i).parent = _deleteParent;
			}
			Debug.Log ("删除个数： " + _deleteParent.childCount);
			// Destroy takes effect at the end of the frame, so childCount stays fixed during this
			// loop.
			for (int i = 0; i < _deleteParent.childCount; i++) {
				Destroy (_deleteParent.GetChild(i).gameObject);
			}
        }
		Resources.UnloadUnusedAssets ();
		GC.Collect ();
        ShowAdd ();
    }

	public void ShowAdd () {
		int count = _parent.childCount;
		if (count >= 5) {
			_add.SetActive (false);
		} else {
			SpringPosition sPos = _add.GetComponent<SpringPosition> ();
			sPos.target = _posList[count];
			_add.SetActive (true);
			sPos.enabled = true;
		}
	}
}
