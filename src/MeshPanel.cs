using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Left-side patch library: lists the patch shapes (DMGenerator.AreaType) and shows and hides
/// through its tween.
/// </summary>
public class MeshPanel : MonoBehaviour {

    public static MeshPanel instance;

    [Header("显示隐藏左侧面板")]
    [SerializeField] private ShowHideTween _showHide;
    [SerializeField] private SingleListView _scrollViewList;

    private DMGenerator.AreaType[] _types = (DMGenerator.AreaType[])Enum.GetValues(typeof(DMGenerator.AreaType));
    private Dictionary<GameObject, MeshItem> _itemDic = new Dictionary<GameObject, MeshItem>();

    /// <summary>
    /// Exposes the list view of the patch shapes.
    /// </summary>
    public SingleListView ScrollViewList {
        get { return _scrollViewList; }
    }

    private void Awake() {
        instance = this;
    }

    private void OnDestroy() {
        instance = null;
    }

    /// <summary>
    /// The list is filled on the first show, once its rows are active.
    /// </summary>
    public void Show() {
        _showHide.Show();
        if (_itemDic.Count == 0) {
            _scrollViewList.SetItemInfo(_types.Length, _SetItemInfo, _CacheCompoment);
        }
    }
    public void Hide() {
        _showHide.Hide(null);
    }

    private void _SetItemInfo(Transform t, int index) {
        _itemDic[t.gameObject].InfoSet(_types[index]);
    }

    private void _CacheCompoment(GameObject g) {
        _itemDic.Add(g, g.GetComponent<MeshItem>());
    }

    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
