/*
 * Area levels with explicit values: City is 1, Area is 2; zero is unnamed.
 */
namespace com.sytelor
{
    public enum AreaType
    {
        City=1,
        Area = 2
    }
}
