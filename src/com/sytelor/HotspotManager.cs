/*
 * Keeps screen-space hotspot markers pinned to world positions. dict maps each marker Transform to
 * a world point, and on each OnUpdate call from AppManager the markers are moved over those points
 * and hidden when the point lies too far off the view direction. New hotspots are placed 10 units
 * in front of the pointer and sent through ModelInfo.AddHotSpot. Moves go through OnMoveStart,
 * which freezes repositioning, and OnMoveEnd, which stores the new point, sends it the same way
 * and resumes. Coordinates travel as invariant-culture strings in HotSpotListItem.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace com.sytelor {
    public class HotspotManager : Singleton<HotspotManager>, IUpdate {
        private Dictionary<Transform, Vector3> dict;
        private bool _isEditing;
        private bool _isEnable = true;

        public bool IsEditing {
            get {
                return _isEditing;
            }
            // Leaving edit mode re-enables repositioning, which undoes an OnMoveStart that had no
            // matching OnMoveEnd. Entering edit mode changes nothing else.
            set {
                _isEditing = value;
                if(!_isEditing) {
                    _isEnable = true;
                }
            }
        }
        public void OnUpdate(float deltaTime) {
            if(_isEnable) {
                ShowHotSpot();
            }
        }

        private void Start() {
            dict = new Dictionary<Transform, Vector3>();
            AppManager.Instance.RegisterUpdateObject(this);
        }

        private void ShowHotSpot() {
            if(dict.Count > 0) {
                foreach(KeyValuePair<Transform, Vector3> kvp in dict) {
                    // Converts the world point to screen pixels through the main camera, then to a
                    // world point for the UI camera, so the marker lands over the hotspot in the
                    // UI's space with z set to 0.
                    Vector3 screenPos = Camera.main.WorldToScreenPoint(kvp.Value);
                    Vector3 uiCamPos = UICamera.currentCamera.ScreenToWorldPoint(screenPos);
                    Transform trans = kvp.Key;
                    trans.position = new Vector3(uiCamPos.x, uiCamPos.y, 0);
                    trans.localScale = Vector3.one;

                    // The marker shows while the angle between the view direction and the hotspot
                    // is at most fieldOfView degrees. With a field of view of 60, a point 45
                    // degrees off axis shows, and a point behind the camera (near 180 degrees)
                    // hides.
                    float angle = Vector3.Angle(Camera.main.transform.forward, kvp.Value - Camera.main.transform.position);
                    bool visible = Mathf.Abs(angle) <= Camera.main.fieldOfView;
                    trans.gameObject.SetActive(visible);
                }
            }
        }

        public void AddToHotSpotDict(Transform trans, HotSpotListItem item) {
            // A transform already in dict keeps its stored position. float.Parse throws if a
            // coordinate string is null or malformed.
            if(!dict.ContainsKey(trans)) {
                // The coordinates are parsed with the invariant culture, so a decimal point is
                // read the same way whatever the device locale is.
                float x = float.Parse(item.world_position_x, CultureInfo.InvariantCulture);
                float y = float.Parse(item.world_position_y, CultureInfo.InvariantCulture);
                float z = float.Parse(item.world_position_z, CultureInfo.InvariantCulture);
                dict.Add(trans, new Vector3(x, y, z));
            }
        }

        public void RemoveToHotSpotDict(Transform trans) {
            if(dict.ContainsKey(trans)) {
                dict.Remove(trans);
            }
        }

        public void Clear() {
            dict.Clear();
        }

        public Vector3 SpawnWorldPosition() {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            Vector3 spawn_position = ray.origin + ray.direction * 10;
            return spawn_position;
        }

        public void Add(HotSpotType type, Transform trans, System.Action<bool, HotSpotListItem> callback) {
            if(callback == null)
                return;
            Vector3 world_position = SpawnWorldPosition();
            if(!dict.ContainsKey(trans)) {
                dict.Add(trans, world_position);
            }
            HotSpotListItem item = new HotSpotListItem(type, world_position);                   
            // The marker's position is stored before the request, so it tracks at once. On failure
            // the callback gets an empty HotSpotListItem while the entry stays in dict.
            ModelInfo.AddHotSpot(delegate (KeyValuePair<bool, HotSpotAddResponseModel> kvp) {
                if(kvp.Key) {
                    callback.Invoke(true, kvp.Value.item);
                } else {
                    callback.Invoke(false, new HotSpotListItem());
                }
            }, item);            
        }

        public void OnMoveStart() {
            _isEnable = false;
        }
               
        public void OnMoveEnd(HotSpotListItem item, Transform trans, System.Action<bool, HotSpotListItem> callback) {
            if(callback == null)
                return;
            Vector3 world_position = SpawnWorldPosition();
            if(dict.ContainsKey(trans)) {
                dict[trans] = world_position;
            }
            item.world_position_x = world_position.x.ToString(CultureInfo.InvariantCulture);
            item.world_position_y = world_position.y.ToString(CultureInfo.InvariantCulture);
            item.world_position_z = world_position.z.ToString(CultureInfo.InvariantCulture);
            ModelInfo.AddHotSpot(delegate (KeyValuePair<bool, HotSpotAddResponseModel> kvp) {
                if(kvp.Key) {
                    callback.Invoke(true, kvp.Value.item);
                } else {
                    callback.Invoke(false, new HotSpotListItem());
                }
            }, item);
            // Repositioning resumes right away, without waiting for the AddHotSpot response.
            _isEnable = true;
        }
    }
}
