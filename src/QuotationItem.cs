/*
 * Handles one editable row of a quotation. Each row joins a static list when created and binds its
 * price and quantity inputs and its buttons in Start. Every edit is written back into the row's
 * LocalQuotationItem before the row's total and the grand total on QuotationViewModel.instance
 * refresh. The second InfoSet overload fills a read-only preview row from a QuotationListItem and
 * keeps that row's total in _totalPrice, which GetTotalPrice sums. EditorState and PriviewState
 * switch all rows between the input and label layouts at once.
 */
using System.Collections.Generic;
using com.sytelor;
using UnityEngine;

public class QuotationItem : MonoBehaviour
{
    #region variable

    [SerializeField] private UITexture _image;
    [SerializeField] private UILabel _name;
    [SerializeField] private UILabel _size;
    [SerializeField] private UIInput _priceInput;
    [SerializeField] private UIInput _numInput;
    [SerializeField] private GameObject _minus;
    [SerializeField] private GameObject _plus;
    [SerializeField] private UILabel _total;
    [SerializeField] private GameObject _calculator;
    [SerializeField] private GameObject _cutLine;

    private double _totalPrice;

    private long _mNumber = 1;
    private LocalQuotationItem _model;
    /// <summary>
    /// The list is shared by all rows so the static layout switches and the price sum can reach
    /// every one of them; a row leaves it in OnDestroy.
    /// </summary>
    private static List<QuotationItem> _lists = new List<QuotationItem>();
    private static UIInput _lastInput;
    private static string _lastInputText = "0";
    private double _mPrice;

    [Header("分享时的UI")] [SerializeField] private GameObject _editor;
    [SerializeField] private GameObject _preview;
    [SerializeField] private UILabel _previewPrice;
    [SerializeField] private UILabel _previewNum;
    #endregion

    private void OnDestroy()
    {
        for (int i = 0; i < _lists.Count; i++)
        {
            if (_lists[i] == this)
            {
                Destroy(gameObject);
                _lists.RemoveAt(i);

                Resources.UnloadUnusedAssets();
                System.GC.Collect();
                break;
            }
        }

        _lastInput = null;
        _lastInputText = "0";
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    private void Awake()
    {
        // Awake runs when the row is instantiated, so a row is already in the list before the view
        // model calls InfoSet on it.
        _lists.Add(this);
    }

    private void Start()
    {
        // Start runs after the InfoSet call made right after instantiation, so the count read here
        // is the model's number; text that does not parse gives 0.
        _mNumber = long.TryParse(_numInput.value, out _mNumber) ? _mNumber : 0;
        EventDelegate.Add(_priceInput.onChange, _ChangePrice);
        EventDelegate.Add(_numInput.onChange, _ChangeNum);

        UIEventListener.Get(_minus).onClick += _OnMinus;
        UIEventListener.Get(_plus).onClick += _OnPlus;
        UIEventListener.Get(_calculator).onClick += _OnCalculator;
    }

    private void _RestInput(ref UIInput input)
    {
        if (null != _lastInput && string.IsNullOrEmpty(_lastInput.value))
        {
            _lastInput.value = _lastInputText;
        }

        _lastInputText = input.value;
        _lastInput = input;

        input.value = string.Empty;
    }

    public void InfoSet(LocalQuotationItem model, bool b)
    {
        _model = model;
        // The name arrives through a callback, so the label may be filled after this method
        // returns.
        model.product.GetGoodsTypeName(AppConfig.IsLogined, str => { _name.text = str + "-" + model.product.name; });
        _size.text = model.product.size;
        _priceInput.value = model.price;
        _numInput.value = model.number;


        model.product.GetPicture_256(tex =>
        {
            if (null != tex)
            {
                _image.SetImage(tex, 270, 270);
            }
        });
        // The caller passes true only for the last row, whose separator line is then hidden.
        if (b)
        {
            _cutLine.SetActive(false);
        }

        _SetTotal();
    }

    public void InfoSet(QuotationListItem model, bool b)
    {
        _editor.SetActive(false);
        _preview.SetActive(true);

        _previewPrice.text = model.price;
        _previewNum.text = model.number;
        // A price or number that does not parse counts as 0; for example "12.5" and "4" give 50,
        // shown as " 50.00" with the currency suffix.
        _totalPrice = _StringToDouble(model.price) * _StringToDouble(model.number);
        _total.text = " " + _totalPrice.ToString("0.00") + " 元";
        model.GetGoodsItem(product =>
        {
            product.GetGoodsTypeName(AppConfig.IsLogined, str => { _name.text = str + "-" + product.name; });
            _size.text = product.size;
            product.GetPicture_256(tex =>
            {
                if (null != tex)
                {
                    _image.SetImage(tex, 270, 0);
                }
            });
        });
        if (b)
        {
            _cutLine.SetActive(false);
        }
    }

    private void _ChangePrice()
    {
        _ChangePrice1();
        _SetTotal();
    }

    private void _ChangePrice1()
    {
        // An emptied field counts as 0 but stays blank so the user can keep typing; only text that
        // fails to parse is replaced by "0".
        if (string.IsNullOrEmpty(_priceInput.value))
        {
            _mPrice = 0;
        }
        else
        {
            bool b = double.TryParse(_priceInput.value, out _mPrice);

            if (!b)
            {
                _mPrice = 0;
                _priceInput.value = "0";
            }
        }

        // The model receives the parsed value, so the stored price is always a number string.
        _model.price = _mPrice.ToString();
    }

    private void _ChangeNum()
    {
        _ChangeNum1();
        _SetTotal();
    }

    private void _ChangeNum1()
    {
        if (string.IsNullOrEmpty(_numInput.value))
        {
            _mNumber = 0;
        }
        else
        {
            bool b = long.TryParse(_numInput.value, out _mNumber);

            if (!b)
            {
                _mNumber = 0;
                _numInput.value = "0";
            }
            else
            {
                // Negative counts are clamped to 0 as well, which keeps the model's number a
                // non-negative integer string.
                if (_mNumber < 0)
                {
                    _mNumber = 0;
                    _numInput.value = "0";
                }
            }
        }

        _model.number = _mNumber.ToString();
    }

    private void _OnMinus(GameObject g)
    {
        // Decrementing stops at 0, so further presses at 0 leave the count at 0.
        _mNumber--;
        if (_mNumber <= 0)
        {
            _mNumber = 0;
        }

        string s = _mNumber.ToString();
        _model.number = s;
        _numInput.value = s;
        _SetTotal();
    }

    private void _OnPlus(GameObject g)
    {
        _mNumber++;
        // Increments are capped at 999999; this method does not cap typed values.
        if (_mNumber >= 999999)
        {
            _mNumber = 999999;
        }

        string s = _mNumber.ToString();
        _model.number = s;
        _numInput.value = s;
        _SetTotal();
    }

    private void _SetTotal()
    {
        // The row label comes from the row's model and the grand total from the whole local
        // quotation, so every edit refreshes both.
        _total.text = _model.ShowTotalPrice();
        GetAllMoney();
    }

    private static void GetAllMoney()
    {
        QuotationViewModel.instance.allMoney = LocalQuotation.GetTotalPrice();
    }

    private void _OnCalculator(GameObject g)
    {
        // The quantity input is passed by reference, so the calculator receives this row's own
        // field.
        QuotationViewModel.instance.OpenCalculator(ref _numInput, _size);
    }

    public static void EditorState()
    {
        for (int i = 0, n = _lists.Count; i < n; i++)
        {
            _lists[i]._editor.SetActive(true);
            _lists[i]._preview.SetActive(false);
        }
    }

    public static void PriviewState()
    {
        for (int i = 0, n = _lists.Count; i < n; i++)
        {
            _lists[i]._editor.SetActive(false);
            _lists[i]._preview.SetActive(true);

            // The preview labels copy the current input text exactly as typed, without parsing it
            // again.
            _lists[i]._previewPrice.text = _lists[i]._priceInput.value;
            _lists[i]._previewNum.text = _lists[i]._numInput.value;
        }
    }

    private double _StringToDouble(string s)
    {
        double result = 0;

        bool b = double.TryParse(s, out result);

        if (b)
        {
            return result;
        }

        return 0;
    }

    /// <summary>
    /// Only rows filled by the QuotationListItem overload set _totalPrice; edit rows contribute 0
    /// to the sum.
    /// </summary>
    public static double GetTotalPrice()
    {
        double sum = 0;
        for (int i = 0; i < _lists.Count; i++)
        {
            sum += _lists[i]._totalPrice;
        }

        return sum;
    }
}
