/*
 * Edits a shop's profile screen. On Start it asks ModelInfo for the stored shop info and fills the
 * logo and QR textures and the name, phone, address and description labels, then wires the buttons
 * to their handlers. Logo and QR images arrive from the album through AddressManager's GetPhoto
 * hook, which each upload handler points at its own setter. Address and description are edited in
 * a sliding panel that remembers the target label in _saveItem. Saving sends the current texts and
 * textures to EditStoreInfo and, on success, returns to the shop settings view.
 */
using UnityEngine;
using com.sytelor;
using UnityEngine.SceneManagement;

public class SetShopInfo : MonoBehaviour {
	[SerializeField]private GameObject _back;
	[SerializeField]private GameObject _save;

	[Header("设置logo—————————")]
	[SerializeField]private GameObject _uploadLogo;
	[SerializeField]private UITexture _logo;
	[SerializeField]private GameObject _deleteLogo;
	[Space(10)][SerializeField]private UILabel _name;

	[Header("设置二维码—————————")]
	[SerializeField]private GameObject _uploadQrCode;
	[SerializeField]private UITexture _qrCode;
	[SerializeField]private GameObject _deleteQr;
	[Space(10)][SerializeField]private UILabel _phone;
	[SerializeField]private UILabel _address;
	[SerializeField]private UILabel _describe;

	[Header("编辑信息")][SerializeField]private TweenPosition _tweenP;
	[SerializeField]private TweenAlpha _tweenA;
	[SerializeField]private UILabel _title;
	[SerializeField]private UILabel _editorContent;
	[SerializeField]private UIInput _editorInput;
	[SerializeField]private GameObject _closeEditor;
	[SerializeField]private GameObject _finish;
	[SerializeField]private GameObject _addressEditor;
	[SerializeField]private GameObject _discribeEditor;

	/// <summary>
	/// Label the slide-in editor writes back to; set by _InitInfo when an address or description
	/// edit opens.
	/// </summary>
	private UILabel _saveItem;

	/// <summary>
	/// Replaced in _Start by the tween's actual local position, so this initial value only matters
	/// before Start runs.
	/// </summary>
	private Vector3 _startPos= new Vector3(1130,0,0);

	private void Start()
	{
        UIEventListener.Get(_back).onClick += _OnBack;
        UIEventListener.Get(_save).onClick += _OnSave;
		UIEventListener.Get(_uploadLogo).onClick+=_OnUploadLogo;
		UIEventListener.Get(_uploadQrCode).onClick+=_OnUploadQrCode;
		UIEventListener.Get(_deleteLogo).onClick+=_OnDeleteLogo;
		UIEventListener.Get(_deleteQr).onClick += _OnDeleteQr;

		UIEventListener.Get(_name.gameObject).onClick += _ClickName;
		UIEventListener.Get(_phone.gameObject).onClick += _ClickPhone;

		// The callback gets a pair whose Key flags success; on failure the fields keep their scene
		// values. Logo and QR arrive through separate callbacks, so either may fill in after the
		// text fields.
		ModelInfo.GetStoreInfo(AppConfig.IsLogined, (kv) =>
		{
			if (kv.Key)
			{
				var info = kv.Value;
				info.GetLogo(delegate (Texture2D tex)
				{
					if (tex != null)
					{
						_logo.alpha = 1;
						_uploadLogo.SetActive(false);
						_logo.SetImage(tex, 172);
					}
					else
					{
						_logo.alpha = 0;
						_uploadLogo.SetActive(true);
					}

				});
				_name.text = info.name;
				info.GetQRImage((qr) =>
				{
					if (null != qr)
					{
						_qrCode.alpha = 1;
						_uploadQrCode.SetActive(false);
						_qrCode.SetImage(qr, 120);
					}
					else
					{
						_qrCode.alpha = 0;
						_uploadQrCode.SetActive(true);
					}
				});
				_phone.text = info.contact_info;
				_address.text = info.address;
				_describe.text = info.description;
			}

		}, false);
        // Editor wiring runs right after the load request is issued, not after the store info
        // arrives.
        _Start();
	}
    void _OnBack(GameObject g)
	{
		PopupManager.ShowTitleBtns("是否保存您的信息","保存","取消",delegate
		{
			// An empty phone, or one of exactly 11 characters, saves directly; a 7-character entry
			// instead opens a confirmation showing the length 7, and only its confirm button
			// saves.
			if(!string.IsNullOrEmpty(_phone.text) && _phone.text.Length!=11)
			{
				PopupManager.ShowTitleBtns("您的电话号码是" + _phone.text.Length + "位\n（" + _phone.text + "）请确认是否正确", "正确", "修改", delegate
				{
					_SaveInfo();
				});

			}
			else
			{
				_SaveInfo();
			}
			
		},delegate
		{
			// Cancel leaves without saving, so any edits made on this screen are dropped.
			ViewManager.ShowVertical(ViewName.My_ShopSet);
			ViewManager.Delete(ViewName.My_SetShopInfo);
		});
		
	}

	void _OnSave(GameObject g)
	{
		if(!string.IsNullOrEmpty(_phone.text) && _phone.text.Length!=11)
		{
			PopupManager.ShowTitleBtns("您的电话号码是" + _phone.text.Length + "位\n（" + _phone.text + "）请确认是否正确", "正确", "修改", delegate 
			{
				_SaveInfo();
			});


		}
		else
		{
			_SaveInfo();
		}
		
	}

	void _SaveInfo()
	{
		// The three arguments between phone and address are always sent as empty strings.
		ModelInfo.EditStoreInfo((kv) =>
		{
			if (kv.Key)
			{
				My.instance.SetInfo();
				PopupManager.Prompt("店铺信息更新成功");
				ViewManager.ShowVertical(ViewName.My_ShopSet);
				ViewManager.Delete(ViewName.My_SetShopInfo);
			}
			else
			{
				// On failure the view stays open and shows the server message, so the user can try
				// again.
				PopupManager.Prompt(kv.Value.errmsg);
			}

		}, _logo.mainTexture as Texture2D, _name.text, _qrCode.mainTexture as Texture2D, _phone.text, string.Empty, string.Empty, string.Empty, _address.text,_describe.text);
	}
    void _OnUploadLogo(GameObject g)
    {
		// Route the next album result to _SetLogo, which clears this hook once it receives a
		// texture.
		Singleton<AddressManager>.Instance.GetPhoto = _SetLogo;
		AddressManager.OpenAlbum();
	}
	void _ShowLogo(Texture2D tex,int w,int h)
	{
	}
	void _SetLogo(Texture2D tex,int w,int h)
	{
		if(tex==null)
		{
			// A null result returns before clearing the hook, so a later album result still lands
			// here.
			return;
		}
		_logo.alpha = 1;
		_uploadLogo.SetActive(false);
		_logo.SetImage(tex, 172);
		Singleton<AddressManager>.Instance.GetPhoto = null;
	}

	void _OnDeleteLogo(GameObject g)
	{
		_logo.alpha = 0;
		_uploadLogo.SetActive(true);
	}
	void _OnUploadQrCode(GameObject g)
	{
		Singleton<AddressManager>.Instance.GetPhoto = _SetQrCode;
		AddressManager.OpenAlbum();
	}
	void _SetQrCode(Texture2D tex,int w,int h)
	{
		if(tex==null)
		{
			return;
		}
		_qrCode.gameObject.SetActive(true);
		_qrCode.alpha = 1;
		_uploadQrCode.SetActive(false);
		_qrCode.SetImage(tex,120);
		Singleton<AddressManager>.Instance.GetPhoto = null;
	}
	void _OnDeleteQr(GameObject g)
	{
		_qrCode.alpha = 0;
		_uploadQrCode.SetActive(true);
	}

	void _ClickName(GameObject g)
	{
		string n = _name.text;
		PopupManager.ShowTitleInputContentBtns("设置店铺名称", n, "确认", "取消", s => {
			_name.text = s;
		},
		 ()=> {
			 // Cancel restores the text captured before the popup opened.
			 _name.text = n;
		 },1, delegate (UIInput input) {
            input.value = n;
        });
	}

	void _ClickPhone(GameObject g)
	{
		string n = _phone.text;
		PopupManager.ShowTitleInputContentBtns("设置店铺电话", n, "确认", "取消", s => {
			_phone.text = s;
		},
		 () => {
			 _phone.text = n;
		 },1, delegate (UIInput input) {
             // The popup's input shows the previous phone text as its starting value.
             input.keyboardType = UIInput.KeyboardType.EmailAddress;
             input.value = n;
         });
	}


	void _Start()
	{
		// Capture the panel's rest position so every _OpenEditor restarts the slide from the same
		// point.
		_startPos=_tweenP.transform.localPosition;
		UIEventListener.Get(_closeEditor).onClick += _OnClose;
		UIEventListener.Get(_finish).onClick += _OnFinish;
		UIEventListener.Get(_addressEditor).onClick += _OnAddressEditor;
		UIEventListener.Get(_discribeEditor).onClick += _OnDescribeEditor;

	}
	void _OpenEditor()
	{
		_tweenP.GetComponent<UIWidget>().alpha=1;
		_tweenP.transform.localPosition = _startPos;
		_tweenP.from=_startPos;
		// Resetting before Play(true) restarts the slide even if a previous run already finished.
		_tweenP.ResetToBeginning();
		_tweenP.Play(true);
	}
	void _CloseEditor()
	{
		_tweenA.ResetToBeginning();
		_tweenA.Play(true);
	}
	void _InitInfo(string title,UILabel content,int line=0)
	{
		_title.text=title;
		_editorContent.text=content.text;
		_saveItem=content;
		_editorInput.value=content.text;
		// line defaults to 0, which in NGUI leaves the line count unlimited, as for the
		// description; the address is capped at 2.
		_editorInput.label.maxLineCount=line;
	}
	void _OnFinish(GameObject g)
	{
		_OnSaveEditor();
	}
	void _OnSaveEditor()
	{
		_CloseEditor();
		// Copies the editor label's text, not the input's value, into whichever label _InitInfo
		// chose.
		_saveItem.text=_editorContent.text;
	}
	void _OnClose(GameObject g)
	{
		// Both choices close the panel; only Save copies the edited text back.
		PopupManager.ShowTitleBtns("是否保存","保存","取消", () =>{
			_OnSaveEditor();
		}, () =>{
			_CloseEditor();
		});
		
	}
	void _OnAddressEditor(GameObject g)
	{
		_OpenEditor();
		// Opening runs before _InitInfo, so the panel slides in and its title and text are then
		// set to the address.
		_InitInfo("编辑地址",_address,2);
	}
	void _OnDescribeEditor(GameObject g)
	{
		_OpenEditor();
		_InitInfo("编辑店铺描述",_describe);
	}
}
