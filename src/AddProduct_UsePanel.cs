using UnityEngine;
using com.sytelor;

/// <summary>
/// 新增产品：选择品类（用途）
/// </summary>
public class AddProduct_UsePanel : MonoBehaviour
{
    public static AddProduct_UsePanel instance = null;

    [SerializeField] GameObject _root;
    [SerializeField] GameObject _back;
    [SerializeField] Transform _parent;
    [SerializeField] UILabel _prefab;

    bool _isInst;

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
        UIEventListener.Get(_back).onClick += g => _root.SetActive(false);
    }

    /// <summary>
    /// The uses come from the product type list and are listed once.
    /// </summary>
    public void Open()
    {
        _root.SetActive(true);
        if (_isInst)
        {
            return;
        }
        ModelInfo.GetProductTypeList(kv =>
        {
            if (!kv.Key || null == kv.Value.list)
            {
                PopupManager.Prompt("获取品类失败，请检查您的网络");
                return;
            }
            _isInst = true;
            for (int i = 0; i < kv.Value.list.Count; i++)
            {
                ProductTypeItem model = kv.Value.list[i];
                UILabel item = Instantiate(_prefab);
                Transform t = item.transform;
                t.parent = _parent;
                t.localScale = Vector3.one;
                item.text = model.name;
                UIEventListener.Get(item.gameObject).onClick += g =>
                {
                    AddProduct.instance.SetUse(model.id, model.name);
                    _root.SetActive(false);
                };
            }
            _parent.GetComponent<UIGrid>().Reposition();
        });
    }
}
