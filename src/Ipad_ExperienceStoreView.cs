/*
 * Fetches the experience store list on Start and builds one Ipad_ExperienceStore row per item
 * under _parent, replacing any old rows, then repositions the grid and resets the scroll. Each
 * branch of the callback closes the loading popup and, on an empty list or a failure, shows a
 * prompt.
 */
using UnityEngine;

public class Ipad_ExperienceStoreView : MonoBehaviour
{
    [SerializeField]
    UIScrollView _scroll;
    [SerializeField]
    Transform _parent;
    [SerializeField]
    Ipad_ExperienceStore _prefab;
    
    #region Life Cycle
    void Start()
    {
        _InstList();

        PopupManager.ShowLoading("数据加载中……");
    }
    #endregion

    #region function
    void _InstList()
    {
        com.sytelor.ModelInfo.GetStoreExperienceList(kv =>
        {
            if (kv.Key)
            {
                var list = kv.Value.list;

                // An empty result clears the old rows too.
                if (null == list || list.Count < 1)
                {
                    // Destroy takes effect at the end of the frame, so childCount and GetChild
                    // indices stay stable during this loop.
                    for (int i = 0, max = _parent.childCount; i < max; i++)
                        Destroy(_parent.GetChild(i).gameObject);
                    Loading.Close();
                    PopupManager.Prompt("店铺列表数据为空");
                    return;
                }

                for (int i = 0, max = _parent.childCount; i < max; i++)
                {
                    Destroy(_parent.GetChild(i).gameObject);
                }
            
                for (int i = 0, max = list.Count; i < max; i++)
                {
                    var go = Instantiate(_prefab);

                    var goTransform = go.transform;
                    // Scale is reset after parenting so rows keep a scale of 1 under the grid.
                    goTransform.parent = _parent;
                    goTransform.localScale = Vector3.one;

                    go.InfoSet(list[i]);
                }

                _parent.GetComponent<UIGrid>().Reposition();
                _scroll.ResetPosition();

                Loading.Close();
            }
            else
            {
                Loading.Close();
                // On failure the message comes from the response's errmsg.
                PopupManager.Prompt(kv.Value.errmsg);
            }
        });
    }
    #endregion
}
