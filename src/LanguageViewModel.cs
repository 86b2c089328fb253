using UnityEngine;
using com.sytelor;

/// <summary>
/// 语言设置：中文、英文、西班牙文；选中的语言记录下来，下次启动时由 AppConfig 读回
/// </summary>
public class LanguageViewModel : MonoBehaviour
{
    [SerializeField]
    private GameObject _back;

    [Header("语言，按 LanguageType 的顺序：中文、英文、西班牙文"), SerializeField]
    private GameObject[] _languages;
    [Header("各语言的选中标记"), SerializeField]
    private GameObject[] _selects;

    /// <summary>
    /// Lean Localization names in LanguageType order, as LanguageManager reads them back.
    /// </summary>
    private static readonly string[] _names = { SystemLanguage.Chinese.ToString(), SystemLanguage.English.ToString(), SystemLanguage.Spanish.ToString() };

    private void Start()
    {
        UIEventListener.Get(_back).onClick += _OnBack;
        for (int i = 0; i < _languages.Length; i++)
        {
            UIEventListener.Get(_languages[i]).onClick += _OnLanguage;
        }
        _ShowSelect();
    }

    private void _OnLanguage(GameObject g)
    {
        Lean.LeanLocalization.CurrentLanguage = _names[System.Array.IndexOf(_languages, g)];
        LoginInfo.RecordLanguage();
        _ShowSelect();
        _OnBack(g);
    }

    private void _ShowSelect()
    {
        for (int i = 0; i < _selects.Length; i++)
        {
            _selects[i].SetActive(_names[i] == Lean.LeanLocalization.CurrentLanguage);
        }
    }

    private void _OnBack(GameObject g)
    {
        ViewManager.ShowVertical(ViewName.Set);
        ViewManager.Delete(ViewName.Language);
    }
}
