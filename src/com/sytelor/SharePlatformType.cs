/*
 * Share destinations: five implicit values, from OfficialWebsite at 0 to LocalAlbum at 4.
 */
namespace com.sytelor
{
    public enum SharePlatformType
    {
        OfficialWebsite,
        QQFriend,          //QQ好友
        WechatFriend,      //微信好友
        WechatMoment,      //微信朋友圈
        LocalAlbum,        //本地相册
    }
}
