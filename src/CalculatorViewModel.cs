/*
 * Tile calculator that recomputes the tile count and total cost each time any of its six inputs
 * changes. Room length and width are multiplied by 1000 before being divided by the tile area, so
 * tile sizes are taken in a unit one thousandth of the room's. OnTitleNum stores the count in
 * _totalTileNum, and OnCost multiplies that stored count by the price. For this reason the two
 * must run in that order.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public class CalculatorViewModel:MonoBehaviour {

    [SerializeField]private GameObject _back;

    [SerializeField]private UIInput _length;
    [SerializeField]private UIInput _width;
    [SerializeField]private UIInput _productW;
    [SerializeField]private UIInput _productH;
    [SerializeField]private UIInput _attrition;
    [SerializeField]private UIInput _price;

    [SerializeField]private UILabel _use;
    [SerializeField]private UILabel _case;

    /// <summary>
    /// Holds the last tile count for OnCost; set to 0 whenever either tile side is 0.
    /// </summary>
    double _totalTileNum = 0;

    /// <summary>
    /// Upper limit, in percent, for the loss entry; a larger entry is written back to the input as
    /// 50.
    /// </summary>
    private float _maxAttritionRate = 50f;

    Regex regNum = new Regex("^[0-9]");

    #region Property

    private double HouseLength {
        get { return GetValue(_length)*1000; }
    }
    private double HouseWidth {
        get { return GetValue(_width)*1000; }
    }

    private double TileLength {
        get { return GetValue(_productW); }
    }
    private double TileWidth {

        get { return GetValue(_productH); }
    }

    /// <summary>
    /// Returns the loss as a fraction. An entry of 10 gives 0.1, while 80 is rewritten to 50 and
    /// gives 0.5. A negative value is rewritten to 0.
    /// </summary>
    private double AttritionRate {
        get {
            double temp = GetValue(_attrition);
            if (temp > _maxAttritionRate) {
                _attrition .value = _maxAttritionRate.ToString();
                temp = _maxAttritionRate;
            }
            else if (temp < 0) {
                _attrition.value =0.ToString();
                temp = 0;
            }
            if (temp >= 100) {
                return 999999999999;
            }
            else {
                return temp / 100;
            }
        }
    }

    private double ProductPrice {
        get { return GetValue(_price); }
    }

    #endregion

    void Start () {

        // All six inputs share one handler, so any edit refreshes both the count and the cost.
        EventDelegate.Add(_length.onChange, _OnResults);
        EventDelegate.Add(_width.onChange, _OnResults);
        EventDelegate.Add(_productW.onChange, _OnResults);
        EventDelegate.Add(_productH.onChange, _OnResults);
        EventDelegate.Add(_attrition.onChange, _OnResults);
        EventDelegate.Add(_price.onChange, _OnResults);

        UIEventListener.Get(_back).onClick += (g) => {
            ViewManager.ShowVertical(ViewName.My, 1f);
            ViewManager.Delete(ViewName.Calculator);
        };      
    }
	

    void _OnResults() {

        // OnCost multiplies the count that OnTitleNum has just stored, so it must come second.
        OnTitleNum();
        OnCost();
    }

    void OnTitleNum() {

        // A zero tile side would make the divisor zero, so the count and its label are cleared
        // instead.
        if (TileLength == 0 || TileWidth == 0) {
            _use.text = string.Empty;
            _totalTileNum = 0;
        }
        else {
            //向上取整
            double _c = Math.Ceiling(HouseLength * HouseWidth * (1 + AttritionRate) / (TileLength * TileWidth));
            // Example: a 3 by 4 room gives 3000 * 4000 = 12,000,000, and a 10% loss makes that
            // 13,200,000. Dividing by 600 by 600 tiles (360,000) gives 36.67, which rounds up to
            // 37.
            _use.text = _c.ToString();
            _totalTileNum = _c;
        }
    }

    void OnCost() {

        // Cost is the count times the unit price, shown with one decimal: 37 tiles at 12.5 gives
        // "462.5".
        _case.text = (_totalTileNum * ProductPrice).ToString("0.0");
    }


    double GetValue(UIInput input) {

        string _st = input.value;

        // Text that does not start with a digit counts as 0, which covers an empty field and a
        // leading minus sign; anything else goes to double.Parse.
        if (!regNum.IsMatch(_st)) return 0;

        return  string.IsNullOrEmpty(_st) ? 0 : double.Parse(_st);
    }
}
