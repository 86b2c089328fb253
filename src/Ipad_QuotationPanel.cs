/*
 * Shows the quotation list built from LocalQuotation, keeps a grand-total label current, and
 * offers a way to publish the quotation. Each row reports edits through OnChangeTotalPrice, which
 * re-reads the total. Trial accounts get a browse button that creates the quotation with guest "0"
 * and opens its share URL. Other accounts get a relate button that opens the clients panel so a
 * guest can be chosen first.
 */
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

public class Ipad_QuotationPanel : MonoBehaviour
{
    [SerializeField]
    private GameObject _root;

    [SerializeField]
    private GameObject _backBtn;

    [SerializeField]
    private GameObject _browseBtn;

    [SerializeField]
    private GameObject _relateBtn;

    [SerializeField]
    private UILabel _totalLab;

    [SerializeField]
    private Transform _parent;

    [SerializeField]
    private GameObject _prefab;

    public static Ipad_QuotationPanel instance;

    void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    void Start()
    {
        UIEventListener.Get(_backBtn).onClick = OnBackButtonClick;
        UIEventListener.Get(_browseBtn).onClick = OnBrowseButtonClick;
        UIEventListener.Get(_relateBtn).onClick = OnRelateButtonClick;

        if (ModelManager.OnGetAccountType().Equals(AccountType.Tryout))
        {
            _relateBtn.SetActive(false);
            _browseBtn.SetActive(true);
        }
        else
        {
            _relateBtn.SetActive(true);
            _browseBtn.SetActive(false);
        }
    }

    private void InstantiateQuotation(List<LocalQuotationItem> list)
    {
        GameUtility.InstantiatePrefabList(list.Count, _parent, _prefab, (go, index) =>
        {
            go.GetComponent<Ipad_QuotationItem>().QuotationGood = list[index];
            go.GetComponent<Ipad_QuotationItem>().OnInputChange = OnChangeTotalPrice;
            // The grid is flagged to reposition once the last row is filled.
            if (index == list.Count - 1)
            {
                _parent.GetComponent<UIGrid>().repositionNow = true;
            }
        });
    }

    private void OnBackButtonClick(GameObject go)
    {
        // Closing destroys every row, since each OnOpen builds a fresh set from LocalQuotation.
        OnClose();
        for (int i = 0, iMax = _parent.childCount; i < iMax; i++)
        {
            GameUtility.SaveDestory(_parent.GetChild(i).gameObject);
        }
    }

    private void OnRelateButtonClick(GameObject go)
    {
        Ipad_ClientsPanel.instance.OnOpen();
    }

    private void OnBrowseButtonClick(GameObject go)
    {
        string guest = "0";
        // Nothing is shown when the request fails; only success opens the link.
        ModelInfo.AddQuotation((kvp) =>
        {
            if (kvp.Key)
            {
                NativeManager.OpenURL(kvp.Value.share_url);
            }
        }, guest);
    }

    private void OnChangeTotalPrice()
    {
        _totalLab.text = LocalQuotation.GetTotalPrice();
    }

    public void OnOpen()
    {
        // Ignored while already open, so a second call does not duplicate rows.
        if (_root.activeSelf) { return; }
        _root.SetActive(true);
        InstantiateQuotation(LocalQuotation.Read().List);
        _totalLab.text = LocalQuotation.GetTotalPrice();
    }

    private void OnClose()
    {
        if (!_root.activeSelf) { return; }
        _root.SetActive(false);
    }
}
