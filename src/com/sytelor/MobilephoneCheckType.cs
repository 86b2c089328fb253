/*
 * Three phone-number check purposes, register, revise and retrieve, numbered 0 to 2.
 */
namespace com.sytelor
{
    public enum MobilephoneCheckType
    {
        register,
        revise,
        retrieve
    }
}
