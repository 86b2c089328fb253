/*
 * Fills the account panel with the user's name, membership type and, for main accounts, the expiry
 * date. The name comes back later from the store-info request. The type text is set at once from
 * the account type, except for main accounts, whose level text arrives through a callback. The
 * type label's position depends on the name label's width, so both _SetName and _SetType place it.
 * Tryout accounts hide the time label, main accounts show it once the end time arrives, and child
 * accounts leave it as it is.
 */
using com.sytelor;
using UnityEngine;

public class Ipad_AccountInfo : MonoBehaviour
{
    [SerializeField]
    UITexture _image;

    [SerializeField]
    UILabel _name;

    [SerializeField]
    UILabel _type;

    [SerializeField]
    UILabel _time;

    /// <summary>
    /// Backing cache for _typeTrans, filled from _type.transform on first read; Unity's null check
    /// also refetches it if the cached object was destroyed.
    /// </summary>
    Transform _mTypeTrans;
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

    void Start()
    {
        Debug.Log("在这里设置用户信息");
        // The callback's key is the success flag and its value the store model; on failure the
        // name label keeps its current text.
        ModelInfo.GetStoreInfo(AppConfig.IsLogined, (kv) =>
        {
            if (kv.Key)
            {
                StoreInfoResponseModel model = kv.Value;
                _SetName(model.name);
            }
        });

        // The type is applied at once while the name arrives later. _SetName repeats the label
        // anchoring and placement so it uses the final name width.
        _SetType(ModelManager.OnGetAccountType());
    }

    //设置头像
    void _SetImage(Texture2D tex)
    {
        if (null == tex)
        {
            return;
        }
        _image.mainTexture = tex;
        _image.SetSize(128);
    }

    //设置名字
    void _SetName(string name)
    {
        _name.text = name;
        if (ModelManager.OnGetAccountType() == AccountType.Tryout)
        {
            // Tryout anchors the type label by offsets that depend on the name width: a name 100
            // wide gives a left offset of 8 - 100 = -92.
            _type.leftAnchor.absolute = 8 - _name.width;
            _type.bottomAnchor.absolute = -44;
            _type.topAnchor.absolute = -20;
        }
        else if (null != _type)
        {
            // Other account types place the label 36 units past the name's right edge at height
            // 26: a name at x 10 with width 100 puts it at x 146.
            _typeTrans.localPosition = new Vector3(_name.transform.localPosition.x + _name.width + 36, 26, 0);
        }

        _Type_RestAnchor();
    }
    //设置会员类型
    void _SetType(AccountType type)
    {
        if (null == _type)
        {
            return;
        }

        // Account types not listed fall to default and leave the label unchanged.
        switch (type)
        {
            case AccountType.Tryout:
                _type.text = "普通会员";
                _typeTrans.localPosition = new Vector3(-70, 466, 0);
                _type.leftAnchor.absolute = 8- _name.width;
                _type.bottomAnchor.absolute = -44;
                _type.topAnchor.absolute = -20;
                _Type_RestAnchor();
                // The first child sprite re-reads its anchors so it follows the label's new
                // position and text.
                _typeTrans.GetChild(0).GetComponent<UISprite>().ResetAnchors();
                // Tryout accounts have no expiry, so the time label is hidden.
                _SetTime(false);
                break;
            case AccountType.Child:
                _type.text = "子账号";
                _typeTrans.localPosition = new Vector3(_name.transform.localPosition.x + _name.width + 36, 26, 0);
                _Type_RestAnchor();
                break;
            case AccountType.Main:
                ModelManager.OnGetAccountLevel((str) =>
                {
                    // The level text replaces the label only when the callback runs, after the
                    // position below has already been set.
                    _type.text = str;
                    _type.ResetAnchors();
                    _Type_RestAnchor();
                    _typeTrans.GetChild(0).GetComponent<UISprite>().ResetAnchors();
                });
                _typeTrans.localPosition = new Vector3(_name.transform.localPosition.x + _name.width + 36, 26, 0);

                ModelManager.OnGetAccountEndTime((str) =>
                {
                    // The time label becomes visible only when the end time arrives; until then it
                    // keeps its scene state.
                    _SetTime(true, "到期日：" + str);
                });
                break;
            default:
                break;
        }
    }

    void _SetTime(bool show, string time = "")
    {
        if (show)
        {
            _time.gameObject.SetActive(true);
            _time.text = time;
        }
        else
        {
            // Hiding ignores the time argument and leaves the old text in place.
            _time.gameObject.SetActive(false);
            return;
        }
    }

    void _Type_RestAnchor()
    {
    }
}
