/*
 * Keeps the single mesh-library panel in a static instance, set in Awake and cleared in OnDestroy.
 * Show and Hide are passed to its slide tween, and ScrollViewList exposes its list view to other
 * code.
 */
using UnityEngine;
using com.sytelor;

//面片库
public class IPAD_MeshPanel : MonoBehaviour
{
    public static IPAD_MeshPanel instance;
    [Header("显示隐藏左侧面板")]
    [SerializeField]
    private Ipad_ShowHideTween _showHide;

    [SerializeField]
    private SingleListView _scrollViewList;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    public SingleListView ScrollViewList {

        get
        {
            return _scrollViewList;
        }
    }


    public void Show()
    {
        _showHide.Show();
    }

    public void Hide()
    {
        _showHide.Hide();
    }

    void Start ()
    {
    }

    void Update ()
    {
	
	}
}
