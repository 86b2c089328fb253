/*
 * Fills a profile header with the account's name, membership type badge and expiry date, all
 * fetched through ModelManager. Start hides the three labels, then asks for the user name through
 * a callback and sets the type directly; each label is shown again only when its data arrives. The
 * type label's layout depends on the account type and on the name label's width, so its anchors
 * are reset after both the name and the type change.
 */
using UnityEngine;
using com.sytelor;
//个人主页用户账户状态显示
public class AccountInfo : MonoBehaviour
{
    [SerializeField]
    private UITexture _image;
    [SerializeField]
    private UILabel _name;
    [SerializeField]
    private UILabel _type;
    [SerializeField]
    private UILabel _time;

    Transform _mTypeTrans;
    /// <summary>
    /// Lazily caches the type label's transform on first access; it reads _type, so only use it
    /// after _type has been checked for null.
    /// </summary>
    Transform _typeTrans
    {
        get
        {
            if (null == _mTypeTrans)
            {
                _mTypeTrans = _type.transform;
            }
            return _mTypeTrans;
        }
    }

    // Use this for initialization
    void Start()
    {
        Debug.Log("在这里设置用户信息");
        // Each label is optional in the inspector; hiding them here keeps anything stale from
        // showing before the callbacks fill them in.
        if (null != _name)
        {
            _name.gameObject.SetActive(false);
        }
        if (null != _type)
        {
            _type.gameObject.SetActive(false);
        }
        if (null != _time)
        {
            _time.gameObject.SetActive(false);
        }

        // The name arrives through a callback, so _SetName may run after _SetType has already
        // placed the type label.
        ModelManager.OnGetAccountUserName(name =>
        {
            _SetName(name);
        });
        _SetType(ModelManager.OnGetAccountType());
    }

    void _SetImage(Texture2D tex)
    {         
        if (null == tex) return;
        _image.mainTexture = tex;
        _image.SetSize(128);
    }

    void _SetName(string name)
    {
        _name.gameObject.SetActive(true);
        _name.text = name;

        // Tryout accounts have their type label detached from its anchors and moved to a fixed
        // spot, so re-anchoring it here would undo that.
        if (ModelManager.OnGetAccountType() == AccountType.Tryout)
        {
            return;
        }

        _Type_RestAnchor();
    }

    void _SetType(AccountType type)
    {
        // With no type label, the expiry date is still requested, so a layout that has only a time
        // label still works.
        if (null == _type)
        {
            if (null != _time)
            {
                ModelManager.OnGetAccountEndTime(str => _SetTime(true, "到期日：" + str));
            }
            return;
        }
        _type.gameObject.SetActive(true);

        switch (type)
        {
            case AccountType.Tryout:
                // Clearing all four anchor targets stops ResetAnchors from pulling the label away
                // from the fixed position set below.
                _type.leftAnchor.target = null;
                _type.rightAnchor.target = null;
                _type.bottomAnchor.target = null;
                _type.topAnchor.target = null;
                _type.text = "普通会员";
                _typeTrans.localPosition = new Vector3(-329, -45);
                if (null != _time)
                {
                    _SetTime(false);
                }
                break;
            case AccountType.Child:
                _type.text = "子账号";
                // Places the badge 36 units past the name label's width; for example, a name at x
                // = -200 with width 120 gives x = -44.
                _typeTrans.localPosition = new Vector3(_name.transform.localPosition.x + _name.width + 36, 26);
                if (null != _time)
                {
                    ModelManager.OnGetAccountEndTime(str => _SetTime(true, "到期日：" + str));
                }
                Debug.Log("pos : " + _name.transform.localPosition.x + "  " + _name.width + 36);
                break;
            case AccountType.Main:
                // The level text comes from a callback; when it arrives, the label and the sprite
                // on its first child are re-anchored to the new text.
                ModelManager.OnGetAccountLevel(str =>
                    {
                        _type.text = str;
                        _type.ResetAnchors();
                        _typeTrans.GetChild(0).GetComponent<UISprite>().ResetAnchors();
                    });
                _typeTrans.localPosition = new Vector3(_name.transform.localPosition.x + _name.width + 36, 26);
                if (null != _time)
                {
                    ModelManager.OnGetAccountEndTime(str => _SetTime(true, "到期日：" + str));
                }
                break;
        }

        _typeTrans.GetChild(0).GetComponent<UISprite>().ResetAnchors();
        _Type_RestAnchor();
    }

    /// <summary>
    /// The time text defaults to empty and is ignored when hiding.
    /// </summary>
    void _SetTime(bool show, string time = "")
    {
        if (show)
        {
            _time.gameObject.SetActive(true);
            _time.text = time;
        }
        else
        {
            _time.gameObject.SetActive(false);
            return;
        }
    }

    void _Type_RestAnchor()
    {
        if (null != _type)
        {
            _type.ResetAnchors();
        }
    }
}
