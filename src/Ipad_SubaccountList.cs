/*
 * Shows the list of sub-accounts. On start, and whenever UpdateAccountList is called, it clears
 * the grid, fetches the list from ModelInfo, builds one Ipad_Subaccount row per item and puts the
 * count in the title. Other views reach it through the static instance to refresh it after an add,
 * edit or delete, optionally passing a callback that runs once the rows are built.
 */
using System;
using System.Collections.Generic;
using com.sytelor;
using UnityEngine;

public  class Ipad_SubaccountList : MonoBehaviour
{
    public static Ipad_SubaccountList instance;

    [SerializeField]
	private GameObject _back;
    [SerializeField]
	private GameObject _add;
    [SerializeField]
	private UILabel _title;

    [SerializeField]
    private Transform _parent;
  

    [SerializeField]
	private UIScrollView _scroll;

	[SerializeField]
	private Ipad_Subaccount _prefab;

	private void Awake()
	{
		instance = this;
	}

	private void OnDestroy()
	{
		instance = null;
	}

	private void Start()
	{
		UIEventListener.Get(_back).onClick += _OnBack;
		UIEventListener.Get(_add).onClick += _OnAdd;
	    _InstList();
	}

    // 点击返回
    private void _OnBack(GameObject g)
	{
        Ipad_ViewManager.Show(Ipad_ViewName.StoreSetView, 1f);
        Ipad_ViewManager.Delete(Ipad_ViewName.SubAccountView);

        Ipad_MyView.instance.RemoveChildView(Ipad_ViewName.SubAccountView);
    }

    // 点击新增
	private void _OnAdd(GameObject g)
	{
		Debug.Log("新增子账号");
		Ipad_ViewManager.Show(Ipad_ViewName.SubAccountAddView, 1f);
		Ipad_ViewManager.Hide(Ipad_ViewName.SubAccountView);
		Ipad_MyView.instance.AddChildView(Ipad_ViewName.SubAccountAddView);
	}

	// 设置 title
	private void _SetTitle(string s)
	{
		_title.text = "我的子账号(" + s +")";
	}

	// 更新列表
	public void UpdateAccountList(bool update = true, Action callback = null)
	{
	    _InstList(update, callback);
	}

	// 实例化 列表

	private void _InstList(bool update = false, Action callback = null)
	{
		PopupManager.ShowLoading("数据加载中，请稍候……");

		// Unity's Destroy takes effect at the end of the frame, so childCount stays fixed while
		// the loop runs and every old row is queued for removal.
		for (int i = 0, n = _parent.childCount; i < n; i++)
        {
            Destroy(_parent.GetChild(i).gameObject);
            Resources.UnloadUnusedAssets();
        }

        GC.Collect();
        _parent.GetComponent<UIGrid>().Reposition();
        _scroll.ResetPosition();

	    ModelInfo.GetStoreSellerList(
            (kv) =>
            {
                if (kv.Key)
                {
                    List<StoreSellerListItem> list = kv.Value.list;
                    _SetTitle(list.Count.ToString());
                    _InstSeller(list);

                    _parent.GetComponent<UIGrid>().Reposition();
                    _scroll.ResetPosition();

                    // The callback runs only when the request succeeds, so callers waiting on it,
                    // such as the add view, are not resumed after a failure.
                    if (callback != null)
                    {
                        callback();
                    }

                    Loading.Close();
                }
                else
                {
                    Loading.Close();
                    PopupManager.ShowTitleBtn(kv.Value.errmsg, "知道了", null, 1f, null, true, false);
                }
            },
            update
            );
    }

    // 实例化子账号
    private void _InstSeller(List<StoreSellerListItem> list)
    {
        if (_parent.childCount > 0)
        {
            for (int i = 0, n = _parent.childCount; i < n; i++)
            {
                Destroy(_parent.GetChild(i).gameObject);
                Resources.UnloadUnusedAssets();
            }

            GC.Collect();
            _parent.GetComponent<UIGrid>().Reposition();
            _scroll.ResetPosition();
        }

        // Rows are created from the last item to the first, e.g. [A, B, C] becomes children C, B,
        // A.
        for (int i = list.Count - 1; i >= 0; i--)
        {
            _Inst().InfoSet(list[i]);
        }

        _parent.GetComponent<UIGrid>().Reposition();
        _scroll.ResetPosition();

        // A second layout pass 0.2 s later catches rows whose old siblings were only removed at
        // the end of the frame.
        Invoke("_InvokeRest", 0.2f);
    }

    private void _InvokeRest()
    {
        _parent.GetComponent<UIGrid>().Reposition();
        _scroll.ResetPosition();
    }

    private Ipad_Subaccount _Inst()
    {
        Ipad_Subaccount s = Instantiate(_prefab);
        Transform tran = s.transform;
        // Setting parent keeps the world scale, so localScale is reset to 1 to match the prefab
        // size inside the grid.
        tran.parent = _parent;
        tran.localScale = Vector3.one;
        return s;
    }
}
