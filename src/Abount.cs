/*
 * Shows the about panel: Start writes "v" plus the app version into the version label, and the
 * back button reopens the My view and deletes this About view.
 */
using UnityEngine;
#pragma warning disable 0649

/// <summary>
/// 关于
/// </summary>
public class Abount : MonoBehaviour
{
    [SerializeField] GameObject _back;
    [SerializeField] UILabel _version;
    [SerializeField] UILabel _phone;
    [SerializeField] UILabel _web;

    void Start()
    {
        _version.text = "v" + Application.version;
        UIEventListener.Get(_back).onClick += _OnBack;
    }

    void _OnBack(GameObject g)
    {
        ViewManager.ShowVertical(ViewName.My, 1);
        ViewManager.Delete(ViewName.About);
    }
}
