/*
 * Turns a foreground object on or off to show or clear a button's selected look.
 */
using UnityEngine;

public class ShowHideFgBtn : MonoBehaviour
{
    [SerializeField]
    private GameObject _selectFg;

    public void Select()
    {
        _selectFg.SetActive(true);
    }

    public void Rest()
    {
        _selectFg.SetActive(false);
    }
}
