/*
 * Fills the about panel with the app version and the official contact number fetched from the
 * server, and wires the call and open-site buttons. Start caches the fetched contact model in
 * _model; each click handler uses it when present and otherwise fetches again, falling back to a
 * fixed prompt or a fixed site address when that fetch fails.
 */
using UnityEngine;

public class Ipad_AboutView : MonoBehaviour {

    [SerializeField]
    UILabel _version;

    [SerializeField]
    UILabel _phone;
    [SerializeField]
    GameObject _call;
    [SerializeField]
    GameObject _openUrl;

    /// <summary>
    /// Stays null until the first successful fetch; both click handlers test it to decide whether
    /// to fetch again.
    /// </summary>
    com.sytelor.OfficialContactInfoResponseModel _model;
	// Use this for initialization
	void Start () {
        _version.text = "版本号：v" + Application.version;
        //从服务器获取官方的信息
        com.sytelor.ModelInfo.GetOfficialInfo(delegate (System.Collections.Generic.KeyValuePair<bool, com.sytelor.OfficialContactInfoResponseModel> kv) 
        {
            if (kv.Key)
            {
                _model = kv.Value;
                // On failure the phone label keeps the text it had in the scene.
                _phone.text = kv.Value.contact_number;
            }
        }, false);
        UIEventListener.Get(_call).onClick += _OnCall;//拨打
        UIEventListener.Get(_openUrl).onClick += _OnOpenUrl;//打开网址
	}

    void _OnCall(GameObject g)
    {
        if (null != _model)
        {
            _model.CallPhone();
        }
        else
        {
            // Covers a click before the Start request has answered or after it failed; this result
            // is used once and not stored in _model.
            com.sytelor.ModelInfo.GetOfficialInfo(delegate (System.Collections.Generic.KeyValuePair<bool, com.sytelor.OfficialContactInfoResponseModel> kv)
            {
                if (kv.Key)
                {
                    kv.Value.CallPhone();
                }
                else
                {
                    PopupManager.Prompt("请拨打买砖宝官方联系电话:000-55501234");
                }
            }, false);
        }
    }

    void _OnOpenUrl(GameObject g)
    {
        if (null != _model)
        {
            _model.OpenUrl();
        }
        else
        {
            com.sytelor.ModelInfo.GetOfficialInfo(delegate (System.Collections.Generic.KeyValuePair<bool, com.sytelor.OfficialContactInfoResponseModel> kv)
            {
                if (kv.Key)
                {
                    kv.Value.OpenUrl();
                }
                else
                {
                    Application.OpenURL(@"http://www.official-site.example/");
                }
            }, false);
        }
    }
}
