/*
 * A Unity component that shows scene cards in a scrolling list, with up to two category tabs. On
 * Start it fetches the categories, labels the tabs from the first two, and loads the cards of the
 * first one. Clicking a tab stops scrolling and loads that tab's category. Each load shows a
 * loading popup and stores the fetched list, which the list view reads by index. It then resets
 * the list's transforms, item positions and scroll before closing the popup.
 */
using UnityEngine;
using System.Collections.Generic;
using com.sytelor;

public class SceneCardCoverView : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null outside this component's lifetime.
    /// </summary>
    public static SceneCardCoverView instance;

    [SerializeField]
    private TextColorBgShowHideBtn _ground;
    [SerializeField]
    private TextColorBgShowHideBtn _wall;

    [Header("列表")]
    [SerializeField]
    private SingleListView _list;
    [SerializeField]
    private SpringPanel _sp;

    private List<SceneCardListItem> _sceneDataList = new List<SceneCardListItem>();
    private Dictionary<GameObject, SceneCardCoverImage> _sceneImageItemList = new Dictionary<GameObject, SceneCardCoverImage>();

    private Vector3 _curPanelPos = Vector3.zero;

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
            // Raises the panel's bottom anchor by the bottom safe space, then reapplies the
            // anchors so the offset takes effect.
            _list.Panel.bottomAnchor.absolute += (int) UIManager.BottomSpace;
            _list.Panel.ResetAnchors();
        }

        _list.SetScrollFPS(60, 30);

        _ground.clickEvent = _OnGround;
        _wall.clickEvent = _OnWall;

        _ground.SelectUI();
		_SetCategory();
    }

    void _OnGround()
    {
        // Scrolling is stopped before the reload replaces the data under it.
        _list.ScrollView.forceStop = true;
        _IEInstScene(_ground.id);
    }

    void _OnWall()
    {
        _list.ScrollView.forceStop = true;
        _IEInstScene(_wall.id);
    }


    private void _SetCategory()
    {
        ModelManager.OnGetSceneCardCatagory(list =>
        {
            int count = list.Count;
            // With no categories both tabs close and nothing loads. With one category only the
            // wall tab closes. Every non-empty case loads the first category.
            if (count == 0)
            {
                _ground.Close();
                _wall.Close();
                return;
            }
            else if (count == 1)
            {
                _ground.InfoSet(list[0].GetName(),list[0].category_id);
                _wall.Close();
            }
            else
            {
                _ground.InfoSet(list[0].GetName(), list[0].category_id);
                _wall.InfoSet(list[1].GetName(), list[1].category_id);
            }
            _IEInstScene(list[0].category_id);
        }, false);
    }

    public SingleListView list {
        get {
            return this._list;
        }
    }

    private void _IEInstScene(string id)
    {
        PopupManager.ShowLoading("正在加载，请稍后……", false, -15f, 1f, null);
        ModelManager.OnGetSceneCardList(id, list =>
        {
            _InstScene(list);
            _list.RestListTrans();
            _list.RestItemPos();
            _list.RestScrollView();
            PopupManager.CloseLoading(string.Empty, 1f, null);
        }, false);
    }

    private void _InstScene(List<SceneCardListItem> list)
    {
        // Replaced before SetItemInfo so the item callback indexes the new list.
        _sceneDataList = list;
        _list.SetItemInfo(list.Count, _SetSceneImage, _CacheSceneImageIten);
    }

    public List<SceneCardListItem> cardListData {
        get {
            return _sceneDataList;
        }
    }

    void _SetSceneImage(Transform t, int index)
    {
        SceneCardCoverImage scene;
        // If the object was never cached, the component is fetched with GetComponent and then
        // cached.
        _sceneImageItemList.TryGetValue(t.gameObject, out scene);
        if (scene == null)
        {
            scene = t.GetComponent<SceneCardCoverImage>();
            _sceneImageItemList[t.gameObject] = scene;
            Debug.Log("场景组件为空，请检查");
        }
        scene.InfoSet(_sceneDataList[index], index);
    }

    private void _CacheSceneImageIten(GameObject g)
    {
        // Add throws if the same object is cached twice.
        _sceneImageItemList.Add(g, g.GetComponent<SceneCardCoverImage>());
    }

    public void RecodePanelPos()
    {
        // The saved position later becomes the spring target in SetPanelPos, so the panel moves
        // back to it.
        _curPanelPos = _sp.transform.localPosition;
    }

    public void SetPanelPos()
    {
        _sp.target = _curPanelPos;
    }
}
