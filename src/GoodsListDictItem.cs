/*
 * Holds one JSON-mapped goods group: a flag, a prompt text and a list of GoodsListItem entries.
 */
using System;
using System.Collections.Generic;

using LitJson;

using com.sytelor;

using Object = UnityEngine.Object;

public class GoodsListDictItem : ItemModel
{
    public bool is_use_official;
    public string prompt_content;
    public List<GoodsListItem> list;
}
