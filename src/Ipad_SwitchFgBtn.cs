/*
 * Switches one sprite between a selected look (Icon_SexSelect, UIManager.Select colour, 32×32) and
 * a rest look (A1 colour, 36×36); views pair these, calling Select on one and Rest on its partner.
 */
using UnityEngine;

public class Ipad_SwitchFgBtn : MonoBehaviour {

    #region 项目层级
    [SerializeField] private UISprite _selectFg;
    #endregion

    #region 设置选中
    // 选中
    public void Select() {
        _selectFg.spriteName = "Icon_SexSelect";
        _selectFg.color = UIManager.Select;
        _selectFg.width = 32;
        _selectFg.height = 32;
    }

    // 没选中
    public void Rest() {
        _selectFg.spriteName = "Icon_Quan_54x54";
        _selectFg.color = UIManager.A1;
        _selectFg.width = 36;
        _selectFg.height = 36;
    }
    #endregion
}
