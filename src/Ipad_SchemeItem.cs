/*
 * One slot in the scheme list. Assigning Scheme loads its thumbnail and name into the widgets, and
 * a click restores that scheme behind a loading popup or shows a hint when the slot is empty. A
 * long press hands the slot to OnMouseLongPress.
 */
using UnityEngine;
using com.sytelor;
public class Ipad_SchemeItem : MonoBehaviour {

	public delegate void onMouseLongPress(Ipad_SchemeItem eventObj);
	public onMouseLongPress OnMouseLongPress;

	private PaveSchemeListItem _scheme;
	public PaveSchemeListItem Scheme {
		get {
			return _scheme;
		}

		set {
			_scheme = value;
			SetItem();
		}
	}

	[SerializeField]
	private UITexture _texture;

	[SerializeField]
	private UILabel _label; 

	private void SetItem() {
		_scheme.GetThumbnial((Texture2D tex) => {
			if(tex != null) {
				_texture.mainTexture = tex;
			}
			
		});
		_label.text = _scheme.name;
	}
	/// <summary>
	/// 点击、长按事件
	/// </summary>
    void OnClick()
    {
		// Touch ID -2 is NGUI's right mouse button, so right clicks do nothing.
		if (UICamera.currentTouchID == -2)
		{
			return;
		}

		if(_scheme != null) {
			PopupManager.ShowLoading("方案还原中，请稍候……");
			_scheme.GetPaveSchemeInfoFromFile(true, () => {
				Loading.Close();
			});
		}else{
			PopupManager.ShowTitleBtn("长按可以保存该方案哦~", "好 的");
		}
	}
	
    void OnLongPress()
    {
		UnityEngine.Debug.Log("changan");
		if (OnMouseLongPress != null) {
			OnMouseLongPress(this);
		}
	}

	public void InitName(string num) {
		if(_label != null)
		{
			_label.text = "方案" + num;
		}
	}

}
