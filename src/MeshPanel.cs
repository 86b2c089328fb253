using UnityEngine;

/// <summary>
/// Left-side patch list panel; shows and hides through its tween without other state.
/// </summary>
public class MeshPanel : MonoBehaviour {

    public static MeshPanel instance;

    [Header("显示隐藏左侧面板")]
    [SerializeField] private ShowHideTween _showHide;
    [SerializeField] private SingleListView _scrollViewList;

    /// <summary>
    /// Exposes the list view so other code can fill the patch list.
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

    public void Show() {
        _showHide.Show();
    }
    public void Hide() {
        _showHide.Hide(null);
    }

    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
