/*
 * Shows one saved paving scheme in a slot. InfoSet fills in the name and a thumbnail that loads
 * asynchronously, or a placeholder name and a gray texture for an empty slot. Tapping a filled
 * slot closes SchemePanel, shows a loading popup and restores the scheme from file, while tapping
 * an empty slot shows a hint. A long press asks SchemePanel for a name, saves the current room as
 * a scheme and rebinds the slot to the result.
 */
using com.sytelor;
using UnityEngine;

public class SchemeItem : MonoBehaviour {
    public static PaveSchemeListItem model;
    [SerializeField]
    private UITexture _image;
    [SerializeField]
    private UILabel _name;
    [SerializeField]
    private GameObject _tag;

    private PaveSchemeListItem _model;

    private void OnClick()
    {
        if (_model != null)
        {
            SchemePanel.instance.Close();
            PopupManager.ShowLoading("方案还原中，请稍候……");
            _model.GetPaveSchemeInfoFromFile(true, () =>
            {
                Loading.Close();
            });
        }
        else
        {
            PopupManager.ShowTitleBtn("长按可以保存该方案哦~","好 的",null);
        }
    }
    public void InfoSet(PaveSchemeListItem model)
    {
        _model = model;
        if (model == null)
        {
            _name.text = "未命名";
            _image.mainTexture = UIManager.defauleGray;
            return;
        }
        _name.text = string.IsNullOrEmpty(model.name) ? "未命名" : model.name;
        // The thumbnail arrives in a callback, and a null texture leaves the slot's current image
        // in place.
        model.GetThumbnial(tex =>
        {
            if (null != tex)
            {
                _image.mainTexture = tex;
            }
        });
    }
    private void OnLongPress()
    {
        // Saving is refused when RoomSceneInfo.CanSave reports nothing to save.
        if (!RoomSceneInfo.CanSave())
        {
            PopupManager.ShowTitleContentBtn("保存方案失败", "您尚未进行换砖操作，不能作为方案保存", "我知道了", () =>
             {
             });
            return;
        }
        // Only AccountType "0" may save, and any other value stops here.
        if (AppConfig.AccountType != "0")
        {
            PopupManager.ShowTitleBtn("只有主账号才能保存方案哦~", "确认", null);
            return;
        }
        SchemePanel.instance.OpenInput(_name.text, str =>
         {
             PopupManager.ShowLoading("方案保存中，请稍后……");
             // An empty entry falls back to the label's current name.
             str = string.IsNullOrEmpty(str) ? _name.text : str;
             Debug.Log("str = " + str);
             // On success (kv.Key true) the slot adopts the returned item. The last argument is
             // the id of the slot's existing scheme, or an empty string for an empty slot.
             ModelInfo.AddPaveScheme(kv =>
             {
                 Loading.Close();
                 Debug.Log("新增方案 ： " + kv.Key);
                 if (kv.Key)
                 {
                     PaveSchemeListItem model = kv.Value.dictItem.item;
                     _model = model;
                     _name.text = model.name;
                     Debug.Log("name:" + model.name + "  " + model.id);
                     model.GetThumbnial(tex =>
                     {
                         if (tex == null)
                         {
                             Debug.Log("图片空的");
                         }
                         else
                         {
                             Debug.Log("图片是有的 " + tex.name + "  " + tex.width);
                         }
                         // Unlike InfoSet, this assigns a null thumbnail as well, which clears the
                         // image.
                         _image.mainTexture = tex;
                     });
                 }
                 else
                 {
                     PopupManager.Prompt("方案保存失败!");
                 }
             }, str, true, _model != null ? _model.id : string.Empty);
         });
    }
}
