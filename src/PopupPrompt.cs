using UnityEngine;

/// <summary>
/// 提示：显示一段文字，到时间后自己关闭
/// </summary>
public class PopupPrompt : MonoBehaviour
{
    [SerializeField] private UILabel _content;
    [SerializeField] private GameObject _mask;

    public void Show(string content, float time, bool isMask, float y)
    {
        _content.text = content;
        _mask.SetActive(isMask);
        transform.localPosition = new Vector3(0, y, 0);
        Invoke("Hide", time);
    }

    public void Hide()
    {
        CancelInvoke("Hide");
        if (PopupManager._prompt == this)
        {
            PopupManager._prompt = null;
        }
        Destroy(gameObject);
    }
}
