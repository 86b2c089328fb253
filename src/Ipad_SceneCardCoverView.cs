/*
 * Cover page listing scene cards for up to two categories, shown as ground and wall buttons. Start
 * fetches the categories, fills the buttons, and loads the first category's cards; each button
 * later reloads the list for its own id. MatrixList reuses item objects: _CacheSceneImageIten
 * records each created item's component, and _SetSceneImage fills an item for a given data index.
 * The static instance lets tiles read cardListData, which always points at the last loaded list.
 */
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;


public class Ipad_SceneCardCoverView : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; tiles reach cardListData through it.
    /// </summary>
    public static Ipad_SceneCardCoverView instance;

    [SerializeField]
    Ipad_CoverType _ground;
    [SerializeField]
    Ipad_CoverType _wall;

    [Header("列表")]
    [SerializeField]
    MatrixList _list;

    [SerializeField]
    GameObject _openMain;


    private List<SceneCardListItem> _sceneDataList = new List<SceneCardListItem>();
    /// <summary>
    /// Maps each list item object to its tile component, so _SetSceneImage avoids repeated
    /// GetComponent calls.
    /// </summary>
    private Dictionary<GameObject,Ipad_SceneCardCoverImage> _sceneImageItemList = new Dictionary<GameObject,Ipad_SceneCardCoverImage>();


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
        if (UIManager.isIphoneX)
        {
            // On iPhone X the list's bottom anchor is raised by the bottom safe space, and anchors
            // are recomputed.
            _list.Panel.bottomAnchor.absolute += (int)UIManager.BottomSpace;
            _list.Panel.ResetAnchors();
        }

        UIEventListener.Get(_openMain).onClick += _OnMain;

        //滚动列表流畅度
        _list.SetScrollFPS(60, 30);

        _ground.clickEvent = _OnGround;
        _wall.clickEvent = _OnWall;

        _ground.ClickUI();

        _SetCategory();
    }

    void _OnGround()
    {
        UnityEngine.Debug.Log("点击地面");
        // Stops any scrolling before the list is rebuilt for the new category.
        _list.ScrollView.forceStop = true;
        _IEInstScene(_ground.id);
    }

    void _OnWall()
    {
        UnityEngine.Debug.Log("点击墙面");
        _list.ScrollView.forceStop = true;
        _IEInstScene(_wall.id);
    }

    void _SetCategory()
    {
        ModelManager.OnGetSceneCardCatagory(
            (list) => 
            {
                // Zero categories closes both buttons and loads nothing. One category fills ground
                // and closes wall. Two or more fill both buttons, ignore any extra categories, and
                // load the first.
                int _sc_len = list.Count;
                if (_sc_len >= 1)
                {
                    _ground.InfoSet(list[0].GetName(),list[0].category_id);
                }
                else
                {
                    _ground.Close();
                    _wall.Close();
                    return;
                }
                if (_sc_len >= 2)
                {
                    _wall.InfoSet(list[1].GetName(), list[1].category_id);
                }
                else
                {
                    _wall.Close();
                }
                _IEInstScene(list[0].category_id);
            },false);
    }

    /// <summary>
    /// Shows loading, fetches the category's cards, rebuilds the list, resets item positions and
    /// the scroll view, then closes the loading popup.
    /// </summary>
    void _IEInstScene(string id)
    {
        PopupManager.ShowLoading("正在加载，请稍后……");

            ModelManager.OnGetSceneCardList(id,
                    (list) =>
                    {
                        Debug.Log("总数：" + list.Count);
                        _InstScene(list);
                        _list.RestItemPos();
                        _list.RestScrollView();
                        PopupManager.CloseLoading();
                    },false);
    }

    /// <summary>
    /// 初始化场景列表
    /// </summary>
    void _InstScene(List<SceneCardListItem> list)
    {
        // Keeps the fetched list itself; cardListData and later tile fills read from this
        // reference.
        _sceneDataList = list;

		_list.SetItemInfo (list.Count, _SetSceneImage, _CacheSceneImageIten);
    }

    public List<SceneCardListItem> cardListData
    {
        get { return _sceneDataList; }
    }

    /// <summary>
    /// 设置拖拽中元素其图片显示
    /// </summary>
    void _SetSceneImage(Transform t,int index)
    {
        Ipad_SceneCardCoverImage ci;
        // Looks up the cached component first. If it is missing, GetComponent is used and the
        // result is cached for next time.
        _sceneImageItemList.TryGetValue(t.gameObject, out ci);
        if (ci == null)
        {
            ci = t.GetComponent<Ipad_SceneCardCoverImage>();
            _sceneImageItemList[t.gameObject] = ci;
            Debug.Log("场景组件为空，请检查");
        }
        // index must be within _sceneDataList, whose count was given to SetItemInfo.
        ci.InfoSet(_sceneDataList[index],index);
    }

    /// <summary>
    /// 进行缓存数据
    /// </summary>
    void _CacheSceneImageIten(GameObject g)
    {
        // Dictionary.Add throws if the same object is registered twice, so each created item must
        // be reported once.
        _sceneImageItemList.Add(g, g.GetComponent<Ipad_SceneCardCoverImage>());
    }


    void _OnMain(GameObject g)
    {
        Ipad_ViewManager.Show(Ipad_ViewName.MainMenuPanel);
        Ipad_MainMenuPanel.instance.Show();
    }
}
