/*
 * Shows the current room scene's description in a panel that slides in with a position tween, with
 * a button that toggles text-to-speech of the same text. Open fills the labels and schedules
 * _InvokePlay, which plays the tween forward. _Hide plays it in reverse. The tween's finish
 * callback _OnClose uses _isShow to tell the two directions apart, so only the end of a reverse
 * play hides the panel and reopens Preview.
 */
using UnityEngine;
using com.sytelor;

public class Describe : MonoBehaviour
{
	public static Describe instance;

	#region Field
	#region Unity
	private GameObject _obj;
	[SerializeField]
	private UILabel _title;
	[SerializeField]
	private UILabel _content;
	[SerializeField]
	private UISprite _bg;
	[SerializeField]
	private UISprite _fg;
	[SerializeField]
	private TweenPosition _tweenPos;
	[SerializeField]
	private GameObject _close;
	[SerializeField]
	private GameObject _horn;
	#endregion
	private bool _isShow;
	#endregion

	#region Initialize
	private void Awake()
	{
		instance = this;
	}

	private void OnDestroy()
	{
		instance = null;
	}

	private void Start()
	{
		_obj = gameObject;
		_obj.SetActive(false);
		EventDelegate.Add(_tweenPos.onFinished, _OnClose);
		
		UIEventListener.Get(_close).onClick += _Hide;
		UIEventListener.Get(_horn).onClick += _OnHorn;
	}

	public void Open()
	{
		// An empty or missing description shows a prompt and leaves the panel closed.
		if (string.IsNullOrEmpty(com.sytelor.AppConfig.CurrentRoomSceneInstance.describe))
		{
			PopupManager.Prompt("场景作者太懒了，没有写介绍哦…", 2, 1);
			return;
		}
		_obj.SetActive(true);
		_content.ResetAnchors();
		_isShow = true;
		com.sytelor.AppConfig.CurrentRoomSceneInstance.GetTitleName(str =>
		{
			_title.text = str;
		});
		_content.text = com.sytelor.AppConfig.CurrentRoomSceneInstance.describe;
		
		Invoke("_InvokePlay", 0.08f);
		
	}

	private void _InvokePlay()
	{
		AutoRotate.instance.SetToPortrait();
		_bg.ResetAnchors();
		_fg.ResetAnchors();
		_title.ResetAnchors();
		_horn.GetComponent<UISprite>().ResetAnchors();
		// The target is one background height below the origin; with _bg.height 600 the panel
		// tweens to (0, -600, 0).
		_tweenPos.to = new Vector3(0, -_bg.height, 0);
		_tweenPos.Play(true);
		_close.SetActive(true);
		Preview.instance.Close();
	}

	#endregion
	#region Implement
	private void _Hide(GameObject g)
	{
		_isShow = false;
		_tweenPos.Play(false);
		_close.SetActive(false);
	}

	private void _OnClose()
	{
		if (!_isShow)
		{
			Preview.instance.Open();
			_obj.SetActive(false);
			AutoRotate.instance.SetToAutorotate();
		}
	}

	private void _OnHorn(GameObject g)
	{
		if (com.sytelor.TTSManager.IsPlaying)
		{
			com.sytelor.TTSManager.Silence();
		}
		else
		{
			com.sytelor.TTSManager.Speak(com.sytelor.AppConfig.CurrentRoomSceneInstance.describe);
		}
	}
	#endregion
}
