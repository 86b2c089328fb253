/*
 * Hotspot kinds; Navigation is 0, so Furniture implicitly takes the value 1.
 */
namespace com.sytelor
{
    public enum HotSpotType
    {
        Navigation = 0, //导航热点
        Furniture//家具
    }
}
