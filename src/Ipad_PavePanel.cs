/*
 * Lists the paving patterns of a chosen category. InstPave asks ModelManager for the patterns, and
 * _Inst fills the pooled Ipad_Pave items in paveList, creating new ones from the prefab only when
 * the list is longer than the pool. Clicking an item passes its pattern to the current-pave panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

public class Ipad_PavePanel : MonoBehaviour {
    public static Ipad_PavePanel instance;
    [SerializeField]
    private Ipad_ShowHideTween _showHide;
    [SerializeField]
    private GameObject _close;
    [SerializeField]
    private Ipad_Pave _prefab;
    [SerializeField]
    private Transform _parent;

    private List<Ipad_Pave> paveList = new List<Ipad_Pave>();


    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    private void Start()
    {
        UIEventListener.Get(_close).onClick += delegate {
            Hide();
        };
    }

    public void Open()
    {
        _showHide.Show();
      
    }
    public void Hide()
    {
        _showHide.Hide();
    }

    public void GetFirstPave()
    {

    }

    public void InstPave(PavingCategoryItem paveType)
    {
        ModelManager.OnGetPavingTypeByProductType(paveType,
            (list) =>
            {
                // An empty or missing list shows a prompt, and _Inst still runs and hides every
                // pooled item.
                if(list==null || list.Count<1)
                {
                    PopupManager.Prompt("这个铺贴分类没有铺贴图案列表",2 , 1, false, null);
                }
                _Inst(list);
            });
    }

    /// <summary>
    /// With 5 pooled items and 3 patterns, items 0 to 2 are refilled and 3 to 4 hidden. With 3
    /// pooled items and 5 patterns, items 0 to 2 are refilled and two new ones are created. Pooled
    /// items are never destroyed, and the empty case returns before the grid is repositioned.
    /// </summary>
    private void _Inst(List<PavingTypeItem> list)
    {
        int listCount = list == null ? 0 : list.Count;
        int paveCount = paveList.Count;
        if (listCount<1)
        {
            if (paveCount > 0)
            {
                for (int i = 0; i < paveCount; i++)
                {
                    paveList[i].Hide();
                }
            }
            return;
        }
        if (listCount<paveCount)
        {
            for (int i = 0; i < listCount; i++)
            {
                paveList[i].InfoSet(list[i]);
            }
            for (int i = listCount; i < paveCount; i++)
            {
                paveList[i].Hide();
            }
        }
        else
        {
            for (int i = 0; i < listCount; i++)
            {
                if (i < paveCount)
                {
                    paveList[i].InfoSet(list[i]);
                }
                else
                {
                    _Inst().InfoSet(list[i]);
                }
            }
        }
        _parent.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// Creates one item under _parent at unit scale, hooks its click to _PaveClick and adds it to
    /// the pool.
    /// </summary>
    private Ipad_Pave _Inst()
    {
        Ipad_Pave pave = Instantiate(_prefab);
        Transform trans = pave.transform;
        trans.parent = _parent;
        trans.localScale = Vector3.one;
        pave.clickEvent = _PaveClick;
        paveList.Add(pave);
        return pave;
    }

    private void _PaveClick(PavingTypeItem model)
    {
        Ipad_CurPave.instance.CurPaveSet(model, true);
    }
}
