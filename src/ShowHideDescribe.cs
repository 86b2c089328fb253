/// <summary>
/// Slides a description panel with a TweenPosition. Start records the tween's starting position and
/// must run before OpenDescribe. OpenDescribe resets _nethermost's anchors and tweens to the start
/// Y minus _nethermost's local Y; for example, start 100 and -300 give 400. CloseDescribe plays the
/// tween in reverse, and _isOpen stops repeated calls from replaying it.
/// </summary>
public class ShowHideDescribe : UnityEngine.MonoBehaviour 
{
    [UnityEngine.SerializeField]
    private TweenPosition _tween;
    [UnityEngine.SerializeField]
    private UnityEngine.Transform _nethermost;
    private UnityEngine.Transform _tweenTrans;
    private UnityEngine.Vector3 _tweenPos;
    private float _tweenPosX;
    private float _tweenPosY;

    private bool _isOpen;

	private void Start () 
    {
        _tweenTrans = _tween.transform;
        _tweenPos = _tweenTrans.localPosition;
        _tweenPosX = _tweenPos.x;
        _tweenPosY = _tweenPos.y;
	}

    public void OpenDescribe()
    {
        if (_isOpen)
        {
            return;
        }
        _isOpen = true;
        _nethermost.GetComponent<UIWidget>().ResetAnchors();
        _tween.from = _tweenPos;
        _tween.to = new UnityEngine.Vector3(_tweenPosX, _tweenPosY - _nethermost.localPosition.y, 0);
        _tween.Play(true);
    }

    public void CloseDescribe()
    {
        if (!_isOpen)
        {
            return;
        }
        _isOpen = false;
        _tween.Play(false);
    }
}
