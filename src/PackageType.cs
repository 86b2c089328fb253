/*
 * Selectable package tile that keeps one selection across all tiles through static fields. A click
 * unhighlights the previous tile, records this tile and its meal, and passes the meal's price
 * string to the static clickEvent. InfoSet activates the tile and fills its labels from a meal.
 */
using com.sytelor;
using UnityEngine;

public class PackageType : MonoBehaviour
{
    public static System.Action<string> clickEvent;

    [SerializeField] private UILabel _name;
    [SerializeField] private UILabel _price;
    [SerializeField] private UILabel _subaccount;
    [SerializeField] private GameObject _select;

    private SetMealItem _model;
    private static PackageType _last;
    public static PackageType last
    {
        get
        {
            return _last;
        }
    }

    private static SetMealItem _mealModel;
    public static SetMealItem mealModel
    {
        get
        {
            return _mealModel;
        }
    }
    /// <summary>
    /// Destroying any tile clears the shared selection.
    /// </summary>
    private void OnDestroy()
    {
        _last = null;
        _mealModel = null;
    }
    /// <summary>
    /// Called by NGUI's OnClick message on the tile's collider.
    /// </summary>
    private void OnClick()
    {
        if (null != _last)
        {
            _last._select.SetActive(false);
        }
        _select.SetActive(true);
        _last = this;
        _mealModel = _model;
        if (null != _last) _last = this;
        if (clickEvent != null)
        {
            clickEvent(_model.price);
        }
    }
    /// <summary>
    /// Activates the tile so that tiles stay hidden until data arrives for them.
    /// </summary>
    public void InfoSet(SetMealItem model)
    {
        gameObject.SetActive(true);
        _model = model;
        _name.text = model.name;
        _price.text = model.price;
        _subaccount.text = model.title;
    }
}
