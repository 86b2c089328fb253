/*
 * A tappable paving-category tab whose selection is exclusive through the static _last. Selecting
 * a tab resets the previous one, reports its category through _selectDel, highlights the label and
 * arrow and flips the arrow 180° about X. InfoSet stores the category and its group and sizes the
 * collider to the label.
 */
using UnityEngine;
using System;
using com.sytelor;

public class PaveCategory : MonoBehaviour {

    [SerializeField] private UILabel _name;
    [SerializeField] private UISprite _arrow;

    private int _group;
    private BoxCollider _mBox;
    private GameObject _mObj;

    private static PaveCategory _last;

    private PavingTypeItem _paveModel;


    private BoxCollider _box {
        get {
            if (_mBox == null) {
                _mBox = transform.GetComponent<BoxCollider>();
            }
            return _mBox;
        }
        set { _mBox = value; }
    }
    private GameObject _obj {
        get {
            if (_mObj == null) {
                _mObj = gameObject;
            }
            return _mObj;
        }
        set { _mObj = value; }
    }

    private void OnDestroy() {
        _last = null;
    }
    private void OnClick () {
        Select();
    }

    /// <summary>
    /// Called with the stored category, which is null until InfoSet has run.
    /// </summary>
    public Action <PavingCategoryItem> _selectDel;
    private PavingCategoryItem _categoryModel;
    public void Select () {
        if (_last != null) { _last.Rest(); }
        if (_selectDel != null) {
            _selectDel(_categoryModel);
        }
        _name.color = UIManager.Select;
        _arrow.color = UIManager.Select;
        _arrow.transform.rotation = Quaternion.Euler(180, 0, 0);
        _last = this;
    }
    public void Rest () {
        // Colours go back to Color47, the arrow's flip is undone and the selection is cleared.
        _name.color = UIManager.Color47;
        _arrow.color = UIManager.Color47;
        _arrow.transform.rotation = Quaternion.Euler(0, 0, 0);
        _last = null;
    }

    /// <summary>
    /// Resets the selected tab only when it is in another group. For example, with the selected tab
    /// in group 1, Rest(2) resets it and Rest(1) leaves it.
    /// </summary>
    public void Rest (int group) {
        if (_last != null && _last._group != group) {
            _last.Rest();
        }
    }

    public void InfoSet (PavingCategoryItem model, int group) {
        _categoryModel = model;
        _name.text = model.name;
        _group = group;
        // The collider follows the label width. A 100-wide label gives width 140, a box of 188 ×
        // 78 and a centre at x = 70.
        int width = _name.width + 40;
        _box.size = new Vector3(width + 48, 78, 1);
        _box.center = new Vector3(width * 0.5f, 7, 0);
    }

    public void ShowVsHeid(bool isShow)
    {
        // SetActive is called only when the state actually changes.
        if(_obj.activeSelf == isShow)
        {
            return;
        }
        _obj.SetActive(isShow);
    }
}
