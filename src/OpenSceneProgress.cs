using UnityEngine;

/// <summary>
/// 打开场景的进度显示（DownloadVsOpen 上挂的引用）
/// </summary>
public class OpenSceneProgress : MonoBehaviour
{
}
