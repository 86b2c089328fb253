/*
 * Slides a category filter panel in and out and lists goods categories as reusable Category
 * buttons. Categories for a parent id are fetched through ModelManager. The root list gets an
 * entry with id "0" placed first, and the coroutine _Inst reuses, hides or creates buttons to
 * match the list. Clicking a button reloads ProductView for that category. If the category has
 * children, the panel goes one level deeper and stores ids and names so the back button can
 * refetch the parent list. Open and _Close play the tweens forward or back, and the root is
 * deactivated only after the closing position tween finishes.
 */
using UnityEngine;
using com.sytelor;

public class ProductFiltratePanel : MonoBehaviour
{
    public static ProductFiltratePanel instance;
    [SerializeField]
    private GameObject _root;
    [SerializeField]
    private TweenAlpha _fgTween;
    [SerializeField]
    private TweenPosition _tweenpos;
    [SerializeField]
    private Transform _panelRoot;
    [SerializeField]
    private UILabel _title;
    [SerializeField]
    private GameObject _backLastCategroy;
    private GameObject _fgObj;
    [Header("实例化分类按钮")]
    [SerializeField]
    private Transform _parent;
    [SerializeField]
    private Category _prefab;

    /// <summary>
    /// Maps each created button's transform to its Category. _Inst looks up the children of _parent
    /// here, so every child must have been made by _Inst().
    /// </summary>
    private System.Collections.Generic.Dictionary<Transform, Category> _cacheItem = new System.Collections.Generic.Dictionary<Transform, Category>();
    private bool _isHasCategory;

    /// <summary>
    /// Raised by _Click on a category with children and lowered by _OnBackLast; FirstCategoryState
    /// resets it to 0.
    /// </summary>
    private int _categoryIndex; // 第几级分类
    private string _firstCategoryId;
    private string _firstCategoryName;
    private string _secondCategoryId;
    private string _secondCategoryName;
    private bool _isShowBack; // 是否显示返回按钮
    /// <summary>
    /// Static: any Awake sets it, and _IncokeAwake clears it one second later.
    /// </summary>
    private static bool _isAwake = true;

    private bool _isOpen;

    private void Awake()
    {
        instance = this;
        _isAwake = true;
        Invoke("_IncokeAwake", 1.0f);
    }

    private void OnDestroy()
    {
        // A panel destroyed within one second of the latest Awake leaves instance as it is, so a
        // panel that woke just before keeps its reference.
        if(_isAwake)
        {
            return;
        }
        instance = null;
    }

    private void _IncokeAwake()
    {
        _isAwake = false;
    }
    private void Start()
    {
        _fgObj = _fgTween.gameObject;
        UIEventListener.Get(_fgObj).onClick += _Close;
        UIEventListener.Get(_backLastCategroy).onClick += _OnBackLast;
        EventDelegate.Add(_tweenpos.onFinished, _Hide);  

        _InstFirstCategory();
    }

    // 实例化第一个分类
    private void _InstFirstCategory()
    {
        _InstCategory("0");
    }
    /// <summary>
    /// Clearing this flag makes the next Open fetch the root categories again.
    /// </summary>
    public void RefreshAngin() {
        _isHasCategory = false;
    }

    private void _InstCategory(string id)
    {
        
        ModelManager.OnGetGoodsCategory(AppConfig.IsLogined, (list) =>
        {
            // On an empty result the buttons stay as they were. Child accounts get a notice, and
            // main accounts get one only for the root id "0".
            if (list == null || list.Count < 1)
            {
                Debug.Log("分类没有");
                if(ModelManager.OnGetAccountType() == AccountType.Child) {
                    PopupManager.ShowTitleBtn("主账号还没有给您分配产品呢","知道了");
                }
                if(ModelManager.OnGetAccountType() == AccountType.Main && id == "0") {
                    PopupManager.ShowTitleBtn("您的账号还没有产品分类哦，点击按钮“+”开始添加你的产品分类吧","好的");
                }
                return;
            }

            _isHasCategory = true;
            
            if(id == "0") {
                
                if (null != ProductView.instance)
                {
                    ProductView.instance.SetHintText = "您的产品都在这里";
                }
                

                // The "0" entry is inserted only when the list does not already start with id "0",
                // so it never appears twice at the front.
                if(list[0].id != "0") {
                    GoodsCategoryItem item = new GoodsCategoryItem();
                    item.id = "0";
                    item.name = "全部";
                    item.parent_id = "-1";
                    item.sort = "0";
                    list.Insert(0,item);
                }
                
            }

            StartCoroutine( _Inst(list));
        },id,false);
    }

    private System.Collections.IEnumerator _Inst(System.Collections.Generic.List<GoodsCategoryItem> list)
    {
        int dataCount = list.Count;
        int childCount = _parent.childCount;

        // For example, 5 children and 3 items: the first three are refilled and shown, and the
        // last two are hidden, not destroyed. With 3 children and 5 items, the three are refilled
        // and two new buttons are made.
        if(childCount > dataCount)
        {
            for (int i = 0; i < dataCount; i++)
            {
                Category c = _cacheItem[_parent.GetChild(i)];
                c.InfoSet(list[i]);
                c.Show();                
            }
            for (int i = dataCount; i < childCount; i++)
            {
                Category c = _cacheItem[_parent.GetChild(i)];
                c.Hide();
            }
        }
        else
        {
            for (int i = 0; i < dataCount; i++)
            {
                if(i < childCount)
                {
                    Category c = _cacheItem[_parent.GetChild(i)];
                    c.InfoSet(list[i]);
                    c.Show();
                }
                else
                {
                    _Inst().InfoSet(list[i]);
                }
            }
        }

        _parent.GetComponent<UIGrid>().Reposition();

        yield return new WaitForSeconds(0.2f);

        _parent.GetComponent<UIGrid>().Reposition();
    }

    private Category _Inst()
    {
        Category c = Instantiate(_prefab);
        Transform t = c.transform;
        // Each new button is parented and scaled to one before it is registered, and its click
        // goes to _Click.
        t.parent = _parent;
        t.localScale = Vector3.one;
        c.clickEvent = _Click;
        _cacheItem.Add(t, c);

        return c;
    }

    private void _Click(string id,string name,bool hasChild)
    {
       
        ProductView.instance.InstProduct(id);
        ProductView.instance.SetHintText =  id == "0" ? "您的产品都在这里" : name;

        // The "0" entry only reloads products and never opens a deeper level.
        if(id == "0")
        {
            return;
        }

        if (hasChild)
        {
            _categoryIndex++;

            _InstCategory(id);

            _SetTitle(name);
            _ShowBackBtn();
            
            // Level 1 stores the first pair; every deeper level overwrites the second pair.
            if(_categoryIndex == 1)
            {
                _firstCategoryId = id;
                _firstCategoryName = name;
            }
            else
            {
                _secondCategoryId = id;
                _secondCategoryName = name;
            }
        }
    }

    private void _OnBackLast(GameObject g)
    {
        _categoryIndex--;

        // Level 0 restores the root list, title and products and hides the back button. Level 1
        // refetches the first stored id, and any higher level refetches the second stored id.
        if(_categoryIndex == 0)
        {
            _InstCategory("0");
            _SetTitle("产品分类");
            _HideBackBrn();
            ProductView.instance.InstProduct("0");

            // Reads the first child currently under _parent and selects it only when its name is
            // the "全部" label.
            Category c = _parent.GetChild(0).GetComponent<Category>();
            if(c.nameText == "全部")
            {
                c.Select();
            }
        }
        else if(_categoryIndex == 1)
        {
            _InstCategory(_firstCategoryId);
            _SetTitle(_firstCategoryName);
            
        }
        else
        {
            _InstCategory(_secondCategoryId);
            _SetTitle(_secondCategoryName);
        }
    }
    public void FirstCategoryState() {
        _categoryIndex = 0;
        _InstCategory("0");
        _SetTitle("产品分类");
        _HideBackBrn();
        Category.CancelLastSelect();
    }
    public void RefreshCurIdCategory() {
        // Refetches the children of the id that Category recorded as last selected.
        _InstCategory(Category.lastId);
    }
    private void _ShowBackBtn()
    {
        // The flag check avoids calling SetActive again when the button is already shown;
        // _HideBackBrn does the same for hiding.
        if(_isShowBack)
        {
            return;
        }
        _isShowBack = true;
        _backLastCategroy.SetActive(true);
    }

    private void _HideBackBrn()
    {
        if(!_isShowBack)
        {
            return;
        }
        _isShowBack = false;
        _backLastCategroy.SetActive(false);
    }

    private void _SetTitle(string s)
    {
        _title.text = s;
    }

    public void Open()
    {
        if(_isOpen)
        {
            return;
        }
        _isOpen = true;
        _root.SetActive(true);

        _fgTween.Play(true);
        _tweenpos.Play(true);
        // The panel is rescaled by the screen width ratio every time it opens.
        _panelRoot.localScale = Vector3.one * UIManager.ScreenWidthRadio;

        // Root categories are fetched until one fetch returns a non-empty list, or again after
        // RefreshAngin. This call passes true as the last argument where _InstCategory passes
        // false.
        if(!_isHasCategory )
        {
            ModelManager.OnGetGoodsCategory(AppConfig.IsLogined, (list) =>
            {
                if (list == null || list.Count < 1)
                {
                    if (ModelManager.OnGetAccountType() == AccountType.Child)
                    {
                        PopupManager.ShowTitleBtn("主账号还没有给您分配产品呢", "知道了");
                    }
                    if (ModelManager.OnGetAccountType() == AccountType.Main)
                    {
                        PopupManager.ShowTitleBtn("您的账号还没有产品分类哦，点击按钮“+”开始添加你的产品分类吧", "好的");
                    }
                    return;
                }
                _isHasCategory = true;
                ProductView.instance.SetHintText = "您的产品都在这里";
                if (list[0].id != "0")
                {
                    GoodsCategoryItem item = new GoodsCategoryItem();
                    item.id = "0";
                    item.name = "全部";
                    item.parent_id = "-1";
                    item.sort = "0";
                    list.Insert(0, item);
                }
                StartCoroutine(_Inst(list));
            }, "0",true);
        }
        
    }

    private void _Close(GameObject g)
    {
        if(!_isOpen)
        {
            return;
        }
        _isOpen = false;

        _fgTween.Play(false);
        _tweenpos.Play(false);
    }

    private void _Hide()
    {
        // Runs when the position tween finishes in either direction; the root is deactivated only
        // if the panel has been closed.
        if(!_isOpen)
        {
            _root.SetActive(false);
        }
    }
}
