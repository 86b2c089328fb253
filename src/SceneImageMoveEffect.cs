/// <summary>
/// Adds a vertical parallax offset to the images inside a SingleListView's children, looked up
/// through SceneImage.imageTrans, which needs an entry for each child. On every child move, Start's
/// hook eases the image Y. For example, y 10 and dic 100 give Lerp(10, 70, 0.5) = 40, which is
/// stored as -40. InitItemPos waits one second, converts the panel's corners into list space and
/// sets each image to a quarter of its child's distance from the panel centre, negated. For
/// example, a child 200 above the centre puts its image at -50.
/// </summary>
public class SceneImageMoveEffect : UnityEngine.MonoBehaviour
{
    private UnityEngine.Transform _trans;
    private float _lastY;

    [UnityEngine.SerializeField]
    private SingleListView _singleList;

    public static SceneImageMoveEffect instance;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    private void Start()
    {
        _singleList.childMove = (trans, dic) =>
        {
            float y = SceneImage.imageTrans[trans].localPosition.y;

            y = -UnityEngine.Mathf.Lerp(y, dic * 0.7f, 0.5f);
            SceneImage.imageTrans[trans].localPosition = new UnityEngine.Vector3(0, y, 0);
        };
    }

    public void InitItemPos()
    {
        StartCoroutine(_Invoke());
    }

    private System.Collections.IEnumerator _Invoke()
    {
        yield return new UnityEngine.WaitForSeconds(1);
        UnityEngine.Vector3[] corners = _singleList.Panel.worldCorners;
        
        for (int i = 0; i < 4; i++)
        {
            UnityEngine.Vector3 v = corners[i];

            v = _singleList.trans.InverseTransformPoint(v);
            corners[i] = v;
        }

        float centerY = (corners[0].y + corners[2].y) * 0.5f;

        for (int i = 0, imax = _singleList.children.Count; i < imax; i++)
        {
            UnityEngine.Transform t = _singleList.children[i];

            float offset = _singleList.children[i].localPosition.y - centerY;
            float m = (-offset) * 0.25f;

            SceneImage.imageTrans[_singleList.children[i]].localPosition = new UnityEngine.Vector3(0, m, 0);
        }
    }
}
