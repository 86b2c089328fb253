using UnityEngine;

/// <summary>
/// Makes the lightmap camera draw into a render texture of screen size, or of the size a capture
/// asks for; BlendImage on the main camera lays that texture over the room.
/// </summary>
[RequireComponent(typeof(Camera))]
public class RenderTextureSetting : MonoBehaviour
{
    public RenderTexture Texture { get; private set; }                  /// 相机渲染的贴图

    void Start()
    {
        if (Texture == null)
        {
            Refresh();
        }
    }

    void OnDestroy()
    {
        _Release();
    }

    public void Refresh()
    {
        Refresh(Screen.width, Screen.height);
    }

    /// <summary>
    /// A texture of the same size is kept; any other size replaces it.
    /// </summary>
    public void Refresh(int width, int height)
    {
        if (Texture != null && Texture.width == width && Texture.height == height)
        {
            return;
        }

        _Release();
        Texture = new RenderTexture(width, height, 24);
        GetComponent<Camera>().targetTexture = Texture;
    }

    void _Release()
    {
        if (Texture == null)
        {
            return;
        }
        Camera cam = GetComponent<Camera>();
        if (cam != null)
        {
            cam.targetTexture = null;
        }
        Texture.Release();
        Destroy(Texture);
        Texture = null;
    }
}
