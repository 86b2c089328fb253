using UnityEngine;
using System;
using com.sytelor;

/// <summary>
/// 设计页的场景分类下拉（空间、风格）；选中后设置 DesignView 的筛选条件
/// </summary>
public class SceneCategoryPanel : MonoBehaviour
{
    public static SceneCategoryPanel instance;

    [SerializeField]
    Transform _parent;
    [SerializeField]
    SceneCategory _prefab;
    [SerializeField]
    SceneClassification _space;
    [SerializeField]
    SceneClassification _style;
    [SerializeField]
    UISprite _fg;
    [SerializeField]
    TweenScale _tween;
    [SerializeField]
    TweenAlpha _halfBg;
    bool _isOpen;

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
        _space.openEvent = _InitSpace;
        _space.closeEvent = _Close;
        _style.openEvent = _InitStyle;
        _style.closeEvent = _Close;
        UIEventListener.Get(_halfBg.gameObject).onClick += g => CloseLast();
    }

    /// <summary>
    /// 关闭当前打开的分类
    /// </summary>
    public void CloseLast()
    {
        if (null != SceneClassification.last)
        {
            SceneClassification.last.Click();
        }
    }

    /// <summary>
    /// The space filter applies to single rooms only; house plans keep the style filter.
    /// </summary>
    public void OnSwitchCategoryBtn(bool isSingle)
    {
        _space.gameObject.SetActive(isSingle);
    }

    public void RestSingleBtn()
    {
        CloseLast();
        _space.setName = "空间";
        _style.setName = "风格";
    }

    public void SetSpaceName(string name)
    {
        _space.setName = name;
    }

    public void SetStyleName(string name)
    {
        _style.setName = name;
    }

    void _InitSpace()
    {
        ModelInfo.GetRoomType(kv =>
        {
            if (!kv.Key)
            {
                PopupManager.Prompt(kv.Value.errmsg);
                return;
            }
            if (null == kv.Value.list || kv.Value.list.Count < 1)
            {
                _CloseAllMenuBtn();
                return;
            }
            var list = kv.Value.list;
            for (int i = 0; i < list.Count; i++)
            {
                _Inst(list.Count, i, list[i].id, list[i].name, DesignView.instance.sceneSpaceId, _ClickSpace);
            }
            _Open(list.Count);
        });
    }

    void _ClickSpace(string id, string name)
    {
        SetSpaceName(id == "1" ? "空间" : name);
        CloseLast();
        DesignView.instance.sceneSpaceId = id;
    }

    void _InitStyle()
    {
        ModelInfo.GetSceneStyle(kv =>
        {
            if (!kv.Key)
            {
                PopupManager.Prompt(kv.Value.errmsg);
                return;
            }
            if (null == kv.Value.list || kv.Value.list.Count < 1)
            {
                _CloseAllMenuBtn();
                return;
            }
            var list = kv.Value.list;
            for (int i = 0; i < list.Count; i++)
            {
                _Inst(list.Count, i, list[i].id, list[i].name, DesignView.instance.styleId, _ClickStyle);
            }
            _Open(list.Count);
        });
    }

    void _ClickStyle(string id, string name)
    {
        SetStyleName(id == "1" ? "风格" : name);
        CloseLast();
        DesignView.instance.styleId = id;
    }

    /// <summary>
    /// Reuses pooled items by index; extra items close once the last index is filled.
    /// </summary>
    void _Inst(int dataCount, int index, string id, string name, string lastId, Action<string, string> clickEvent)
    {
        int count = SceneCategory.list.Count;
        if (index < count)
        {
            SceneCategory.list[index].InfoSet(id, name, lastId, clickEvent);
        }
        else
        {
            SceneCategory item = Instantiate(_prefab);
            Transform t = item.transform;
            t.parent = _parent;
            t.localScale = Vector3.one;
            item.InfoSet(id, name, lastId, clickEvent);
        }
        if (index == dataCount - 1)
        {
            for (int i = dataCount; i < SceneCategory.list.Count; i++)
            {
                SceneCategory.list[i].Close();
            }
        }
    }

    void _CloseAllMenuBtn()
    {
        _fg.height = 0;
        for (int i = 0; i < SceneCategory.list.Count; i++)
        {
            SceneCategory.list[i].Close();
        }
    }

    /// <summary>
    /// Three items per row, 114 high, plus 32.
    /// </summary>
    void _Open(int count)
    {
        _fg.height = 32 + Mathf.CeilToInt(count / 3f) * 114;
        _parent.GetComponent<UIGrid>().Reposition();
        if (_isOpen)
        {
            return;
        }
        _isOpen = true;
        _tween.Play(true);
        _halfBg.Play(true);
    }

    void _Close()
    {
        if (!_isOpen)
        {
            return;
        }
        _isOpen = false;
        _tween.Play(false);
        _halfBg.Play(false);
    }
}
