/*
 * Defines the store login request, built from a token, a store id and the mobile-platform flag,
 * and a response whose fields mirror the returned JSON. The response helpers read expires_in as a
 * date through DateTimeUtility and user_type as a numeric code string.
 */
using System;

namespace com.sytelor
{
    public class ExperienceStoreLoginRequestModel : RequestModel
    {
        public string access_token;
        public string id;
        public bool is_mobile;

        public ExperienceStoreLoginRequestModel(TokenResponseModel token, string id)
        {
            access_token = token.access_token;
            this.id = id;
            is_mobile = UnityEngine.Application.isMobilePlatform;
        }
    }

    public class ExperienceStoreLoginResponseModel : ResponseModel
    {
        public string user_id;
        public string user_type;
        public string store_id;
        public string user_name;        
        public string access_token;
        public string refresh_token;
        public string phone_number;
        public string expires_in;

        public ExperienceStoreLoginResponseModel() { }

        public bool IsExpire()
        {
            // Returns true once the local clock is past the converted expiry. Equal times count as
            // not expired.
            return DateTime.Compare(DateTime.Now, DateTimeUtility.ConvertToDateTime(expires_in)) > 0 ? true : false;
        }

        public bool IsPrimaryAccount()
        {
            // user_type codes are compared as strings: 0 is primary, 1 is child and 2 is tryout.
            // Any other value makes all three helpers return false.
            return user_type.Equals("0") ? true : false;
        }

        public bool IsChildAccount()
        {
            return user_type.Equals("1") ? true : false;
        }

        public bool IsTryoutAccount()
        {
            return user_type.Equals("2") ? true : false;
        }
    }
}
