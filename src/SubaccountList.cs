/*
 * Lists the store's sub-accounts. Start requests the list once with update false.
 * UpdateAccountList, which the edit page calls after a change, requests it again with update true
 * by default. Each request clears the old rows first. On success it sets the title count and
 * builds one Subaccount row per item under a UIGrid; on failure it closes the loading popup and
 * shows the response's errmsg.
 */
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;
#pragma warning disable 0649

/// <summary>
/// 子账号列表
/// </summary>
public class SubaccountList : MonoBehaviour
{
    public static SubaccountList instance;

    [SerializeField] GameObject _back;
    [SerializeField] GameObject _add;
    [SerializeField] UILabel _title;
    [SerializeField] Transform _parent;
    [SerializeField] UIScrollView _scroll;
    [SerializeField] Subaccount _prefab;

    void Awake()
    {
        instance = this;
    }
    void OnDestroy()
    {
        instance = null;
    }
    void Start()
    {
        UIEventListener.Get(_back).onClick += _OnBack;
        UIEventListener.Get(_add).onClick += _OnAdd;
        _InstList();
    }
    void _OnBack(GameObject g)
    {
        ViewManager.ShowVertical(ViewName.My_ShopSet, 1);
        ViewManager.Delete(ViewName.My_SubaccountList);
    }
    void _OnAdd(GameObject g)
    {
        Debug.Log("新增子账号");
        ViewManager.ShowVertical(ViewName.My_AddSubaccount, UIManager.ScreenWidthRadio);
        ViewManager.Hide(ViewName.My_SubaccountList);
    }
    void _SetTitle(string s)
    {
        _title.text = "我的子账号(" + s + ")";
    }

    public void UpdateAccountList(bool update = true)
    {
        this._InstList(update);
    }

    void _InstList(bool update = false)
    {
        // The loading popup stays open until the callback closes it, whatever the outcome.
        PopupManager.ShowLoading("正在加载客户数据……", false, -15, 1, null);
        // Destroy takes effect at the end of the frame, so childCount stays fixed and every index
        // stays valid while this loop runs.
        for (int i = 0, n = _parent.childCount; i < n; i++)
        {
            Destroy(_parent.GetChild(i).gameObject);
            Resources.UnloadUnusedAssets();
        }
        System.GC.Collect();
        _parent.GetComponent<UIGrid>().Reposition();
        _scroll.ResetPosition();
        ModelInfo.GetStoreSellerList((KeyValuePair<bool, StoreSellerListResponseModel> kv) => {
            if (kv.Key)
            {
                var list = kv.Value.list;
                _SetTitle(list.Count.ToString());
                _InstSeller(list);
                _parent.GetComponent<UIGrid>().Reposition();
                _scroll.ResetPosition();
                Loading.Close();
            }
            else
            {
                Loading.Close();
                PopupManager.ShowTitleBtn(kv.Value.errmsg);
            }
        }, update);
    }

    void _InstSeller(List<StoreSellerListItem> list)
    {
        // Rows cleared when the request was made can still be children here, because destruction
        // is deferred, so they are destroyed again before new rows are added.
        if (_parent.childCount > 0)
        {
            for (int i = 0, n = _parent.childCount; i < n; i++)
            {
                Destroy(_parent.GetChild(i).gameObject);
                Resources.UnloadUnusedAssets();
            }
            System.GC.Collect();
            _parent.GetComponent<UIGrid>().Reposition();
            _scroll.ResetPosition();
        }
        // Rows are created from the last item to the first.
        for (int i = list.Count - 1; i >= 0; i--)
        {
            _Inst().InfoSet(list[i]);
        }
        _parent.GetComponent<UIGrid>().Reposition();
        _scroll.ResetPosition();
        // Layout runs again 0.2 s later, after the new rows have filled in their content.
        Invoke("_InvokeRest", 0.2f);
    }

    void _InvokeRest() {
        _parent.GetComponent<UIGrid>().Reposition();
        _scroll.ResetPosition();
    }

    Subaccount _Inst()
    {
        Subaccount ins = Instantiate<Subaccount>(_prefab);
        Transform tr = ins.transform;
        // Setting transform.parent keeps the world scale, so the local scale is reset to 1 to
        // match the grid.
        tr.parent = _parent;
        tr.localScale = Vector3.one;
        return ins;
    }

}
