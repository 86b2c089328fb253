/*
 * A component that only stores values, with one public field for each property of the same name on
 * Unity's RenderSettings: ambient light, fog, reflections, flares, halo and skybox. Unity
 * serializes public fields, so the values can be set in the Inspector and saved with a scene or
 * prefab. Nothing here reads or applies them; that is left to other code.
 */
using UnityEngine;

public class RenderSetting : MonoBehaviour
{
    public Color AmbientEquatorColor;                                /// 周围环境光环境颜色
    public Color AmbientGroundColor;                                 /// 周围环境光地面颜色
    public float AmbientIntensity;                                   /// 环境光的强度
    public Color AmbientLight;                                       /// 环境反射光
    public UnityEngine.Rendering.AmbientMode AmbientMode;            /// 环境光照模式
    /// <summary>
    /// Ambient lighting as spherical-harmonics coefficients, stored as a serializable struct value
    /// rather than a reference.
    /// </summary>
    public UnityEngine.Rendering.SphericalHarmonicsL2 AmbientProbe;
    public Color AmbientSkyColor;                                    /// 周围环境光天空颜色
    public Cubemap CustomReflection;                                 /// 自定义立方体纹理
    public UnityEngine.Rendering.DefaultReflectionMode DefaultReflectionMode;/// 默认的反射模式
    public int DefaultReflectionResolution;                          /// 纹理大小
    public float FlareFadeSpeed;                                     /// 耀斑衰减速度
    public float FlareStrength;                                      /// 耀斑大小
    public bool Fog;                                                 /// 是否采用雾效
    public Color FogColor;                                           /// 雾的颜色
    public float FogDensity;                                         /// 雾的密度
    public float FogEndDistance;                                     /// 雾的结束位置
    public FogMode FogMode;                                          /// 雾的类型
    public float FogStartDistance;                                   /// 雾的开始位置
    public float HaloStrength;                                       /// 光斑大小
    public int ReflectionBounces;
    public float ReflectionIntensity;
    public Material Skybox;                                          /// 天空盒材质
}
