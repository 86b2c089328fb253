/*
 * Shows one product in the quotation list and keeps its price and count, held as strings on a
 * LocalQuotationItem, in step with the inputs. Assigning QuotationGood fills the image, labels and
 * inputs. Each price or count edit is validated and written back to the item. It is then reported
 * through OnInputChange so the panel can refresh its grand total, and reflected in this row's
 * total label. The minus and plus buttons step the count input, and the counter button hands this
 * row to Ipad_Compute, which later writes a count back through SetTileCount.
 */
using UnityEngine;
using com.sytelor;

public class Ipad_QuotationItem : MonoBehaviour
{
    private LocalQuotationItem quotationGood;

    [SerializeField]
    private UITexture texture;

    [SerializeField]
    private UILabel nameLab;

    [SerializeField]
    private UILabel sizeLab;

    [SerializeField]
    private UILabel totalLab;

    [SerializeField]
    private UIInput priceInput;

    [SerializeField]
    private UIInput countInput;

    [SerializeField]
    private GameObject minusBtn;

    [SerializeField]
    private GameObject plusBtn;

    [SerializeField]
    private GameObject counterBtn;

    public System.Action OnInputChange;

    private bool isInit;

    public LocalQuotationItem QuotationGood
    {
        get { return quotationGood; }
        set
        {
            quotationGood = value;
            SetItem();
        }
    }

    public float Area
    {
        // Reads the product size as width, 'x', height and scales each side by 0.001 before
        // multiplying, so "600x600" gives 0.36. An empty size gives 0.
        get
        {
            float area = 0;
            if (!string.IsNullOrEmpty(quotationGood.product.size))
            {
                string size = quotationGood.product.size;
                float width = float.Parse(size.Split('x')[0]) * 0.001f;
                float height = float.Parse(size.Split('x')[1]) * 0.001f;
                area = width * height;
            }
            return area;
        }
    }

    private void SetItem()
    {
        // Listeners are attached only on the first assignment, so assigning another product does
        // not add duplicate handlers.
        if (!isInit)
        {
            InitItem();
        }
        quotationGood.product.GetPicture_128((tex) =>
        {
            if (tex != null)
            {
                GameUtility.AdjustImageSize(new Vector2(150, 150), tex, texture);
            }
        });
        nameLab.text = quotationGood.product.name;
        sizeLab.text = quotationGood.product.size;
        // An empty saved price falls back to the product's listed price.
        priceInput.value = string.IsNullOrEmpty(quotationGood.price) ? quotationGood.product.price : quotationGood.price;
        countInput.value = quotationGood.number;
        totalLab.text = quotationGood.ShowTotalPrice();
    }

    private void InitItem()
    {
        EventDelegate.Add(priceInput.onChange, OnPriceChange);
        EventDelegate.Add(countInput.onChange, OnCountChange);

        UIEventListener.Get(minusBtn).onClick = OnMinusButtonClick;
        UIEventListener.Get(plusBtn).onClick = OnPlusButtonClick;
        UIEventListener.Get(counterBtn).onClick = OnCounterButtonClick;
    }

    internal void SetTileCount(string countStr)
    {
        // Sets only the input's text; any update to the stored number depends on the input's
        // change event.
        countInput.value = countStr;
    }

    private void OnPriceChange()
    {
        // Blank or whitespace-only input is stored as "0". A value that GameUtility.IsPositiveNum
        // rejects prompts the user, clears the input and skips the total update.
        if (!string.IsNullOrEmpty(priceInput.value.Trim()))
        {
            quotationGood.price = priceInput.value;
        }
        else
        {
            quotationGood.price = "0";
        }
        if (!GameUtility.IsPositiveNum(quotationGood.price))
        {
            PopupManager.Prompt("价格不能为负");
            priceInput.value = null;
            priceInput.isSelected = true;
            return;
        }
        if (OnInputChange != null)
        {
            OnInputChange();
        }
        totalLab.text = quotationGood.ShowTotalPrice();
    }

    private void OnCountChange()
    {
        if (!string.IsNullOrEmpty(countInput.value))
        {
            quotationGood.number = countInput.value;
        }
        else
        {
            quotationGood.number = "0";
        }
        if (!GameUtility.IsPositiveNum(quotationGood.number))
        {
            PopupManager.Prompt("数量不能为负");
            countInput.value = null;
            countInput.isSelected = true;
            return;
        }
        if (!string.IsNullOrEmpty(countInput.value))
        {
            quotationGood.number = countInput.value;
        }
        else
        {
            quotationGood.number = "0";
        }
        if (OnInputChange != null)
        {
            OnInputChange();
        }
        totalLab.text = quotationGood.ShowTotalPrice();
    }

    private void OnMinusButtonClick(GameObject go)
    {
        // int.Parse needs an integer already in the count input. The count is never stepped below
        // zero.
        int num = int.Parse(countInput.value);
        if (num - 1 >= 0)
        {
            countInput.value = (num - 1).ToString();
        }
    }

    private void OnPlusButtonClick(GameObject go)
    {
        int num = int.Parse(countInput.value);
        countInput.value = (num + 1).ToString();
    }

    private void OnCounterButtonClick(GameObject go)
    {
        Ipad_Compute.instance.OnShow(this);
    }
    /// <summary>
    /// The second alternative in each pattern is anchored only at the end, so any string ending in
    /// a minus sign and digits matches. regex2 matches any string ending in digits, a dot and
    /// digits.
    /// </summary>
    public bool IsNumeric(string str)
    {
        System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("^\\d+$|-\\d+$");
        System.Text.RegularExpressions.Regex regex2 = new System.Text.RegularExpressions.Regex("\\d+\\.\\d+$|-\\d+\\.\\d+$");
        if (regex.IsMatch(str) || regex2.IsMatch(str))
        {
            return true;
        }
        return false;
    }

    public bool IsInt(string str)
    {
        System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("^\\d+$|-\\d+$");
        if (regex.IsMatch(str))
        {
            return true;
        }
        return false;
    }
}
