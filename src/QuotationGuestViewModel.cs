using UnityEngine;
using com.sytelor;

/// <summary>
/// 报价客户选择：列出账号的客户（SimpleGuest），点击一个客户把报价单绑定给他
/// </summary>
public class QuotationGuestViewModel : MonoBehaviour
{
    [SerializeField]
    private GameObject _back;
    [SerializeField]
    private Transform _parent;
    [SerializeField]
    private SimpleGuest _prefab;

    private void Start()
    {
        UIEventListener.Get(_back).onClick += _OnBack;

        ModelInfo.GetGuestList(kv =>
        {
            if (!kv.Key || kv.Value == null || kv.Value.list == null)
            {
                return;
            }
            _InstGuest(kv.Value);
        });
    }

    private void _InstGuest(GuestListResponseModel model)
    {
        for (int i = 0; i < model.list.Count; i++)
        {
            SimpleGuest item = Instantiate(_prefab);
            Transform tran = item.transform;
            tran.parent = _parent;
            tran.localScale = Vector3.one;
            // The row template is kept hidden in the view, so each copy is shown here.
            item.gameObject.SetActive(true);
            item.InfoSet(model.list[i]);
        }
        _parent.GetComponent<UIGrid>().Reposition();
    }

    private void _OnBack(GameObject g)
    {
        ViewManager.ShowVertical(ViewName.QuotationView);
        ViewManager.Delete(ViewName.QuotationGuest);
    }
}
