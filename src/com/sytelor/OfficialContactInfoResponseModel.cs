/*
 * Official contact details from the server: phone number, WeChat number, website, app download,
 * printer driver and admin login values. OpenUrl passes website_url to NativeManager.OpenURL
 * rather than to the in-app web view the news items use. CallPhone dials contact_number.
 */
using UnityEngine;

using LitJson;



namespace com.sytelor
{
    /// <summary>获取官方联系方式</summary>
    public class OfficialContactInfoResponseModel : ResponseModel
    {
        public string contact_number;
        public string wechat_number;
        public string website_url;
        public string app_download;
        public string qrcode_printer_driver;
        public string admin_login;

        public OfficialContactInfoResponseModel() { }

        /* ------------------------------------------------------------ */

        /// <summary>打开连接</summary>
        public void OpenUrl()
        {
            NativeManager.OpenURL(website_url);
        }

        /// <summary>拨打电话</summary>
        public void CallPhone()
        {
            NativeManager.CallPhone(contact_number);
        }
    }
}
