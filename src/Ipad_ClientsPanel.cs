/*
 * Lists the account's guests so a quotation can be bound to one of them. OnOpen fetches the guest
 * list through ModelInfo and builds one CartClientItem row per guest. Clicking a row stores that
 * guest and asks for confirmation; confirming creates the quotation for that guest and opens the
 * share panel with the returned link. OnRefresh rebuilds the rows after a new client is created.
 */
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

public class Ipad_ClientsPanel : MonoBehaviour
{
    public static Ipad_ClientsPanel instance;

    [SerializeField]
    private GameObject _root;

    [SerializeField]
    private GameObject _backBtn;

    [SerializeField]
    private GameObject _addBtn;

    [SerializeField]
    private Transform _parent;

    [SerializeField]
    private GameObject _item;

    private List<GuestListItem> currentGuests;

    private bool isCollect = false;
    /// <summary>
    /// Holds the guest from the last row click. RelateClient reads its id, so OnItemClick must set
    /// it first.
    /// </summary>
    private GuestListItem _guest;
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
        UIEventListener.Get(_addBtn).onClick = OnAddButtonClick;
    }

    private void OnBackButtonClick(GameObject go)
    {
        OnClose();
    }

    private void OnAddButtonClick(GameObject go)
    {
        Ipad_ClientNewPanel.instance.OnOpen();
    }

    private void InsClients(List<GuestListItem> guests)
    {
        GameUtility.InstantiatePrefabList(guests.Count, _parent, _item, (go, index) =>
        {
            go.GetComponent<CartClientItem>().Guest = guests[index];
            go.GetComponent<CartClientItem>().OnMouseClick = OnItemClick;
        });
        _parent.GetComponent<UIGrid>().repositionNow = true;
        _parent.GetComponentInParent<UIScrollView>().ResetPosition();
    }

    private void OnItemClick(CartClientItem eventObj)
    {
        _guest = eventObj.Guest;
        string promptStr = "确定绑定报价单给客户\n" + eventObj.Guest.name + ":" + eventObj.Guest.mobile_phone;
        PopupManager.ShowTitleBtns(promptStr, "确定", "取消", RelateClient);
    }

    private void RelateClient()
    {
        ModelInfo.AddQuotation((kvp) =>
        {
            // On success the share panel gets the returned share URL and this panel closes. On
            // failure a prompt shows and the panel stays open.
            if (kvp.Key)
            {
                Ipad_SharePanel.instance.OnOpen(kvp.Value.share_url);
                OnClose();
            }
            else
            {
                PopupManager.Prompt("报价单添加失败");
            }
        }, _guest.id);
    }

    public void OnOpen()
    {
        // Opening an already visible panel does nothing, so the list is not fetched again.
        if (_root.activeSelf) { return; }
        _root.SetActive(true);
        ModelInfo.GetGuestList((KV) =>
        {
            if (KV.Key)
            {
                // Rows are rebuilt when currentGuests is null or is a different list reference
                // from the one returned.
                if (currentGuests == null)
                {
                    InsClients(KV.Value.list);
                }
                else if (currentGuests != KV.Value.list)
                {
                    InsClients(KV.Value.list);
                }
            }
        });
    }

    public void OnRefresh()
    {
        ModelInfo.GetGuestList((KV) =>
        {
            Debug.Log("1");
            if (KV.Key)
            {
                Debug.Log("2: " + (currentGuests==null));
                InsClients(KV.Value.list);
            }
        }, true);
    }

    public void OnClose()
    {
        if (!_root.activeSelf) { return; }
        _root.SetActive(false);
    }
}
