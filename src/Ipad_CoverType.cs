/*
 * Drives a selectable entry whose label and icon show whether it is chosen, with at most one entry
 * selected across all instances at a time. A static reference to the selected instance lets a new
 * selection reset the old one's style first. Click and NGUI's OnClick message run the selection
 * and then invoke clickEvent, while ClickUI changes only the visuals. InfoSet fills in the label
 * text and id and shows the object.
 */
using System;
using UnityEngine;

public class Ipad_CoverType : MonoBehaviour
{
    public Action clickEvent;
    [SerializeField] private UILabel _name;
    [SerializeField] private GameObject _icon;
    private string _id;
    public string id
    {
        get
        {
            return _id;
        }
    }

    /// <summary>
    /// Shared by every instance: the entry currently styled as selected, or null when none is.
    /// </summary>
    private static Ipad_CoverType _last = null;
    
    private void OnDestroy()
    {
        // Clears the shared selection when any instance is destroyed, not only the selected one,
        // so the next click resets no entry's style.
        if (null != _last)
        {
            _last = null;
        }
    }
    
    public void Click()
    {
        _OnClick();
    }

    private void OnClick()
    {
        _OnClick();
    }
    
    private void _OnClick()
    {
        // Clicking the already selected entry returns early, so clickEvent fires only when the
        // selection changes.
        if (_last == this)
        {
            return;
        }
        else if (null != _last)
        {
            _last._Rest();
        }
        _Select();
        _last = this;
        
        if (clickEvent != null)
        {
            clickEvent.Invoke();
        }
    }

    public void ClickUI()
    {
        _ClickUI();
    }
    
    /// <summary>
    /// Performs the same selection swap as _OnClick but never invokes clickEvent.
    /// </summary>
    private void _ClickUI()
    {
        if (_last == this)
        {
            return;
        }
        else if (null != _last)
        {
            _last._Rest();
        }
        _Select();
        _last = this;
    }
    
    private void _Select()
    {
        _name.color = UIManager.Select;
        _name.effectColor = UIManager.Select;
        _icon.SetActive(true);
    }

    private void _Rest()
    {
        _name.color = UIManager.Color47;
        _name.effectColor = UIManager.Color47;
        _icon.SetActive(false);
    }
    
    /// <summary>
    /// Stores category_id as the value read through id and leaves the selection state unchanged.
    /// </summary>
    public void InfoSet(string name, string category_id)
    {
        gameObject.SetActive(true);
        _name.text = name;
        _id = category_id;
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
