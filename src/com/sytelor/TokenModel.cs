/*
 * Login token models. TokenRequestModel has two forms: a password grant (username, hashed
 * password, device id, mobile flag) and a refresh-token grant. TokenResponseModel holds the
 * returned session, with helpers that read account type, expiry, end dates and membership level.
 * VisitortryoutRequestModel asks for a visitor trial account using the hashed fixed key. The other
 * request models read access_token and IsTryoutAccount from the response, so its fields drive
 * their anonymous-or-token choice.
 */
using UnityEngine;

namespace com.sytelor
{
    public class TokenRequestModel : RequestModel
    {
        public string grant_type; //授权类型：密码模式
        public string username; //门店登录账号
        public string password; //登录密码
        public string refresh_token; //刷新令牌
        public string series; //设备SN码机
        public bool is_mobile; //登录终端机

        /// <summary>
        /// 生成登录的令牌
        /// </summary>
        /// <param name="name"></param>
        /// <param name="pwd"></param>
		public TokenRequestModel(string name, string pwd)
        {
            this.grant_type = "password";
            this.username = name;
            // An empty password is sent as null instead of being hashed; otherwise it goes through
            // CryptographyUtility.EncryptMD5.
            this.password = string.IsNullOrEmpty(pwd) ? null : CryptographyUtility.EncryptMD5(pwd);
            // Unity's device identifier, sent as the series field.
            this.series = SystemInfo.deviceUniqueIdentifier;
            this.is_mobile = Application.isMobilePlatform;
        }
        /// <summary>
        /// 刷新令牌
        /// </summary>
        /// <param name="token"></param>
        public TokenRequestModel(TokenResponseModel token)
        {
            // The refresh form sends only grant_type, refresh_token and is_mobile; username,
            // password and series stay null.
            this.grant_type = "refresh_token";
            this.refresh_token = token.refresh_token;
            this.is_mobile = Application.isMobilePlatform;
        }

        /// <summary>
        /// Leaves every field at its default.
        /// </summary>
        public TokenRequestModel()
        {

        }
    } // class TokenRequestModel End

    /// <summary>
    /// The session returned by login or refresh. Both expiry checks treat expires_in as a point in
    /// time, not a duration.
    /// </summary>
    public class TokenResponseModel : ResponseModel
    {
        public string user_id; // 用户编号
        public string user_type;
        public bool user_tryout_status; // 体验账号是否体验 true:是 false:不是
        public string store_id; // 门店编号
        public string user_name;
        public string access_token;//认证key
        public string refresh_token;//刷新令牌
        public string phone_number;
        public string expires_in;
        public string grade_id; // 等级
        public string store_end_time; // 会员结束时间，如果为null表示为公司体验账号，无会员信息
        public string tryout_end_time; // 体验账号体验结束时间 只针对账号类型为体验账号

        public TokenResponseModel()
        {
        }
        /// <summary>
        /// 是否是门店账号
        /// </summary>
        /// <returns></returns>
        public bool IsPrimaryAccount()
        {
            // user_type "0" is primary, "1" is child and "2" is trial. Each of these checks calls
            // Equals on user_type, so a null user_type throws NullReferenceException.
            return user_type.Equals("0") ? true : false;
        }

        /// <summary>
        /// 是否是门店子账号
        /// </summary>
        /// <returns></returns>
        public bool IsChildAccount()
        {
            return user_type.Equals("1") ? true : false;
        }

        /// <summary>
        /// 是否是门店体验账号
        /// </summary>
        /// <returns></returns>
        public bool IsTryoutAccount()
        {
            return user_type.Equals("2") ? true : false;
        }

        public bool IsExpire()
        {
            // Compares local DateTime.Now with expires_in as converted by
            // DateTimeUtility.ConvertToDateTime. The result is true when now is at or after that
            // time; equal times give 0 and count as expired.
            int result = System.DateTime.Compare(System.DateTime.Now, DateTimeUtility.ConvertToDateTime(expires_in));
            Debug.Log(System.DateTime.Now);
            Debug.Log(DateTimeUtility.ConvertToDateTime(expires_in));
            Debug.Log(result);
            return result < 0 ? false : true;
        }

        public void CheckExpire(System.Action<bool> callback)
        {
            if (callback == null)
            {
                return;
            }

            // Uses the server's time from ModelInfo.GetServerTime rather than DateTime.Now. If
            // that call fails, the callback gets false (not expired).
            ModelInfo.GetServerTime((kvp) =>
            {
                if (!kvp.Key)
                {
                    callback(false);
                }
                else
                {
                    // Both values are parsed with int.Parse, which throws on non-integer text or
                    // values above Int32.MaxValue. The comparison is strict: server_time
                    // 1700000100 against expires_in 1700000000 gives true, while equal values give
                    // false, unlike IsExpire.
                    bool result = int.Parse(kvp.Value.server_time) > int.Parse(expires_in) ? true : false;
                    callback(result);
                }
            });
        }

        public string GetEndTime()
        {
            return DateTimeUtility.ConvertToUniversalTime(store_end_time, false);
        }

        public string GetTryoutEndTime()
        {
            return DateTimeUtility.ConvertToUniversalTime(tryout_end_time, false);
        }

        public bool GetTryoutState()
        {
            return user_tryout_status;
        }

        public string GetAccountLevel()
        {
            // Starts at the first level name, so grade "1", null and any unknown grade all give
            // the same text.
            string result = "体验会员";
            switch (grade_id)
            {
                case "1":
                    result = "体验会员";
                    break;
                case "2":
                    result = "白银会员";
                    break;
                case "3":
                    result = "黄金会员";
                    break;
                case "4":
                    result = "钻石会员";
                    break;
                case "5":
                    result = "至尊会员";
                    break;
                default:
                    break;
            }

            return result;
        }

        public string GetName()
        {
            return user_name;
        }
    } // TokenResponseModel End

    public class VisitortryoutRequestModel : RequestModel
    {
        public string identifying_code; // 标识码必传(认证key)
        public bool is_mobile; // 登录终端机true:手机平板，false:PC

        /// <summary>
        /// 访客体验账号
        /// </summary>
        public VisitortryoutRequestModel()
        {
            identifying_code = CryptographyUtility.EncryptMD5("IDENTIFYING_KEY_PLACEHOLDER");
            // Application.isMobilePlatform is true on phones and tablets, matching the field note.
            is_mobile = Application.isMobilePlatform;
        }
    }
}
