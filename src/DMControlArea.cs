using UnityEngine;
using UnityEngine.EventSystems;
using com.sytelor;

/// <summary>
/// Sits on each control area of a hand-drawn patch (the children of its Control root): a drag on
/// it is turned into the patch's plane as DMGenerator does for a move, and the step in the patch's
/// local units goes to the corner or side that _controlPointType names.
/// </summary>
public class DMControlArea : MonoBehaviour, IDragHandler, IBeginDragHandler
{
    [SerializeField]
    private DMGenerator.ControlPointType _controlPointType = DMGenerator.ControlPointType.None;

    private DMGenerator _generator;
    private Vector3 _targetPosInScreenSpace;
    private Vector3 _lastLocalPos;

    private void Start()
    {
        _generator = GetComponentInParent<DMGenerator>();
    }

    #region IDrag
    public void OnBeginDrag(PointerEventData eventData)
    {
        _targetPosInScreenSpace = Camera.main.WorldToScreenPoint(_generator.transform.position);
        // Taken from where the finger went down, so the part of the drag before it started counts too.
        _lastLocalPos = ToLocal(eventData.pressPosition);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!_generator.EnableControl || Singleton<MeshManager>.Instance._isRotate)
            return;

        Vector2 delta = ToLocal(eventData.position) - _lastLocalPos;
        switch (_controlPointType)
        {
            case DMGenerator.ControlPointType.TopLeft:
                _generator.OnDragTopLeftCorner(delta);
                break;
            case DMGenerator.ControlPointType.TopRight:
                _generator.OnDragTopRightCorner(delta);
                break;
            case DMGenerator.ControlPointType.BottomRight:
                _generator.OnDragBottomRightCorner(delta);
                break;
            case DMGenerator.ControlPointType.BottomLeft:
                _generator.OnDragBottomLeftCorner(delta);
                break;
            case DMGenerator.ControlPointType.Left:
                _generator.OnDragLeftSide(delta);
                break;
            case DMGenerator.ControlPointType.Right:
                _generator.OnDragRightSide(delta);
                break;
            case DMGenerator.ControlPointType.Up:
                _generator.OnDragUpSide(delta);
                break;
            case DMGenerator.ControlPointType.Down:
                _generator.OnDragDownSide(delta);
                break;
        }

        // A resize moves the patch's pivot to its new centre, so the pointer is measured again from there.
        _lastLocalPos = ToLocal(eventData.position);
    }
    #endregion // IDrag

    /// <summary>
    /// A screen position at the patch's screen depth, in the patch's local units with z dropped.
    /// </summary>
    private Vector3 ToLocal(Vector2 screenPos)
    {
        Vector3 world = Camera.main.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, _targetPosInScreenSpace.z));
        Vector3 localPos = _generator.transform.InverseTransformPoint(world);
        return new Vector3(localPos.x, localPos.y, 0);
    }
}
