using UnityEngine;
using com.sytelor;

/// <summary>
/// 户型列表的城市、楼盘筛选：选城市列出它的楼盘，选楼盘只看该楼盘的户型；设置 DesignView 的 cityId / estateId 后重新加载户型
/// </summary>
public class CityEstatePanel : MonoBehaviour
{
    [SerializeField]
    SceneClassification _area;
    [SerializeField]
    Transform _cityParent;
    [SerializeField]
    City _cityPrefab;
    [SerializeField]
    Transform _estateParent;
    [SerializeField]
    Estate _estatePrefab;
    [SerializeField]
    TweenScale _tween;
    bool _isOpen;
    bool _isInstCity;

    void Start()
    {
        _area.openEvent = _Open;
        _area.closeEvent = _Close;
    }

    void _Open()
    {
        // The cities do not change, so their rows are made on the first open only.
        if (!_isInstCity)
        {
            _InstCity();
        }
        if (_isOpen)
        {
            return;
        }
        _isOpen = true;
        _tween.Play(true);
    }

    void _Close()
    {
        if (!_isOpen)
        {
            return;
        }
        _isOpen = false;
        _tween.Play(false);
    }

    void _InstCity()
    {
        ModelInfo.GetHouseCityList(kv =>
        {
            if (!kv.Key || null == kv.Value.list)
            {
                PopupManager.Prompt(kv.Value.errmsg);
                return;
            }
            _isInstCity = true;
            for (int i = 0; i < kv.Value.list.Count; i++)
            {
                City item = Instantiate(_cityPrefab);
                _AddItem(item.transform, _cityParent);
                item.InfoSet(kv.Value.list[i], _ClickCity);
            }
            _cityParent.GetComponent<UIGrid>().Reposition();
        });
    }

    /// <summary>
    /// A new city clears the estate; its estates reuse the rows by index and extra rows close.
    /// </summary>
    void _ClickCity(string id, string name)
    {
        Estate.RestLast();
        DesignView.instance.cityId = id;
        DesignView.instance.estateId = string.Empty;
        _area.setName = name;
        ModelManager.OnGetHouseEstateListByCity(list =>
        {
            int count = Estate.list.Count;
            for (int i = 0; i < list.Count; i++)
            {
                if (i < count)
                {
                    Estate.list[i].InfoSet(list[i]);
                }
                else
                {
                    Estate item = Instantiate(_estatePrefab);
                    _AddItem(item.transform, _estateParent);
                    item.InfoSet(list[i], _ClickEstate);
                }
            }
            for (int i = list.Count; i < count; i++)
            {
                Estate.list[i].Close();
            }
            _estateParent.GetComponent<UIGrid>().Reposition();
            // The estates are cached by now, so the house list filters by the city at once.
            DesignView.instance.InstImage();
        }, id);
    }

    void _ClickEstate(string id, string name)
    {
        DesignView.instance.estateId = id;
        _area.setName = name;
        if (SceneClassification.last == _area)
        {
            _area.Click();
        }
        DesignView.instance.InstImage();
    }

    /// <summary>
    /// The row templates are kept hidden in the panel, so each copy is shown here.
    /// </summary>
    void _AddItem(Transform t, Transform parent)
    {
        t.parent = parent;
        t.localScale = Vector3.one;
        t.gameObject.SetActive(true);
    }
}
