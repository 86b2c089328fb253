/*
 * Guest block on the My page. Open and Close toggle its logo object, SetWidth sizes it, and its
 * buttons lead to login or registration.
 */
using UnityEngine;

public class Tourists : MonoBehaviour
{

    [SerializeField] private GameObject _menberLogin;

    [SerializeField] private GameObject _registered;

    [Header("开与关UI"),SerializeField] private GameObject _touristsLogo;



    void Start()
    {
        UIEventListener.Get(_menberLogin).onClick += _OnMenberLogin;
        UIEventListener.Get(_registered).onClick += _OnRegistered;
    }

    private void _OnMenberLogin(GameObject g)
    {
        ViewManager.ShowVertical(ViewName.My_Login, UIManager.ScreenWidthRadio);
        ViewManager.Hide(ViewName.My);
        // Going back from login shows My again.
        My_Login.backAction = () => 
        {
            ViewManager.ShowVertical(ViewName.My, 1);
        };
    }

    private void _OnRegistered(GameObject g)
    {
        ViewManager.ShowVertical(ViewName.GetVerificationCode, UIManager.ScreenWidthRadio);
        // The view is shown before its instance is used, and the instance is then set to register
        // mode with My as the view to return to.
        GetVerificationCode.instance.Register();
        GetVerificationCode.instance.backView = ViewName.My;
        GetVerificationCode.instance.phoneCheckType = com.sytelor.MobilephoneCheckType.register;
    }

    public void Open()
    {
        _touristsLogo.SetActive(true);
    }

    public void Close()
    {
        _touristsLogo.SetActive(false);
    }

    public void SetWidth(int w)
    {
        _touristsLogo.GetComponent<UIWidget>().width = w;
    }

}
