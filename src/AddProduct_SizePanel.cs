using UnityEngine;

/// <summary>
/// 新增产品：选择尺寸
/// </summary>
public class AddProduct_SizePanel : MonoBehaviour
{
    public static AddProduct_SizePanel instance = null;

    [SerializeField] GameObject _root;
    [SerializeField] GameObject _back;
    [SerializeField] Transform _parent;
    [SerializeField] AddProduct_Size _prefab;
    // 可选尺寸（毫米），宽x高
    [SerializeField] string[] _sizes = { "300x300", "300x600", "400x800", "600x600", "600x1200", "750x1500", "800x800", "900x1800", "1000x1000" };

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

    public void Open()
    {
        _root.SetActive(true);
        if (_isInst)
        {
            return;
        }
        _isInst = true;
        for (int i = 0; i < _sizes.Length; i++)
        {
            string[] wh = _sizes[i].Split('x');
            AddProduct_Size item = Instantiate(_prefab);
            Transform t = item.transform;
            t.parent = _parent;
            t.localScale = Vector3.one;
            item.InfoSet(wh[0], wh[1]);
            item.clickEvent = _OnSelect;
        }
        _parent.GetComponent<UIGrid>().Reposition();
    }

    void _OnSelect(string w, string h)
    {
        AddProduct.instance.SetSize(w, h);
        _root.SetActive(false);
    }
}
