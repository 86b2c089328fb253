/// <summary>
/// 获取验证码类型
/// </summary>
public enum GetCodeType
{
    /// <summary>
    /// none is zero and the default; the other four each pair a screen with a purpose.
    /// </summary>
    none,
    persoCentRestPassw,//个人中心重置密码
    loginRestPassw,    //登录界面重置密码
    myViewRegistered,  //我的界面手机注册
    loginRegistered,   //登录界面手机注册
}
