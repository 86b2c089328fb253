/*
 * Holds the tablet splash image as a static instance that InitApp closes once the design view is
 * shown. Close destroys the object, then unloads unused assets and runs a garbage collection.
 */
using UnityEngine;

public class Ipad_SplashImage : MonoBehaviour
{
    /// <summary>
    /// ipad端启动图
    /// </summary>
    public static Ipad_SplashImage instance;

    private void Awake()
    {
        instance = this;
        Debug.Log(this.gameObject.GetComponent<UITexture>().width + "  " + this.gameObject.GetComponent<UITexture>().width);
    }

    private void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// 动画
    /// </summary>
    public void PlayTween()
    {
        this.gameObject.GetComponent<TweenRotation>().Play(true);
    }

    public void Close()
    {
        GameObject.Destroy(this.gameObject);

        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
}
