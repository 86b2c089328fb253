/*
 * Estimates how many tiles a quotation row needs from an area and a wastage percentage, then
 * writes the estimate back into that row's count. OnShow binds the panel to an Ipad_QuotationItem.
 * Each valid change to either input recomputes the result label, and the sure button copies that
 * label into the row before hiding and clearing the panel.
 */
using UnityEngine;

public class Ipad_Compute : MonoBehaviour
{
    public static Ipad_Compute instance;
    private Ipad_QuotationItem quotation;

    [SerializeField]
    private GameObject root;

    [SerializeField]
    private UIInput areaInput;

    [SerializeField]
    private UIInput lossInput;

    [SerializeField]
    private UILabel resultLabel;

    [SerializeField]
    private GameObject cancelButton;

    [SerializeField]
    private GameObject sureButton;

    private float area;

    /// <summary>
    /// Stored as a fraction after validation, so an entered 10 is kept as 0.1.
    /// </summary>
    private float loss;

    [SerializeField]
    private int maxWastage = 50;

    void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    public Ipad_QuotationItem Quotation
	{
		set
		{
			quotation = value;
		}
	}

    void Start()
    {
        EventDelegate.Add(areaInput.onChange, OnAreaInputChange);
        EventDelegate.Add(lossInput.onChange, OnLossInputChange);

        UIEventListener.Get(cancelButton).onClick = OnCancelButtonClick;
        UIEventListener.Get(sureButton).onClick = OnSureButtonClick;
    }

    private void OnAreaInputChange()
    {
        if (string.IsNullOrEmpty(areaInput.value)) { return; }
        // A failed parse leaves area at 0 and clears the input. An empty input returns early and
        // keeps the previous value.
        if (float.TryParse(areaInput.value, out area))
        {
            if (area < 0)
            {
                PopupManager.Prompt("输入值必须为正数！");
                area = 0;
                areaInput.value = null;
                areaInput.isSelected = true;
                return;
            }
            CaculateTotalBricks();
        }
        else
        {
            areaInput.value = null;
            areaInput.isSelected = true;
        }
    }

    private void OnLossInputChange()
    {
        if (string.IsNullOrEmpty(lossInput.value)) { return; }
        if (float.TryParse(lossInput.value, out loss))
        {
            if (loss < 0)
            {
                PopupManager.Prompt("输入值必须为正数！");
                loss = 0;
                lossInput.value = null;
                lossInput.isSelected = true;
                return;
            }
            // Wastage above 50 percent is rejected and reset, as is any negative value.
            if (loss > 50)
            {
                PopupManager.Prompt("损耗率超出范围，请重新输入！");
                loss = 0;
                lossInput.value = null;
                lossInput.isSelected = true;
                return;
            }

            loss = loss*0.01f;
            
            CaculateTotalBricks();
        }
        else
        {
            lossInput.value = null;
            lossInput.isSelected = true;
        }
    }

    private void OnCancelButtonClick(GameObject go)
    {
        OnHide();
    }

    private void OnSureButtonClick(GameObject go)
    {
        quotation.SetTileCount(resultLabel.text);
        OnHide();
    }

    /// <summary>
    /// Divides the area by one tile's Area, scales up for wastage and rounds up. An area of 10 with
    /// a 600x600 tile (Area 0.36) and 10 percent wastage gives 27.78 / 0.9 = 30.86, shown as 31.
    /// </summary>
    private void CaculateTotalBricks()
    {
        float temp = area / quotation.Area;
        int totalCount = (int)System.Math.Ceiling(temp / (1 - loss));
        ShowResult(totalCount);
    }

    private void ShowResult(double result)
    {
        // Results above 999999999999 show that cap and negative results show 0, each wrapped in an
        // NGUI colour tag.
        if (result > 999999999999)
        {
            resultLabel.text = "[eb6100]999999999999[-]";
            return;
        }
        if (result < 0)
        {
            resultLabel.text = "[eb6100]0[-]";
            return;
        }

        resultLabel.text = result.ToString();
    }

    public void OnShow(Ipad_QuotationItem quo)
    {
        // If the panel is already open, the call returns before rebinding, so the previous row
        // stays the target.
        if (root.activeSelf) { return; }
        root.SetActive(true);
        quotation = quo;
    }

    private void OnHide()
    {
        if (!root.activeSelf) { return; }
        root.SetActive(false);
        areaInput.value = null;
        lossInput.value = null;
        areaInput.isSelected = false;
        lossInput.isSelected = false;
        resultLabel.text = "0";
    }
}
