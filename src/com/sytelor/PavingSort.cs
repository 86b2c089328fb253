/*
 * Paving layout categories numbered 0 to 3: single, double, more and flower.
 */
namespace com.sytelor
{
    public enum PavingSort
    {
        Single,
        Double,
        More,
        Flower
    }
}
