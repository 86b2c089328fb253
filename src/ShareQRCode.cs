/*
 * Pops up an image with confirm and cancel buttons, fading and scaling in while moving from an
 * optional start transform. OnOpen fits the texture inside the image's current size, and either
 * button closes the popup by reversing the fade.
 */
using UnityEngine;
using System;

/// <summary>
/// Share q r code.
/// </summary>
public class ShareQRCode : MonoBehaviour
{
	[SerializeField]
	private UITexture	_image;
	[SerializeField]
	private GameObject	_cancel;
	[SerializeField]
	private GameObject	_sure;
	[SerializeField]
	private TweenAlpha	_tweenA;
	[SerializeField]
	private TweenScale	_tweenS;
	[SerializeField]
	private TweenPosition	_tweenPos;
	private Transform	_startPos;
	private Action		_confirmAction;
	private bool		_isOpen;
	private bool		_isStart = true;

	public void OnOpen(Texture2D tex, Action confirm, Action cancel, Transform trans = null)
	{
		_startPos = trans;
		_confirmAction = confirm;
		_Open();
		// max is the larger side of the image before the texture is applied. After sizing to the
		// texture, the width is set to max with the aspect kept; if that makes it taller than max,
		// the height is capped instead. Example: a 200×400 texture in a 400-wide box becomes
		// 400×800, then 200×400.
		if(tex != null)
		{
			_image.keepAspectRatio = UIWidget.AspectRatioSource.Free;
			_image.mainTexture = tex;
			int max = _image.width >= _image.height ? _image.width : _image.height;
			_image.MakePixelPerfect();
			_image.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
			_image.width = max;
			if(_image.height > max)
			{
				_image.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
				_image.height = max;
			}
		}
		// Listeners are bound on the first OnOpen only. The sure handler reads _confirmAction, so
		// it runs the latest confirm, while the cancel handler keeps the cancel from the first
		// call. Neither extra handler is bound if the first value was null.
		if(_isStart)
		{
			UIEventListener.Get(_sure).onClick += _Close;
			UIEventListener.Get(_cancel).onClick += _Close;
			if(_confirmAction != null)
			{
				UIEventListener.Get(_sure).onClick += g => {
					_confirmAction();
				};
			}
			if(cancel != null)
			{
				UIEventListener.Get(_cancel).onClick += g => {
					cancel();
				};
			}
			_isStart = false;
		}
	}

	void _Destroy()
	{
		if(_isOpen)
		{
			return;
		}
		Destroy(gameObject);
		_image.mainTexture = UIManager.defauleGray;
		Resources.UnloadUnusedAssets();
	}

	void _Open()
	{
		if(_isOpen)
		{
			return;
		}
		_isOpen = true;
		_tweenA.Play(true);
		_tweenS.Play(true);
		// The start transform, when given, is converted into the parent's space so the position
		// tween begins from it; otherwise it begins where the popup is.
		Vector3 pos = _startPos != null ? transform.parent.InverseTransformPoint(_startPos.position) : transform.localPosition;
		transform.localPosition = pos;
		_tweenPos.from = pos;
		_tweenPos.ResetToBeginning();
		_tweenPos.Play(true);
	}

	void _Close(GameObject g)
	{
		if(!_isOpen)
		{
			return;
		}
		// Only the fade is reversed; the scale and position tweens are left as they are.
		_isOpen = false;
		_tweenA.Play(false);
	}
}
