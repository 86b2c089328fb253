/*
 * Controls the overlay of the VR view. Entry buttons fade out two seconds after start; tapping
 * them fades them back in for another two seconds. Two buttons swap between VR and gyroscope modes
 * through VRUtility. The close button turns VR off, deletes the view and runs closeVRDel. A
 * reminder appears when VR mode is chosen and hides after two seconds or on tap.
 */
using UnityEngine;
using System;
using com.sytelor;
public class VRViewModel : MonoBehaviour
{
	public static VRViewModel instance;
	[SerializeField]
	private TweenAlpha	_tweenA;
	[SerializeField]
	private GameObject	_enable;
	[SerializeField]
	private GameObject	_close;
	[SerializeField]
	private GameObject	_toVR;
	[SerializeField]
	private GameObject	_toGyro;
	[SerializeField]
	private TweenAlpha	_remind;
	[SerializeField]
	private GameObject	_iKnow;

	public Action	closeVRDel;
	bool			_isClose;
	bool			_isRemind;

	private void Awake()
	{
		instance = this;
	}
	private void OnDestroy()
	{
		instance = null;
	}
	// Use this for initialization
	void Start ()
	{
		// Invoke finds methods by name, so renaming _Close or _HideRemind would stop these timers
		// without a compile error.
		Invoke("_Close",2f);
		UIEventListener.Get(_close).onClick += _OnClose;
		UIEventListener.Get(_toVR).onClick += _OnToVR;
		UIEventListener.Get(_toGyro).onClick += _OnToGyro;
		UIEventListener.Get(_enable).onClick += _Show;
		UIEventListener.Get(_iKnow).onClick += _HideRemind;

	}

/***Button***/
	/// 关闭VR观看
	private void _OnClose(GameObject g)
	{
		VRUtility.Enable(false,false);
		ViewManager.Delete(ViewName.VR);
		if(closeVRDel != null)
		{
			closeVRDel();
		}
	}

	/// 陀螺仪切换到vr
	private void _OnToVR(GameObject g)
	{
		_toVR.SetActive(false);
		_toGyro.SetActive(true);
		// The second argument is true here for VR mode and false in _OnToGyro for gyroscope mode.
		VRUtility.Enable(true,true);
		_ShowRemind();
	}

	/// vr 切换到陀螺仪
	private void _OnToGyro(GameObject g)
	{
		_toGyro.SetActive(false);
		_toVR.SetActive(true);
		VRUtility.Enable(true,false);
	}

	/// 关闭切换VR陀螺仪入口按钮
	private void _Close()
	{
		if(_isClose)
		{
			return;
		}
		_isClose = true;
		_tweenA.Play(true);
	}
	/// 打开VR按钮
	private void _Show(GameObject g)
	{
		_Show();
	}
	/// 打开VR按钮
	private void _Show()
	{
		// Only an overlay that has already faded out is shown again, so a tap while it is still
		// visible schedules no extra timer.
		if(! _isClose)
		{
			return;
		}
		_isClose = false;
		_tweenA.Play(false);
		Invoke("_Close",2f);
	}

	/// 打开VR提醒
	private void _ShowRemind()
	{
		if(_isRemind)
		{
			return;
		}
		_isRemind = true;
		_remind.Play(true);
		// The reminder hides itself after two seconds unless the button has already hidden it.
		Invoke("_HideRemind",2);
	}

	/// 关闭VR提醒
	private void _HideRemind(GameObject g)
	{
		_HideRemind();
	}
	private void _HideRemind()
	{
		if(!_isRemind)
		{
			return;
		}
		_isRemind = false;
		_remind.Play(false);
	}
/***ButtonEnd***/
}
