/*
 * Shows the current room scene's title and description in a window that can read the description
 * aloud through TTSManager. OnOpen and OnClose go through SwitchWindow, and _isOpen makes repeated
 * calls do nothing. The sound button's colour is set both on click and by TTSManager's play
 * callback.
 */
using UnityEngine;
public class Ipad_DescribePanel : MonoBehaviour
{

    [SerializeField]
    GameObject _root;

    [SerializeField]
    GameObject _windowButton;

    [SerializeField]
    TweenAlpha _alphaTween;

    [SerializeField]
    TweenPosition _posTween;

    [SerializeField]
    UILabel _titleLabel;

    [SerializeField]
    UILabel _contentLabel;

    [SerializeField]
    GameObject _soundButton;

    UISprite _soundSprite;

    bool _isOpen;

    public static Ipad_DescribePanel instance;

    void Awake()
    {
        instance = this;
    }
    void OnDestroy()
    {
        instance = null;
    }

    void Start()
    {

        // Plain assignment, so any handlers attached earlier are replaced.
        UIEventListener.Get(_windowButton).onClick = OnWindowButtonClick;
        UIEventListener.Get(_soundButton).onClick = OnSoundButtonClick;

        _soundSprite = _soundButton.GetComponent<UISprite>();

        // Title and description are read once at Start. If there is no current room scene, the
        // labels keep their designed text.
        if (com.sytelor.AppConfig.CurrentRoomSceneInstance != null)
        {
            com.sytelor.AppConfig.CurrentRoomSceneInstance.GetTitleName((title) =>
                {
                    if (!string.IsNullOrEmpty(title))
                    {
                        _titleLabel.text = title;
                    }
                });
        }

        if (com.sytelor.AppConfig.CurrentRoomSceneInstance != null && !string.IsNullOrEmpty(com.sytelor.AppConfig.CurrentRoomSceneInstance.describe))
        {
            _contentLabel.text = com.sytelor.AppConfig.CurrentRoomSceneInstance.describe;
        }

        // Registers UpdatePlay as the callback. It colours the button orange when passed false and
        // grey when passed true.
        com.sytelor.TTSManager.play = UpdatePlay;

    }


    void UpdatePlay(bool isPlay)
    {
        if (!isPlay)
        {
            _soundSprite.color = new Color32(0xff,0x77,0x01, 0xff);
        }
        else
        {
            _soundSprite.color = Color.grey;
        }
    }

    void OnSoundButtonClick(GameObject go)
    {
        if (com.sytelor.TTSManager.IsPlaying)
        {
            com.sytelor.TTSManager.Silence();
            _soundSprite.color = Color.grey;
        }
        else
        {
            // Speaks whatever the content label holds, which is the scene description if Start set
            // one.
            com.sytelor.TTSManager.Speak(_contentLabel.text);
            _soundSprite.color = new Color32(0xff,0x77,0x01, 0xff);
        }
    }

    void OnWindowButtonClick(GameObject go)
    {
        OnClose();
    }


    public void OnOpen()
    {
        if (_isOpen)
        {
            return;
        }
        SwitchWindow(true);
    }


    public void OnClose()
    {
        if (!_isOpen)
        {
            return;
        }
        SwitchWindow(false);
    }


    /// <summary>
    /// Open activates the root and plays both tweens forward. Close plays them in reverse after
    /// deactivating the root.
    /// </summary>
    void SwitchWindow(bool boolShow)
    {
        _root.SetActive(boolShow);
        _isOpen = boolShow;
        _alphaTween.Play(boolShow);
        _posTween.Play(boolShow);
    }
}
