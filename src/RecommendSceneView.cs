/// <summary>
/// Shows up to five scene cover cards in a centring scroll list, with a page indicator, a name
/// label and a slide-out description. SetItem binds style or space items to the fixed CoverScene
/// array and hides unused cards. It then calls _SetInfo, which lays out the grid, resets the scroll
/// and writes the texts. When the centring component reports a new centred card, _SetPage writes
/// that card's index as "n/total". The more button forwards to the centred card's OpenMoreScene.
/// </summary>
public class RecommendSceneView : UnityEngine.MonoBehaviour
{
    public static RecommendSceneView instance;

    [UnityEngine.SerializeField]
    private UnityEngine.GameObject _back;
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject _moreScene;

    [UnityEngine.Header("五张场景预览图")]
    [UnityEngine.SerializeField]
    private CoverScene[] _sceneImageList;
    [UnityEngine.SerializeField]
    private UICenterOnChild _centerChild;
    private UIGrid _mGrid;
    private UIScrollView _mScroll;
    [UnityEngine.SerializeField]
    private UILabel _name;
    [UnityEngine.SerializeField]
    private UILabel _page;

    [UnityEngine.SerializeField]
    private UnityEngine.GameObject _openDescribe;
    [UnityEngine.Header("场景描述")]
    [UnityEngine.SerializeField]
    private UILabel _describeTitle;
    [UnityEngine.SerializeField]
    private UILabel _describeCentent;
    [UnityEngine.SerializeField]
    private ShowHideDescribe _switchDescribe;
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject _closeDescribe;
    private UnityEngine.Transform _openDesTrans;

    /// <summary>
    /// True means the next toggle click opens the description.
    /// </summary>
    private bool _isOpenDescribe = true;

    /// <summary>
    /// Total page count as text; _SetInfo replaces it with the item count.
    /// </summary>
    private string _allPage = "5";

    /// <summary>
    /// Maps each centred card's GameObject to its CoverScene, so GetComponent runs once per card.
    /// </summary>
    private System.Collections.Generic.Dictionary<UnityEngine.GameObject, CoverScene> _cacheImageList = new System.Collections.Generic.Dictionary<UnityEngine.GameObject, CoverScene>();

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    private void OnEnable()
    {
        // Restores 60 FPS whenever the view becomes active; CoverScene.OnClick lowers it to 30
        // while a scene opens.
        UIManager.SetFPS(60);
    }

    private void Start()
    {
        _openDesTrans = _openDescribe.transform;

        UIEventListener.Get(_back).onClick += _OnBack;
        UIEventListener.Get(_moreScene).onClick += _OnMoreScene;
        UIEventListener.Get(_openDescribe).onClick += _OnOpenDescribe;
        UIEventListener.Get(_closeDescribe).onClick += _OnCloseDescribe;
        // Any drag on the close area also hides the description.
        UIEventListener.Get(_closeDescribe).onDrag += delegate(UnityEngine.GameObject g, UnityEngine.Vector2 v2) 
        {
            _OnCloseDescribe(g);
        };

        // Subscribes _SetPage to onCenter now and again after 0.2 s through Invoke by name; each
        // call adds one more handler.
        _AddEvent1();
        Invoke("_AddEvent1", 0.2f);
    }

    private void _OnBack(UnityEngine.GameObject g)
    {
        ViewManager.ShowVertical(ViewName.MainView, 1);
        ViewManager.ShowVertical(ViewName.ViewExchange, 1);
        ViewManager.Hide(ViewName.RecommendSceneView);
    }

    private void _OnMoreScene(UnityEngine.GameObject g)
    {
        UnityEngine.Debug.Log("点击打开更多场景");

        // centeredObject must be set and must carry a CoverScene.
        UnityEngine.GameObject listItem = _centerChild.centeredObject;
        CoverScene item = listItem.GetComponent<CoverScene>();
        item.OpenMoreScene();
    }

    private void _OnOpenDescribe(UnityEngine.GameObject g)
    {
        if (_isOpenDescribe)
        {
            _ShowDescribe();
        }
        else
        {
            _HideDescribe();
        }
    }

    private UIGrid _grid
    {
        get
        {
            if (null == _mGrid)
            {
                // Grid on the centring object, fetched once.
                _mGrid = _centerChild.gameObject.GetComponent<UIGrid>();
            }

            return _mGrid;
        }
    }

    private UIScrollView _scroll
    {
        get
        {
            if (null == _mScroll)
            {
                // Scroll view on the parent of the centring object, fetched once.
                _mScroll = _centerChild.transform.parent.GetComponent<UIScrollView>();
            }

            return _mScroll;
        }
    }

    private void _AddEvent1()
    {
        _centerChild.onCenter += _SetPage;
    }

    /// <summary>
    /// A null or empty list closes loading and hides every card. Otherwise cards 0 to 4 take the
    /// list items in order, and items past the fifth are ignored. Only the last filled card gets
    /// closeLoading true; for example, three items set it on card 2 alone. Cards after the first
    /// become screen width wide and 1.5 times that tall, while card 0 keeps its own size, and the
    /// screen width also becomes the grid cell width.
    /// </summary>
    public void SetItem(System.Collections.Generic.List<com.sytelor.StyleCaseListItem> list, string name, string title, string describe)
    {
        if (null == list || list.Count < 1)
        {
            PopupManager.CloseLoading("正在加载，请稍后……", 2, null);
            _HideAllItem();
            return;
        }

        for (int i = 0; i < 5; i++)
        {
            if (i < list.Count)
            {
                _sceneImageList[i].Show();
                _sceneImageList[i].InfoSet(list[i], i == list.Count - 1);
                if (i != 0)
                {
                    _sceneImageList[i].SizeSet((int)UIManager.ScreenWidth, (int)(UIManager.ScreenWidth * 1.5f));
                }
            }
            else
            {
                _sceneImageList[i].Hide();
            }
        }

        _SetInfo(list.Count, (int)UIManager.ScreenWidth, name, title, describe);
    }

    public void SetItem(System.Collections.Generic.List<com.sytelor.SpaceCaseListItem> list, string name, string title, string describe)
    {
        if (null == list || list.Count < 1)
        {
            PopupManager.CloseLoading("正在加载，请稍后……", 2, null);
            _HideAllItem();
            return;
        }
        // Card 0's size is copied to the other cards and used as the cell width. imageW is read
        // first because it resets anchors.
        int imageW = _sceneImageList[0].imageW;
        int imageH = _sceneImageList[0].imageH;

        for (int i = 0; i < 5; i++)
        {
            if (i < list.Count)
            {
                _sceneImageList[i].Show();
                _sceneImageList[i].InfoSet(list[i], i == list.Count - 1);
                if (i != 0)
                {
                    _sceneImageList[i].SizeSet(imageW, imageH);
                }
            }
            else
            {
                _sceneImageList[i].Hide();
            }
        }

        _SetInfo(list.Count, imageW, name, title, describe);
    }

    /// <summary>
    /// Cell width must equal card width so that one card fills one page. The scroll, its clip
    /// offset and its position are reset so the view starts on page 1.
    /// </summary>
    private void _SetInfo(int count, int width, string name, string title, string describe)
    {
        _grid.cellWidth = width;
        _grid.Reposition();
        _scroll.ResetPosition();
        _scroll.panel.clipOffset = UnityEngine.Vector2.zero;
        _scroll.transform.localPosition = UnityEngine.Vector3.zero;

        _allPage = count.ToString();
        _SetPage("1", _allPage);

        _name.text = name;
        _SetDescribe(title, describe);
    }

    private void _HideAllItem()
    {
        for (int i = 0; i < 5; i++)
        {
            _sceneImageList[i].Hide();
        }
    }

    /// <summary>
    /// Handles onCenter. An unseen object is cached on first sight, and p takes the card's index
    /// string as set in the inspector.
    /// </summary>
    private void _SetPage(UnityEngine.GameObject g)
    {
        string p = "1";

        if (_cacheImageList.ContainsKey(g))
        {
            p = _cacheImageList[g].index;
        }
        else
        {
            CoverScene item = g.GetComponent<CoverScene>();
            p = item.index;
            _cacheImageList.Add(g, item);
        }

        _SetPage(p, _allPage);
    }

    private void _SetPage(string cur, string all)
    {
        _page.text = cur + "/" + all;
    }

    private void _SetDescribe(string title, string content)
    {
        _describeTitle.text = title;
        _describeCentent.text = content;
    }
    
    private void _OnCloseDescribe(UnityEngine.GameObject g)
    {
        _HideDescribe();
    }

    private void _ShowDescribe()
    {
        _isOpenDescribe = false;
        _switchDescribe.OpenDescribe();
        _closeDescribe.SetActive(true);
        // Changes the open button's rotation to mark the open state; _HideDescribe sets the
        // identity rotation back.
        _openDesTrans.localRotation = new UnityEngine.Quaternion(180, 0, 0, 1);
    }

    private void _HideDescribe()
    {
        _isOpenDescribe = true;
        _switchDescribe.CloseDescribe();
        _closeDescribe.SetActive(false);
        _openDesTrans.localRotation = new UnityEngine.Quaternion(0, 0, 0, 1);
    }
}
