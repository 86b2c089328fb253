using UnityEngine;

/// <summary>
/// 场景产品当前系列的记录（Ipad）：最多三级，点击某一级回到该级的列表
/// </summary>
public class Ipad_SceneProdRecodeCurSeries : MonoBehaviour
{
    public static Ipad_SceneProdRecodeCurSeries instance;

    [SerializeField] UILabel _first;
    [SerializeField] UILabel _second;
    [SerializeField] UILabel _third;

    // 每一级的父 id
    string _firstPid = "0";
    string _secondPid = "0";
    string _thirdPid = "0";

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }

    void Start()
    {
        UIEventListener.Get(_first.gameObject).onClick += g => _Back(_firstPid, 1);
        UIEventListener.Get(_second.gameObject).onClick += g => _Back(_secondPid, 2);
        UIEventListener.Get(_third.gameObject).onClick += g => _Back(_thirdPid, 3);
    }

    public void OpenFirst(string name, string pid)
    {
        _firstPid = pid;
        _Set(_first, name);
        _second.gameObject.SetActive(false);
        _third.gameObject.SetActive(false);
    }

    public void OpenSecond(string name, string pid)
    {
        _secondPid = pid;
        _Set(_second, name);
        _third.gameObject.SetActive(false);
    }

    public void OpenThird(string name, string pid)
    {
        _thirdPid = pid;
        _Set(_third, name);
    }

    void _Set(UILabel label, string name)
    {
        label.text = name;
        label.gameObject.SetActive(true);
    }

    /// <summary>
    /// Going back to a level hides it and the levels below, and lists that level's siblings again.
    /// </summary>
    void _Back(string pid, int level)
    {
        if (level <= 1) _first.gameObject.SetActive(false);
        if (level <= 2) _second.gameObject.SetActive(false);
        _third.gameObject.SetActive(false);
        Ipad_SceneProdPanel.instance.categoryId = pid;
        Ipad_SceneProdSeriesPanel.instance.seriesId = pid;
    }
}
