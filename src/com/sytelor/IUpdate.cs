/*
 * Contract for objects that are updated with a float deltaTime by a driving loop.
 */
namespace com.sytelor
{
    public interface IUpdate
    {
        void OnUpdate(float deltaTime);
    }
}
