/// <summary>
/// Times a load in real time, which ignores timeScale. Sixty seconds after the component was
/// enabled, it logs a timeout, sets DownloadVsOpen.instance.OnOffCloseBtn true and disables itself.
/// OnEnable restarts the clock, so each Open begins a fresh 60-second window.
/// </summary>
public class ShowCloseLoadBtn : UnityEngine.MonoBehaviour
{
    private float _start;

    private void OnEnable()
    {
        _start = UnityEngine.Time.realtimeSinceStartup;
    }

    private void Update()
    {
        if (UnityEngine.Time.realtimeSinceStartup - _start >= 60)
        {
            UnityEngine.Debug.Log("加载超时");

            DownloadVsOpen.instance.OnOffCloseBtn = true;
            Close();
            _start = UnityEngine.Time.realtimeSinceStartup;
        }
    }

    public void Open()
    {
        enabled = true;
    }

    public void Close()
    {
        enabled = false;
    }
}
