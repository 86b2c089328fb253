// Stand-in for Unity's EventSystems: drags of the first finger (or the mouse) go to the handlers on the collider hit.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public partial class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { currentEventSystem = eventSystem; }
        public EventSystem currentEventSystem { get; }
    }

    public partial class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public bool dragging { get; set; }
        public GameObject pointerDrag { get; set; }
    }

    public partial class StandaloneInputModule : MonoBehaviour { }

    // Hits on the colliders seen by the camera it sits on.
    public partial class PhysicsRaycaster : MonoBehaviour
    {
        internal GameObject Raycast(Vector2 position, out float distance)
        {
            distance = float.PositiveInfinity;
            Camera cam = GetComponent<Camera>();
            if (cam == null || !isActiveAndEnabled) return null;
            RaycastHit hit;
            if (!Physics.Raycast(cam.ScreenPointToRay(position), out hit, cam.farClipPlane, cam.cullingMask) || hit.collider == null) return null;
            distance = hit.distance;
            return hit.collider.gameObject;
        }
    }

    public partial class EventSystem : MonoBehaviour
    {
        const float DragThreshold = 10f;
        static readonly List<EventSystem> s_Systems = new List<EventSystem>();
        PointerEventData m_Pointer;

        void OnEnable() { s_Systems.Add(this); }
        void OnDisable() { s_Systems.Remove(this); m_Pointer = null; }

        void Update()
        {
            if (s_Systems.Count == 0 || s_Systems[0] != this) return;
            bool touch = Input.touchCount > 0;
            Vector2 pos = touch ? Input.GetTouch(0).position : (Vector2)Input.mousePosition;
            bool pressed = touch ? Input.GetTouch(0).phase != TouchPhase.Ended && Input.GetTouch(0).phase != TouchPhase.Canceled : Input.GetMouseButton(0);
            if (m_Pointer == null)
            {
                if (pressed) m_Pointer = new PointerEventData(this) { position = pos, pressPosition = pos, pointerDrag = Handler<IDragHandler>(Hit(pos)) };
                return;
            }
            m_Pointer.delta = pos - m_Pointer.position;
            m_Pointer.position = pos;
            GameObject target = m_Pointer.pointerDrag;
            if (target == null) { if (!pressed) m_Pointer = null; return; }
            if (pressed && !m_Pointer.dragging && (pos - m_Pointer.pressPosition).sqrMagnitude >= DragThreshold * DragThreshold)
            {
                m_Pointer.dragging = true;
                foreach (IBeginDragHandler h in target.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(m_Pointer);
            }
            if (pressed && m_Pointer.dragging && m_Pointer.delta != Vector2.zero)
                foreach (IDragHandler h in target.GetComponents<IDragHandler>()) h.OnDrag(m_Pointer);
            if (!pressed)
            {
                if (m_Pointer.dragging) foreach (IEndDragHandler h in target.GetComponents<IEndDragHandler>()) h.OnEndDrag(m_Pointer);
                m_Pointer = null;
            }
        }

        static GameObject Hit(Vector2 pos)
        {
            GameObject best = null;
            float bestDistance = float.PositiveInfinity;
            foreach (PhysicsRaycaster r in FindObjectsOfType<PhysicsRaycaster>())
            {
                GameObject g = r.Raycast(pos, out float d);
                if (g != null && d < bestDistance) { best = g; bestDistance = d; }
            }
            return best;
        }

        static GameObject Handler<T>(GameObject hit)
        {
            for (Transform t = hit != null ? hit.transform : null; t != null; t = t.parent)
                if (t.GetComponent<T>() != null) return t.gameObject;
            return null;
        }
    }
}
