/*
 * Scene kinds: RoomScene is explicitly 0, and HouseScene follows as 1.
 */
namespace com.sytelor
{
    public enum SceneType
    {
        RoomScene = 0,  //使用室内场景
        HouseScene      //使用室外场景
    }
}
