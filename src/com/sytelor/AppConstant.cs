/*
 * Shared string constants: an app identifier, two grant type strings, Chinese message texts shown
 * to the user, and three one-digit code strings.
 */
namespace com.sytelor
{
	public class AppConstant
	{
		public const string cAppIdentifier = "YOUR_APP_IDENTIFIER";  //标识符(区分用户)

		public const string Grant_Password = "password";

		public const string Grant_Refresh = "refresh_token";

        public const string IKonw = "知道了";

        public const string NeedNetwork = "您所使用的账号级别需要联网使用，请先连接网络！";

        public const string AccountOrPassworkNotCorrect = "账号或密码不正确";

        public const string IPad = "1";

        public const string Phone_Width = "2";

        public const string Phone_Height = "3";
	}
}
