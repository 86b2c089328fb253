/// <summary>
/// 账号类型
/// </summary>
namespace com.sytelor
{
    public enum AccountType
    {
        /// <summary>
        /// Numbers are explicit; default zero means Main, not an unset account.
        /// </summary>
        Main = 0,   //主账号
        Child = 1,  //子账号
        Tryout = 2  //试用账号
    }
}
