/*
 * Shows one estate as a clickable list entry: InfoSet binds the data item and, optionally, a
 * callback, and Click highlights this entry, resets the previously highlighted one, then reports
 * the item's id and name. A static record of the last highlighted entry is shared by all
 * instances, so at most one stays highlighted. Close hides the entry and the single-argument
 * InfoSet shows it again.
 */
using UnityEngine;
using System.Collections.Generic;
using com.sytelor;

public class Estate : MonoBehaviour
{
    /// <summary>
    /// Each instance adds itself in Start.
    /// </summary>
    public static List<Estate> list = new List<Estate>();

    private System.Action<string, string> clickEvent; // 楼盘ID，楼盘名称

    [SerializeField]
    private UISprite _bg;

    [SerializeField]
    private UILabel _name;
    HouseSceneEstateItem _model;

    private static Estate _last;

    private GameObject _obj;

    private bool _isOpen = true;
    void Start () {
        _obj = this.gameObject;

        list.Add(this);
	}

    void OnDestroy()
    {
        // Destroying any one instance forgets the highlight and empties the shared list for every
        // instance.
        _last = null;
        list.Clear();
    }

    /// <summary>
    /// 点击
    /// </summary>
    private void OnClick()
    {
        Click();
    }

    public void Click()
    {
        if (null != _last)
        {
            _last._Rest();
        }

        _Select();

        _last = this;

        // The single-argument InfoSet does not change this callback, so it stays null unless set
        // earlier.
        if (null != clickEvent)
        {
            clickEvent(_model.id, _model.name);
        }
    }
    
    /// <summary>
    /// 设置楼盘信息
    /// </summary>
    /// <param name="estate"></param>
    /// <param name="click">点击事件 （楼盘ID，楼盘名称）</param>
    public void InfoSet(HouseSceneEstateItem estate, System.Action<string, string> click)
    {
        _model = estate;
        clickEvent = click;

        _name.text = estate.name;
    }

    public void InfoSet(HouseSceneEstateItem model)
    {
        // Reactivates an entry hidden by Close before showing the new item.
        _Open();
        _model = model;
        _name.text = model.name;
    }

    /// <summary>
    /// 选中
    /// </summary>
    private void _Select()
    {
        _bg.color = UIManager.BgSelect;
        _name.color = UIManager.Select;
    }

    public static void RestLast()
    {
        if (null != _last)
        {
            _last._Rest();
            _last = null;
        }
    }
    /// <summary>
    /// 设为初始状态
    /// </summary>
    private void _Rest()
    {
        _bg.color = UIManager.F0;
        _name.color = UIManager.Color47;
    }
    public void Close()
    {
        // _isOpen starts true to match an active object, so repeated calls skip SetActive.
        if (!_isOpen) return;
        _isOpen = false;
        _obj.SetActive(false);
    }
    private void _Open()
    {
        if (_isOpen) return;
        _isOpen = true;
        _obj.SetActive(true);
    }
}
