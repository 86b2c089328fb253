/// <summary>
/// Runs a three-page guide overlay. Start wires the finish button and lays the first three textures
/// edge to edge, sized from the screen aspect. Show activates the root and background. Finishing
/// fires finishEcent, then Delete, called by name through Invoke, destroys the panel 0.2 s later.
/// </summary>
public class GuidePanel : UnityEngine.MonoBehaviour
{
    public static GuidePanel instance;

    [UnityEngine.SerializeField]
    private UITexture[] _tex;
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject _root;
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject _bg;
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject _finish;

    public System.Action finishEcent;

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
        UIEventListener.Get(_finish).onClick += delegate(UnityEngine.GameObject g) {
            if (null != finishEcent)
            {
                finishEcent();
            }
            Invoke("Delete", 0.2f);
        };

        // For example, 1080x1920 gives w = 1080*2001/1920 = 1125 with integer division, and h =
        // 16*1125/9 = 2000. Page i then sits at x = i*1125.
        int w = (UnityEngine.Screen.width * 2001) / UnityEngine.Screen.height;
        int h = (16 * w) / 9;
        
        for (int i = 0; i < 3; i++)
        {
            UITexture tex = _tex[i];
            tex.width = w;
            tex.height = h;
            tex.transform.localPosition = new UnityEngine.Vector3(i * w, 0, 0);
        }
    }

    public void Show()
    {
        _root.SetActive(true);
        _bg.SetActive(true);
    }

    public void Delete()
    {
        UnityEngine.Object.Destroy(gameObject);
        UnityEngine.Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
}
