// Stand-in for Unity's EventSystems: pointer events raised from Input on the objects hit by raycasters.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public partial class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { currentEventSystem = eventSystem; }
        public EventSystem currentEventSystem { get; }
        public bool used { get; private set; }
        public void Use() { used = true; }
        public GameObject selectedObject { get; set; }
    }

    public partial struct RaycastResult
    {
        public GameObject gameObject { get; set; }
        public float distance;
        public Vector3 worldPosition, worldNormal;
        public Vector2 screenPosition;
        public bool isValid { get { return gameObject != null; } }
    }

    public partial class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public int pointerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public float clickTime { get; set; }
        public int clickCount { get; set; }
        public bool dragging { get; set; }
        public bool eligibleForClick { get; set; }
        public InputButton button { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
    }

    public abstract partial class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }
    public abstract partial class BaseInputModule : UIBehaviour { }
    public partial class StandaloneInputModule : BaseInputModule { }
    public abstract partial class BaseRaycaster : UIBehaviour
    {
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
    }

    // Hits on the colliders seen by the camera it sits on.
    public partial class PhysicsRaycaster : BaseRaycaster
    {
        public int eventMask { get; set; } = -1;
        public Camera eventCamera { get { return GetComponent<Camera>(); } }
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Camera cam = eventCamera;
            if (cam == null) return;
            Ray ray = cam.ScreenPointToRay(eventData.position);
            foreach (RaycastHit h in Physics.RaycastAll(ray, cam.farClipPlane, cam.cullingMask & eventMask))
                if (h.collider != null)
                    resultAppendList.Add(new RaycastResult { gameObject = h.collider.gameObject, distance = h.distance, worldPosition = h.point, worldNormal = h.normal, screenPosition = eventData.position });
        }
    }

    public partial class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject { get; private set; }
        public GameObject firstSelectedGameObject { get; set; }
        public int pixelDragThreshold { get; set; } = 10;
        public bool sendNavigationEvents { get; set; } = true;
        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer) { currentSelectedGameObject = selected; }
        public bool IsPointerOverGameObject() { return IsPointerOverGameObject(-1); }
        public bool IsPointerOverGameObject(int pointerId) { return m_Pointer != null && m_Pointer.pointerEnter != null; }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (BaseRaycaster r in FindObjectsOfType<BaseRaycaster>()) if (r.IsActive()) r.Raycast(eventData, raycastResults);
            raycastResults.Sort((a, b) => a.distance.CompareTo(b.distance));
        }

        protected virtual void OnEnable() { if (current == null) current = this; }
        protected virtual void OnDisable() { if (current == this) current = null; }

        PointerEventData m_Pointer;
        readonly List<RaycastResult> m_Hits = new List<RaycastResult>();

        // The first finger (or the left mouse button) as a pointer: down, drag and up go to the handlers on the object hit.
        protected virtual void Update()
        {
            if (current != this) return;
            bool touch = Input.touchCount > 0;
            Vector2 pos = touch ? Input.GetTouch(0).position : (Vector2)Input.mousePosition;
            bool pressed = touch ? Input.GetTouch(0).phase != TouchPhase.Ended && Input.GetTouch(0).phase != TouchPhase.Canceled : Input.GetMouseButton(0);
            if (m_Pointer == null && pressed)
            {
                m_Pointer = new PointerEventData(this) { position = pos, pressPosition = pos, eligibleForClick = true, clickTime = Time.unscaledTime };
                RaycastAll(m_Pointer, m_Hits);
                GameObject hit = m_Hits.Count > 0 ? m_Hits[0].gameObject : null;
                if (m_Hits.Count > 0) { m_Pointer.pointerCurrentRaycast = m_Hits[0]; m_Pointer.pointerPressRaycast = m_Hits[0]; }
                m_Pointer.pointerEnter = hit;
                m_Pointer.pointerPress = ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(hit, m_Pointer, (h, d) => h.OnPointerDown(d)) ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(hit);
                m_Pointer.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(hit);
                return;
            }
            if (m_Pointer == null) return;
            m_Pointer.delta = pos - m_Pointer.position;
            m_Pointer.position = pos;
            if (pressed)
            {
                if (m_Pointer.pointerDrag == null) return;
                if (!m_Pointer.dragging && (pos - m_Pointer.pressPosition).sqrMagnitude >= pixelDragThreshold * pixelDragThreshold)
                {
                    m_Pointer.dragging = true;
                    m_Pointer.eligibleForClick = false;
                    ExecuteEvents.Execute<IBeginDragHandler>(m_Pointer.pointerDrag, m_Pointer, (h, d) => h.OnBeginDrag(d));
                }
                if (m_Pointer.dragging && m_Pointer.delta != Vector2.zero) ExecuteEvents.Execute<IDragHandler>(m_Pointer.pointerDrag, m_Pointer, (h, d) => h.OnDrag(d));
                return;
            }
            ExecuteEvents.Execute<IPointerUpHandler>(m_Pointer.pointerPress, m_Pointer, (h, d) => h.OnPointerUp(d));
            if (m_Pointer.eligibleForClick) { m_Pointer.clickCount = 1; ExecuteEvents.Execute<IPointerClickHandler>(m_Pointer.pointerPress, m_Pointer, (h, d) => h.OnPointerClick(d)); }
            if (m_Pointer.dragging) ExecuteEvents.Execute<IEndDragHandler>(m_Pointer.pointerDrag, m_Pointer, (h, d) => h.OnEndDrag(d));
            m_Pointer = null;
        }
    }

    public static partial class ExecuteEvents
    {
        public static bool Execute<T>(GameObject target, BaseEventData eventData, Action<T, PointerEventData> functor) where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy) return false;
            bool any = false;
            foreach (Component c in target.GetComponents<Component>())
                if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled)) { functor(h, (PointerEventData)eventData); any = true; }
            return any;
        }
        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (Transform t = root != null ? root.transform : null; t != null; t = t.parent)
                if (t.GetComponent<T>() != null) return t.gameObject;
            return null;
        }
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, Action<T, PointerEventData> functor) where T : IEventSystemHandler
        {
            for (Transform t = root != null ? root.transform : null; t != null; t = t.parent)
                if (Execute(t.gameObject, eventData, functor)) return t.gameObject;
            return null;
        }
    }
}
