/// <summary>
/// Single-choice item. A static _last, shared by every instance, holds the current selection.
/// ClickUI colours the new item with UIManager.Select and shows its icon, and resets the previous
/// item to Color47. Clicks, whether from NGUI OnClick or Click, also fire clickEvent. An item
/// marked _isSelect becomes the selection at Start, and destroying any instance clears the
/// selection.
/// </summary>
public class SingleHouse : UnityEngine.MonoBehaviour
{
    public System.Action clickEvent = null;

    [UnityEngine.SerializeField]
    private UILabel _name;
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject _icon;
    [UnityEngine.SerializeField]
    private bool _isSelect;

    private static SingleHouse _last;

    private void Start()
    {  
        if (_isSelect)
        {
            _last = this;
            _name.color = UIManager.Select;
            _name.effectColor = UIManager.Select;
            _icon.SetActive(true);
        }
    }

    private void OnDestroy()
    {
        _last = null;
    }

    private void OnClick()
    {
        _Select();
    }

    public void Click()
    {
        _Select();
    }

    private void _Select()
    {
        ClickUI();
        if (null != clickEvent)
        {
            clickEvent();
        }
    }

    public void ClickUI()
    {
        // Reselecting the current item changes no colours, but _Select still fires clickEvent.
        if (this == _last)
        {
            return;
        }

        if (null != _last)
        {
            _last._Rest();
        }

        _name.color = UIManager.Select;
        _name.effectColor = UIManager.Select;
        _icon.SetActive(true);

        _last = this;
    }

    private void _Rest()
    {
        _name.color = UIManager.Color47;
        _name.effectColor = UIManager.Color47;
        _icon.SetActive(false);
    }
}
