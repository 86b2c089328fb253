using UnityEngine;

/// <summary>
/// 场景卡片的实景背景：打开后置摄像头，画面显示在 rawImage 上；组件关闭时停止摄像头
/// </summary>
public class WebCameraTest : MonoBehaviour
{
    public UITexture rawImage;

    private WebCamTexture _webCamTexture;

    /// <summary>
    /// 打开摄像头（优先后置），没有摄像头时不显示画面
    /// </summary>
    public void OpenWebCamera()
    {
        WebCamDevice[] devices = WebCamTexture.devices;
        if (devices.Length <= 0)
        {
            Debug.LogError("没有可用的摄像头");
            return;
        }

        string deviceName = devices[0].name;
        foreach (WebCamDevice device in devices)
        {
            if (!device.isFrontFacing)
            {
                deviceName = device.name;
                break;
            }
        }

        if (_webCamTexture != null)
        {
            _webCamTexture.Stop();
        }
        _webCamTexture = new WebCamTexture(deviceName, Screen.width, Screen.height, 30);
        if (rawImage != null)
        {
            rawImage.mainTexture = _webCamTexture;
        }
        _webCamTexture.Play();
    }

    private void OnEnable()
    {
        if (_webCamTexture != null && !_webCamTexture.isPlaying)
        {
            _webCamTexture.Play();
        }
    }

    private void OnDisable()
    {
        if (_webCamTexture != null && _webCamTexture.isPlaying)
        {
            _webCamTexture.Stop();
        }
    }
}
