/*
 * Exposes a room scene code set in the Inspector and, on Start, activates the child named "Name"
 * if one exists.
 */
using UnityEngine;

public class HotSpotInfo : MonoBehaviour
{
    [SerializeField]
    private string _roomSceneCode;

    public string RoomSceneCode
    {
        get
        {
            return _roomSceneCode;
        }
    }

    void Start()
    {
        Transform nameTransform = transform.Find("Name");

        if(null != nameTransform)
        {
            nameTransform.gameObject.SetActive(true);
        }
    }
}
