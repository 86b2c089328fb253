/*
 * A search-history row that shows one entry's text and remembers its index and history category,
 * set through InfoSet. Clicking the row passes the label text to clickEvent. Its delete button
 * removes the entry at the stored index and category from SearchHistory, then raises deleteEvent.
 * Show and Hide switch the GameObject only when the visible state changes.
 */
using com.sytelor;
using UnityEngine;

public class SearchHistoricalItem : MonoBehaviour
{

    public System.Action<string> clickEvent;
    public System.Action deleteEvent;
    [SerializeField] private UILabel _text;
    [SerializeField] private GameObject _delete;
    private int _index;
    private SearchHistoryState _type;


    private GameObject _mObj;

    /// <summary>
    /// Starts true, so Show does nothing until Hide has run once.
    /// </summary>
    private bool _isShow = true;

    public GameObject obj
    {
        get
        {
            if (null == _mObj)
            {
                _mObj = gameObject;
            }
            return _mObj;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // The handler reads _type and _index when it fires, so a later InfoSet call changes which
        // entry gets deleted.
        UIEventListener.Get(_delete).onClick += delegate (GameObject g)
        {
            Debug.Log(SearchHistory.GetHistory(SearchHistoryState.Product).Count);
            Debug.Log(_type + "    " + _index);
            SearchHistory.DeleteInfoToHistory(_type, _index);
            Debug.Log(SearchHistory.GetHistory(SearchHistoryState.Product).Count);
            if (null != deleteEvent)
            {
                deleteEvent();
            }
        };
    }
    /// <summary>
    /// Passes the label's current text to listeners, not the index.
    /// </summary>
    void OnClick()
    {
        var content = _text.text;
        Debug.Log("点击历史记录： " + content + "  " + _index);
        if (null != clickEvent)
        {
            clickEvent(content);
        }
    }

    public void InfoSet(int index, SearchHistoryState type, string content)
    {
        _index = index;
        _type = type;
        _text.text = content;
    }

    public void Show()
    {
        if (_isShow)
        {
            return;
        }
        _isShow = true;
        obj.SetActive(true);
    }
    public void Hide()
    {
        if (_isShow == false)
        {
            return;
        }
        _isShow = false;
        obj.SetActive(false);
    }
}
