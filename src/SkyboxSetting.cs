using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sky of one environment group ("Box Group" or "No Furniture Group"): its "Lightmap" node's sky
/// is drawn by the lightmap camera, its "Skybox" node's by the main camera. Refreshed whenever the
/// group is shown.
/// </summary>
public class SkyboxSetting : MonoBehaviour
{
    [SerializeField]
    private Material _skybox;                                           /// 天空盒材质

    void OnEnable()
    {
        Refresh();
    }

    public void Refresh()
    {
        Camera cam = name == "Lightmap" ? new List<Camera>(Camera.allCameras).Find(item => item.name == "Lightmap Camera") : Camera.main;
        if (cam == null)
        {
            return;
        }

        Skybox sky = cam.GetComponent<Skybox>();
        if (sky == null)
        {
            sky = cam.gameObject.AddComponent<Skybox>();
        }
        sky.material = _skybox;
    }
}
