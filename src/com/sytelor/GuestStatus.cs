/*
 * Guest states: None is 0, and the named states take values 1 to 3.
 */
namespace com.sytelor
{
    public enum GuestStatus
    {
        None = 0,
        invite = 1,//已邀请
        experience = 2,    //体验中
        Invalid = 3//已失效
    }
}
