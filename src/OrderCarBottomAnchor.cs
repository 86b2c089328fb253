/*
 * Re-runs ResetAnchors on every listed widget each time the PanelMaskSet fires its anchor
 * callback, so the bottom widgets follow the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

//订购车底部适配
public class OrderCarBottomAnchor : MonoBehaviour {
	[SerializeField] PanelMaskSet _anchor;
	[SerializeField] List<UIWidget> _anchorList;

	void Start () {
		Debug.Log ("绑定事件 " + name);
		_anchor.anchorCallback += () => {
				Debug.Log("底部");
				for (int i = 0, count = _anchorList.Count; i < count; i++) {
				_anchorList[i].ResetAnchors();
			}
		};
    }	
}
