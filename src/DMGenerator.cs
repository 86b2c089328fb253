/*
 * Builds an editable rectangle in the object's local XY plane and draws it as plane, border and
 * corner meshes, plus eight handle meshes around it, each with a collider. The four corners live
 * in _basePoints, which Init must fill before any other call. Setters change state and call
 * Refresh. Refresh rebuilds the meshes needed by the current AreaType and clears the ones it
 * doesn't need. Handle drags turn a delta into per-edge offsets and pass them to SetBasePoints,
 * which moves the pivot to the new centre and refreshes. Update widens or narrows the handles as
 * the camera distance changes.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using com.sytelor;

/// <summary>
/// Every MeshFilter assigned in the Inspector needs a MeshCollider and a MeshRenderer on its
/// object, because Refresh and the draw methods fetch them with GetComponent and use the result
/// directly.
/// </summary>
public class DMGenerator : MonoBehaviour, IDragHandler, IBeginDragHandler
{
    /// <summary>
    /// Inside this class this nested enum hides UnityEngine.TextureWrapMode. It only chooses how
    /// plane UVs are computed and never changes a texture's own wrap setting.
    /// </summary>
    public enum TextureWrapMode
    {
        Repeat,
        Clamp
    }

    /// <summary>
    /// Chooses what Refresh builds: Plane is the quad only, BDX_1 is a border with mitred corners,
    /// and BDX_2 is a border with separate corner squares; the PlaneAnd types add the quad to
    /// either border style.
    /// </summary>
    public enum AreaType
    {
        Plane,
        BDX_1,
        BDX_2,
        PlaneAndBDX_1,
        PlaneAndBDX_2,
    }

    /// <summary>
    /// EqualScaling only distinguishes the four corner values; any other value falls through to its
    /// default return.
    /// </summary>
    public enum ControlPointType
    {
        None,
        TopLeft,
        TopRight,       
        BottomRight,
        BottomLeft,
        Left,
        Right,
        Up,
        Down,
    }

    private int _index = 0;
    public int Index
    {
        get { return _index; }
        set { _index = value; }
    }

    [SerializeField]
    private AreaType _areaType = AreaType.Plane;
    public AreaType MeshAreaType
    {
        get { return _areaType; }
    }

    /// <summary>
    /// When true, corner drags keep the width-to-height ratio through EqualScaling and are clamped
    /// to MinSize; when false, the raw delta goes straight to SetBasePoints with no MinSize clamp.
    /// </summary>
    [SerializeField]
    private bool _diagonalEqualScaling = true;
    [Header("Border")]
    [SerializeField]
    private MeshFilter _borderMeshFilter = default;
    [SerializeField]
    private Texture2D _borderTexture = default;
    /// <summary>
    /// World-space size of one border texture tile. CreateBorder divides by its x, so
    /// SetBorderTexture replaces a non-positive x with 1.
    /// </summary>
    [SerializeField]
    private Vector2 _borderTextureSize = Vector2.one;
    [SerializeField]
    private float _borderWidth = 0.15f;
    public float BorderWidth { get { return _borderWidth; } }

    [Header("Plane")]
    [SerializeField]
    private TextureWrapMode _planeTextureWrapMode = TextureWrapMode.Repeat;
    [SerializeField]
    private MeshFilter _planeMeshFilter = default;
    [SerializeField]
    private Texture2D _planeTexture = default;
    [SerializeField]
    private Vector2 _planeTextureSize = Vector2.one * 0.6f;

    [Header("Corner")]
    [SerializeField]
    private MeshFilter _cornerMeshFilter = default;
    [SerializeField]
    private Texture2D _cornerTexture = default;
    [SerializeField]
    private float _cornerWidth = 0.15f;

    [SerializeField]
    private GameObject _root = default;
    [SerializeField]
    private MeshFilter _topLeftMeshFilter = default;
    [SerializeField]
    private MeshFilter _topRightMeshFilter = default;
    [SerializeField]
    private MeshFilter _bottemRightMeshFilter = default;
    [SerializeField]
    private MeshFilter _bottomLeftMeshFilter = default;
    [SerializeField]
    private MeshFilter _leftMeshFilter = default;
    [SerializeField]
    private MeshFilter _rightMeshFilter = default;
    [SerializeField]
    private MeshFilter _upMeshFilter = default;
    [SerializeField]
    private MeshFilter _downMeshFilter = default;
    [Header("Control Area")]
    [SerializeField]
    private bool _enabled = true;
    [SerializeField]
    private Texture2D _controlCornerTexture = default;
    [SerializeField]
    private Color32 _controlSideColor = new Color32(0, 181, 255, 255);
    [SerializeField]
    private float _controlAreaOffset = 0f;
    [SerializeField]
    private float _controlAreaWidth = 0.1f;

    /// <summary>
    /// The getter also gates both whole-object drag callbacks. The setter needs _root assigned,
    /// since it shows or hides the handle hierarchy with it.
    /// </summary>
    public bool EnableControl
    {
        get { return _enabled; }
        set
        {
            _enabled = value;
            _root.SetActive(_enabled);
        }
    }

    private Transform _transform;
    private MeshFilter _meshFilter = null;
    /// <summary>
    /// Corners in local space: index 0 is (+x,+y), 1 is (-x,+y), 2 is (-x,-y) and 3 is (+x,-y).
    /// After each SetBasePoints they are symmetric about the origin.
    /// </summary>
    private Vector3[] _basePoints;
    /// <summary>
    /// Holds one sign vector per corner, in the same order as _basePoints, so multiplying it by a
    /// width pushes geometry outward from that corner.
    /// </summary>
    private readonly Vector3[] _baseUnits = new Vector3[]
    {
        new Vector3(1,1), new Vector3(-1,1), new Vector3(-1,-1), new Vector3(1,-1)
    };

    /// <summary>
    /// Camera distance at which the handle width was last adjusted; ControlAreaLOD compares against
    /// it.
    /// </summary>
    private float _lastDistanceToCamera;

    /// <summary>
    /// Assumes Camera.main exists at start-up.
    /// </summary>
    private void Start()
    {
        _transform = transform;
        _meshFilter = GetComponent<MeshFilter>();

        // Pointer drag callbacks on 3D colliders only arrive when an EventSystem exists and the
        // camera has a PhysicsRaycaster, so both are created here if missing.
        if (FindObjectOfType<EventSystem>() == null)
        {
            GameObject obj = new GameObject("EventSystem", typeof(EventSystem), typeof(StandaloneInputModule));
        }

        if (Camera.main.GetComponent<PhysicsRaycaster>() == null)
        {
            Camera.main.gameObject.AddComponent<PhysicsRaycaster>();
        }

        _lastDistanceToCamera = Vector3.Distance(Camera.main.transform.position, _transform.position);
    }

    private void Update()
    {
        ControlAreaLOD();
    }

    /// <summary>
    /// Example: if the camera distance goes from 5 to 7, moveDistance is 2 and the width grows by
    /// 0.02; moving closer shrinks it, but never below 0.1.
    /// </summary>
    private void ControlAreaLOD()
    {
        if (Camera.main == null)
            return;

        float currentDistanceToCamera = Vector3.Distance(Camera.main.transform.position, _transform.position);

        float moveDistance = currentDistanceToCamera - _lastDistanceToCamera;
        // Changes of 0.1 or less are ignored and leave the reference distance untouched, so slow
        // drift adds up until it passes the threshold.
        if (Mathf.Abs(moveDistance) > 0.1f)
        {
            _controlAreaWidth += moveDistance * 0.01f;
            _lastDistanceToCamera = currentDistanceToCamera;

            if (_controlAreaWidth < 0.1f)
                _controlAreaWidth = 0.1f;

            RefreshControlArea();
        }
    }

    #region simple
    /// <summary>
    /// Example: size (2,1) gives b = (1,0.5) and corners (1,0.5), (-1,0.5), (-1,-0.5), (1,-0.5).
    /// </summary>
    public void Init(AreaType type, Vector2 size)
    {
        Vector2 b = size * 0.5f;
        _basePoints = new Vector3[]
        {
            b,
            new Vector3(-b.x, b.y),
            -b,
            new Vector3(b.x, -b.y),
        };
        _areaType = type;

        // Types that include a border get the clamped plane texture with one full copy over the
        // quad; Plane, BDX_1 and BDX_2 get the repeating one. Both are loaded from Resources by
        // name.
        switch(type)
        {
            case AreaType.PlaneAndBDX_1:
            case AreaType.PlaneAndBDX_2:
                _planeTextureWrapMode = TextureWrapMode.Clamp;
                _planeTexture = Resources.Load<Texture2D>("Plane_Clamp");
                break;
            default:
                _planeTextureWrapMode = TextureWrapMode.Repeat;
                _planeTexture = Resources.Load<Texture2D>("Plane_Repeat");
                break;
        }

        Refresh();
    }

    /// <summary>
    /// Rebuilds the corners from a new size, as Init does, but keeps the area type and textures.
    /// </summary>
    public void SetPlaneSize(Vector2 size)
    {
        Vector2 b = size * 0.5f;
        _basePoints = new Vector3[]
        {
            b,
            new Vector3(-b.x, b.y),
            -b,
            new Vector3(b.x, -b.y),
        };

        Refresh();
    }

    public void SetAreaType(AreaType type)
    {
        _areaType = type;
        Refresh();
    }


    /// <summary>
    /// Example: size (300,150) gives a tile of 0.3 x 0.15, so the border width and the corner width
    /// both become 0.15.
    /// </summary>
    public void SetBorderTexture(Texture2D texture, Vector2 size)
    {
        _borderTexture = texture;
        _borderTextureSize = size * 0.001f;
        _borderWidth = _borderTextureSize.y;
        // A zero or negative height still leaves a border strip 0.01 wide.
        if (_borderWidth < 0.01f)
        {
            _borderWidth = 0.01f;
        }
        if (size.x <= 0)
        {
            _borderTextureSize.x = 1;
        }
        // Corner squares are kept as wide as the border strips so they fill the gaps CreateBorder
        // leaves when noCorner is true.
        _cornerWidth = _borderWidth;
        
        Refresh();
    }

    public void SetCornerTexture(Texture2D texture, Vector2 size)
    {
        _cornerTexture = texture;
        // The corner width copies the current border width; the size argument does not affect the
        // mesh.
        _cornerWidth = _borderWidth;
        Refresh();
    }

    public void SetPlaneTexture(Texture2D texture, Vector2 size)
    {
        SetPlaneTexture(TextureWrapMode.Repeat, texture, size);
    }
    public void SetPlaneTexture(TextureWrapMode wrapMode, Texture2D texture, Vector2 size)
    {
        _planeTextureWrapMode = wrapMode;
        _planeTexture = texture;
        _planeTextureSize = size * 0.001f;
        // Zero or negative components become 1 because DistanceAsUV divides by them.
        if (_planeTextureSize.x <= 0)
        {
            _planeTextureSize.x = 1;
        }
        if (_planeTextureSize.y <= 0)
        {
            _planeTextureSize.y = 1;
        }

        // With Clamp the area itself is resized to exactly one texture tile. Example: size
        // (800,600) gives corners at x = ±0.4 and y = ±0.3. The existing _basePoints array is
        // written in place, so Init must have run first.
        if (wrapMode.Equals(TextureWrapMode.Clamp))
        {
            var tSize = _planeTextureSize * 0.5f;
            _basePoints[0] = new Vector3(tSize.x, tSize.y);
            _basePoints[1] = new Vector3(-tSize.x, tSize.y);
            _basePoints[2] = new Vector3(-tSize.x, -tSize.y);
            _basePoints[3] = new Vector3(tSize.x, -tSize.y);
        }

        Refresh();
    }
    #endregion // simple

    /// <summary>
    /// Smallest width or height, in local units, that the handle drag methods allow.
    /// </summary>
    private const float MinSize = 0.05f;
    /// <summary>
    /// Offset from the pointer's world point to the object's position when a drag starts, so the
    /// object keeps its grab point instead of jumping to the pointer.
    /// </summary>
    private Vector3 _offsetInWorldSpace;

    #region IDrag
    /// <summary>
    /// Nothing is recorded while controls are off or the MeshManager singleton reports rotation,
    /// and OnDrag is skipped under the same conditions.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!EnableControl || Singleton<MeshManager>.Instance._isRotate)
            return;

        Vector3 targetPos = _transform.position;
        // Its z holds the object's depth from the camera, so ScreenToWorldPoint projects the
        // pointer onto a plane at that depth.
        _targetPosInScreenSpace = Camera.main.WorldToScreenPoint(targetPos);
        Vector3 currentPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, _targetPosInScreenSpace.z);
        _offsetInWorldSpace = targetPos - Camera.main.ScreenToWorldPoint(currentPos);
    }

    private Vector3 _targetPosInScreenSpace = new Vector3();

    public void OnDrag(PointerEventData eventData)
    {
        if (!EnableControl || Singleton<MeshManager>.Instance._isRotate)
            return;

        // Only a single touch that is moving or stationary, as reported by TouchManager, moves the
        // object.
        if (!TouchManager.IsSingleTouchMoved && !TouchManager.IsSingleTouchStationary)
            return;

        Vector3 newScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, _targetPosInScreenSpace.z);
        Vector3 newWorldSpace = Camera.main.ScreenToWorldPoint(newScreenSpace) + _offsetInWorldSpace;

        // The point is taken into local space, its z dropped and mapped back, so the object can
        // only slide within its own XY plane.
        Vector3 localPos = _transform.InverseTransformPoint(newWorldSpace);

        _transform.position = _transform.TransformPoint(new Vector3(localPos.x, localPos.y, 0));
    }
    #endregion // IDrag
    
    /// <summary>
    /// Returns an offset whose y has the drag length and whose x is that length times width/height,
    /// so the aspect ratio is kept. The x sign follows delta.x. The y sign is made equal to it for
    /// TopLeft and BottomRight and opposite for TopRight and BottomLeft, so both edges grow or
    /// shrink together. Example: inner 2x1 and delta (0.3,-0.4) give length 0.5; for TopLeft the
    /// signs differ, so the result is (1.0, 0.5).
    /// </summary>
    private Vector2 EqualScaling(Vector2 delta, ControlPointType type)
    {
        Vector2 baseSize = GetInnerSize();
        float accumDelta = Mathf.Sqrt(delta.x * delta.x + delta.y * delta.y);
        // A zero component counts as positive.
        int dirX = delta.x < 0 ? -1 : 1;
        int dirY = delta.y < 0 ? -1 : 1;
        float offsetX = dirX * (baseSize.x / baseSize.y) * accumDelta;
        float offsetY = dirY * accumDelta;

        switch(type)
        {
            case ControlPointType.TopLeft:
                if (dirX == dirY)
                    return new Vector2(offsetX, offsetY);
                break;
            case ControlPointType.TopRight:
                if (dirX != dirY)
                    return new Vector2(offsetX, offsetY);
                break;
            case ControlPointType.BottomRight:
                if (dirX == dirY)
                    return new Vector2(offsetX, offsetY);
                break;
            case ControlPointType.BottomLeft:
                if (dirX != dirY)
                    return new Vector2(offsetX, offsetY);
                break;
        }
        return new Vector2(offsetX, -offsetY);
    }

    #region IDragControlEvent
    /// <summary>
    /// Moves the positive-x edge (points 0 and 3) by offsetRight and the positive-y edge (points 0
    /// and 1) by offsetUp.
    /// </summary>
    public void OnDragTopLeftCorner(Vector2 delta)
    {
        float offsetRight = delta.x;
        float offsetUp = delta.y;

        if (_diagonalEqualScaling)
        {
            Vector2 scaled = EqualScaling(delta, ControlPointType.TopLeft);
            offsetRight = scaled.x;
            offsetUp = scaled.y;

            Vector2 innerSize = GetInnerSize();
            // The clamp sets the offset so the new size is exactly MinSize. Example: width 0.3 and
            // offset -0.4 become -0.25, leaving width 0.05. After clamping one axis, the aspect
            // ratio is no longer exact.
            if (innerSize.x + offsetRight <= MinSize)
            {
                offsetRight = MinSize - innerSize.x;
            }
            if (innerSize.y + offsetUp <= MinSize)
            {
                offsetUp = MinSize - innerSize.y;
            }
        }

        SetBasePoints(offsetRight, 0, offsetUp, 0);
    }

    /// <summary>
    /// offsetLeft moves the negative-x edge (points 1 and 2), so a positive value narrows the area;
    /// this is why the test subtracts it and the clamp is negated.
    /// </summary>
    public void OnDragTopRightCorner(Vector2 delta)
    {
        float offsetLeft = delta.x;
        float offsetUp = delta.y;

        if (_diagonalEqualScaling)
        {
            Vector2 scaled = EqualScaling(delta, ControlPointType.TopRight);
            offsetLeft = scaled.x;
            offsetUp = scaled.y;

            Vector2 innerSize = GetInnerSize();
            if (innerSize.x - offsetLeft <= MinSize)
            {
                offsetLeft = -(MinSize - innerSize.x);
            }
            if (innerSize.y + offsetUp <= MinSize)
            {
                offsetUp = MinSize - innerSize.y;
            }
        }

        SetBasePoints(0, offsetLeft, offsetUp, 0);
    }

    /// <summary>
    /// Moves the negative-x edge (points 1 and 2) and the negative-y edge (points 2 and 3);
    /// positive values on both shrink the area.
    /// </summary>
    public void OnDragBottomRightCorner(Vector2 delta)
    {
        float offsetLeft = delta.x;
        float offsetDown = delta.y;

        if (_diagonalEqualScaling)
        {
            Vector2 scaled = EqualScaling(delta, ControlPointType.BottomRight);
            offsetLeft = scaled.x;
            offsetDown = scaled.y;

            Vector2 innerSize = GetInnerSize();
            if (innerSize.x - offsetLeft <= MinSize)
            {
                offsetLeft = -(MinSize - innerSize.x);
            }
            if (innerSize.y - offsetDown <= MinSize)
            {
                offsetDown = -(MinSize - innerSize.y);
            }
        }

        SetBasePoints(0, offsetLeft, 0, offsetDown);
    }

    /// <summary>
    /// Moves the positive-x edge (points 0 and 3) and the negative-y edge (points 2 and 3).
    /// </summary>
    public void OnDragBottomLeftCorner(Vector2 delta)
    {
        float offsetRight = delta.x;
        float offsetDown = delta.y;

        if (_diagonalEqualScaling)
        {
            Vector2 scaled = EqualScaling(delta, ControlPointType.BottomLeft);
            offsetRight = scaled.x;
            offsetDown = scaled.y;

            Vector2 innerSize = GetInnerSize();
            if (innerSize.x + offsetRight <= MinSize)
            {
                offsetRight = MinSize - innerSize.x;
            }
            if (innerSize.y - offsetDown <= MinSize)
            {
                offsetDown = -(MinSize - innerSize.y);
            }
        }

        SetBasePoints(offsetRight, 0, 0, offsetDown);
    }

    /// <summary>
    /// Unlike the corner handlers, the side handlers always apply the MinSize clamp and use only
    /// the one delta component along their axis.
    /// </summary>
    public void OnDragLeftSide(Vector2 delta)
    {
        float offsetLeft = delta.x;

        Vector2 innerSize = GetInnerSize();
        if (innerSize.x - offsetLeft <= MinSize)
        {
            offsetLeft = -(MinSize - innerSize.x);
        }

        SetBasePoints(0, offsetLeft, 0, 0);
    }

    public void OnDragRightSide(Vector2 delta)
    {
        float offsetRight = delta.x;

        Vector2 innerSize = GetInnerSize();
        if (innerSize.x + offsetRight <= MinSize)
        {
            offsetRight = MinSize - innerSize.x;
        }

        SetBasePoints(offsetRight, 0, 0, 0);
    }

    public void OnDragUpSide(Vector2 delta)
    {
        float offsetUp = delta.y;

        Vector2 innerSize = GetInnerSize();
        if (innerSize.y + offsetUp <= MinSize)
        {
            offsetUp = MinSize - innerSize.y;
        }

        SetBasePoints(0, 0, offsetUp, 0);
    }

    public void OnDragDownSide(Vector2 delta)
    {
        float offsetDown = delta.y;

        Vector2 innerSize = GetInnerSize();
        if (innerSize.y - offsetDown <= MinSize)
        {
            offsetDown = -(MinSize - innerSize.y);
        }

        SetBasePoints(0, 0, 0, offsetDown);
    }
    #endregion // IDragControlEvent

    #region IDrawer
    /// <summary>
    /// Meshes the current type doesn't use are cleared from both filter and collider, so old
    /// geometry neither renders nor catches pointer hits after a type change.
    /// </summary>
    public void Refresh()
    {
        switch (_areaType)
        {
            case AreaType.Plane:
                CreatePlane(_planeTextureWrapMode);
                _borderMeshFilter.sharedMesh = null;
                _borderMeshFilter.GetComponent<MeshCollider>().sharedMesh = null;
                _cornerMeshFilter.sharedMesh = null;
                _cornerMeshFilter.GetComponent<MeshCollider>().sharedMesh = null;
                break;
            case AreaType.BDX_1:
                CreateBorder(false);
                _planeMeshFilter.sharedMesh = null;
                _planeMeshFilter.GetComponent<MeshCollider>().sharedMesh = null;
                _cornerMeshFilter.sharedMesh = null;
                _cornerMeshFilter.GetComponent<MeshCollider>().sharedMesh = null;
                break;
            case AreaType.BDX_2:
                CreateBorder(true);
                CreateCorner();
                _planeMeshFilter.sharedMesh = null;
                _planeMeshFilter.GetComponent<MeshCollider>().sharedMesh = null;
                break;
            case AreaType.PlaneAndBDX_1:
                CreatePlane(_planeTextureWrapMode);
                CreateBorder(false);
                _cornerMeshFilter.sharedMesh = null;
                _cornerMeshFilter.GetComponent<MeshCollider>().sharedMesh = null;
                break;
            case AreaType.PlaneAndBDX_2:
                CreatePlane(_planeTextureWrapMode);
                CreateBorder(true);
                CreateCorner();
                break;
            default:
                break;
        }

        // The handles are rebuilt on every call because their placement depends on the area type
        // and the border and corner widths.
        RefreshControlArea();

        // Every rebuild creates new Mesh objects, and the old ones become unreferenced. Unloading
        // unused assets and forcing a collection frees them, but this runs on every Refresh,
        // including each drag step.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    private void RefreshControlArea()
    {
        CreateCornerControlArea();
        CreateSideControlArea();
    }

    /// <summary>
    /// Width is the distance from point 0 to point 1 and height from point 0 to point 3. Example:
    /// the Init corners for size (2,1) give (2,1). Both are distances, so they are never negative.
    /// </summary>
    public Vector2 GetInnerSize()
    {
        float width = Vector3.Distance(_basePoints[0], _basePoints[1]);
        float height = Vector3.Distance(_basePoints[0], _basePoints[3]);

        return new Vector2(width, height);
    }

    private float _lastHorizontalDistance;
    private float _lastVerticalDistance;

    /// <summary>
    /// offsetRight moves x of points 0 and 3, offsetLeft x of 1 and 2, offsetUp y of 0 and 1, and
    /// offsetDown y of 2 and 3. Example: corners at ±1, ±0.5 with offsetRight 0.2 put points 0 and
    /// 3 at x = 1.2. ResetMeshPivot then moves the pivot 0.1 in local x and re-centres the corners
    /// at ±1.1, so in world space only the dragged edge moves.
    /// </summary>
    private void SetBasePoints(float offsetRight, float offsetLeft, float offsetUp, float offsetDown)
    {
        Vector3[] offsetMap = new Vector3[]
        {
            new Vector3(_basePoints[0].x + offsetRight, _basePoints[0].y + offsetUp),
            new Vector3(_basePoints[1].x + offsetLeft, _basePoints[1].y + offsetUp),
            new Vector3(_basePoints[2].x + offsetLeft, _basePoints[2].y + offsetDown),
            new Vector3(_basePoints[3].x + offsetRight, _basePoints[3].y + offsetDown),
        };

        Vector2 innerSize = GetInnerSize();
        float horizontalDistance = innerSize.x;
        float verticalDistance = innerSize.y;

        // A move that would put the left edge at or past the right edge, or the bottom edge at or
        // past the top, zeroes that axis's distance. Otherwise both keep the size from before the
        // move.
        if (offsetMap[1].x >= offsetMap[0].x)
        {
            horizontalDistance = 0;
        }
        if (offsetMap[3].y >= offsetMap[0].y)
        {
            verticalDistance = 0;
        }

        // Only x crossed: x collapses to a 0.001-wide strip anchored on point 0's x, and y takes
        // the new values.
        if (horizontalDistance < 0.0010f && verticalDistance >= 0.0010f)
        {
            _basePoints[0] = new Vector3(_basePoints[0].x, offsetMap[0].y);
            _basePoints[1] = new Vector3(_basePoints[0].x + 0.001f, offsetMap[1].y);
            _basePoints[2] = new Vector3(_basePoints[0].x + 0.001f, offsetMap[2].y);
            _basePoints[3] = new Vector3(_basePoints[0].x, offsetMap[3].y);
        }
        else if (verticalDistance < 0.0010f && horizontalDistance >= 0.0010f)
        {
            _basePoints[0] = new Vector3(offsetMap[0].x, _basePoints[0].y);
            _basePoints[1] = new Vector3(offsetMap[1].x, _basePoints[0].y);
            _basePoints[2] = new Vector3(offsetMap[2].x, _basePoints[0].y - 0.001f);
            _basePoints[3] = new Vector3(offsetMap[3].x, _basePoints[0].y - 0.001f);
        }
        else if (horizontalDistance >= 0.0010f && verticalDistance >= 0.0010f)
        {
            _basePoints = offsetMap;
        }

        _lastHorizontalDistance = horizontalDistance;
        _lastVerticalDistance = verticalDistance;

        ResetMeshPivot();
        Refresh();
    }

    /// <summary>
    /// The centre is mapped through TransformPoint, so rotation and scale are applied when the
    /// pivot is moved. The corners are rebuilt from distances, which always leaves point 0 at
    /// positive x and y.
    /// </summary>
    private void ResetMeshPivot()
    {
        Vector3 center = (_basePoints[0] + _basePoints[1] + _basePoints[2] + _basePoints[3]) / 4;
        Vector2 innerSize = GetInnerSize() * 0.5f;
        _transform.position = _transform.TransformPoint(center);
        _basePoints[0] = new Vector3(innerSize.x, innerSize.y);
        _basePoints[1] = new Vector3(-innerSize.x, innerSize.y);
        _basePoints[2] = new Vector3(-innerSize.x, -innerSize.y);
        _basePoints[3] = new Vector3(innerSize.x, -innerSize.y);
    }
    #endregion // IDrawer

    #region Draw_Mesh
    /// <summary>
    /// Two triangles share the diagonal from point 0 to point 2. The collider uses the same mesh,
    /// so pointer hits match what is drawn. Using .material gives this renderer its own material
    /// copy before the texture is set.
    /// </summary>
    private void CreatePlane(TextureWrapMode wrapMode)
    {
        Mesh planeMesh = new Mesh();
        planeMesh.vertices = _basePoints;
        planeMesh.triangles = new int[]
        {
            0, 1, 2,
            0, 2, 3
        };

        planeMesh.uv = GetPlaneUVs(wrapMode);
        
        planeMesh.RecalculateBounds();
        planeMesh.RecalculateNormals();

        _planeMeshFilter.sharedMesh = planeMesh;
        _planeMeshFilter.GetComponent<MeshCollider>().sharedMesh = planeMesh;
        _planeMeshFilter.GetComponent<MeshRenderer>().material.mainTexture = _planeTexture;
    }

    /// <summary>
    /// Builds four quads in this order: top edge (points 0-1), bottom edge (2-3), positive-x edge
    /// (3-0) and negative-x edge (1-2). With noCorner false the outer vertices go diagonally, so
    /// neighbouring strips meet in mitred corners. With noCorner true the strips are plain
    /// rectangles and the corner squares are left open for CreateCorner.
    /// </summary>
    private void CreateBorder(bool noCorner = false)
    {
        Vector3[] vertices = _basePoints;

        Vector3[] borderVertices = new Vector3[]
        {
            vertices[0] + new Vector3(noCorner ? 0 : _baseUnits[0].x, _baseUnits[0].y) * _borderWidth,
            vertices[1] + new Vector3(noCorner ? 0 : _baseUnits[1].x, _baseUnits[1].y) * _borderWidth,
            vertices[1],
            vertices[0],

            vertices[2] + new Vector3(noCorner ? 0 : _baseUnits[2].x, _baseUnits[2].y) * _borderWidth,
            vertices[3] + new Vector3(noCorner ? 0 : _baseUnits[3].x, _baseUnits[3].y) * _borderWidth,
            vertices[3],
            vertices[2],

            vertices[3] + new Vector3(_baseUnits[3].x, noCorner ? 0 : _baseUnits[3].y) * _borderWidth,
            vertices[0] + new Vector3(_baseUnits[0].x, noCorner ? 0 : _baseUnits[0].y) * _borderWidth,
            vertices[0],
            vertices[3],

            vertices[1] + new Vector3(_baseUnits[1].x, noCorner ? 0 : _baseUnits[1].y) * _borderWidth,
            vertices[2] + new Vector3(_baseUnits[2].x, noCorner ? 0 : _baseUnits[2].y) * _borderWidth,
            vertices[2],
            vertices[1],
        };

        int[] borderTriangles = new int[]
        {
            0, 1, 2,
            0, 2, 3,
            4, 5, 6,
            4, 6, 7,
            8, 9, 10,
            8, 10, 11,
            12, 13, 14,
            12, 14, 15
        };

        // u spans half the edge length divided by the tile width on each side of 0.5, so the
        // texture keeps its tile size along the strip. Example: width 2, border 0.15 and tile 0.3
        // give an outer top edge of 2.3, so wScaled0 ≈ 3.83 and u runs from about -3.33 to 4.33.
        // Values outside 0..1 tile according to the texture's own wrap setting.
        float wScaled0 = Vector3.Distance(borderVertices[0], borderVertices[1]) * 0.5f / _borderTextureSize.x;
        float wScaled1 = Vector3.Distance(borderVertices[3], borderVertices[2]) * 0.5f / _borderTextureSize.x;

        float wScaled2 = Vector3.Distance(borderVertices[8], borderVertices[9]) * 0.5f / _borderTextureSize.x;
        float wScaled3 = Vector3.Distance(borderVertices[11], borderVertices[10]) * 0.5f / _borderTextureSize.x;

        // v is 1 on the outer edge and 0 on the inner edge. The top and bottom strips share widths
        // measured on the top strip, and both side strips use widths measured on the positive-x
        // strip.
        Vector2[] borderUVs = new Vector2[]
        {
            new Vector2(-wScaled0 + 0.5f, 1),
            new Vector2(wScaled0 + 0.5f, 1),
            new Vector2(wScaled1 + 0.5f, 0),
            new Vector2(-wScaled1 + 0.5f, 0),

            new Vector2(-wScaled0  + 0.5f, 1),
            new Vector2(wScaled0 + 0.5f, 1),
            new Vector2(wScaled1 + 0.5f, 0),
            new Vector2(-wScaled1 + 0.5f, 0),

            new Vector2(-wScaled2 + 0.5f, 1),
            new Vector2(wScaled2 + 0.5f, 1),
            new Vector2(wScaled3 + 0.5f, 0),
            new Vector2(-wScaled3 + 0.5f, 0),

            new Vector2(-wScaled2 + 0.5f, 1),
            new Vector2(wScaled2 + 0.5f, 1),
            new Vector2(wScaled3 + 0.5f, 0),
            new Vector2(-wScaled3 + 0.5f, 0),
        };

        Mesh borderMesh = new Mesh();
        borderMesh.vertices = borderVertices;
        borderMesh.triangles = borderTriangles;
        borderMesh.uv = borderUVs;

        borderMesh.RecalculateBounds();
        borderMesh.RecalculateNormals();

        _borderMeshFilter.sharedMesh = borderMesh;
        _borderMeshFilter.GetComponent<MeshCollider>().sharedMesh = borderMesh;
        _borderMeshFilter.GetComponent<MeshRenderer>().material.mainTexture = _borderTexture;
    }

    /// <summary>
    /// Places one square of side _cornerWidth outside each corner, pushed outward along that
    /// corner's _baseUnits diagonal.
    /// </summary>
    private void CreateCorner()
    {
        Vector3[] vertices = _basePoints;
        Vector3[] cornerVertices = new Vector3[]
        {
            vertices[0] + _baseUnits[0] * _cornerWidth,
            vertices[0] + new Vector3(0, _baseUnits[0].y * _cornerWidth),
            vertices[0],
            vertices[0] + new Vector3(_baseUnits[0].x * _cornerWidth, 0),

            vertices[1] + new Vector3(0, _baseUnits[1].y * _cornerWidth),
            vertices[1] + _baseUnits[1] * _cornerWidth,
            vertices[1] + new Vector3(_baseUnits[1].x * _cornerWidth, 0),
            vertices[1],

            vertices[2],
            vertices[2] + new Vector3(_baseUnits[2].x * _cornerWidth, 0),
            vertices[2] + _baseUnits[2] * _cornerWidth,
            vertices[2] + new Vector3(0, _baseUnits[2].y * _cornerWidth),

            vertices[3] + new Vector3(_baseUnits[3].x * _cornerWidth, 0),
            vertices[3],
            vertices[3] + new Vector3(0, _baseUnits[3].y * _cornerWidth),
            vertices[3] + _baseUnits[3] * _cornerWidth,
        };

        int[] cornerTriangles = new int[]
        {
            0, 1, 2,
            0, 2, 3,
            4, 5, 6,
            4, 6, 7,
            8, 9, 10,
            8, 10, 11,
            12, 13, 14,
            12, 14, 15
        };

        Vector2[] cornerUVs = new Vector2[cornerVertices.Length];

        // For each square, offsets from its minimum corner, divided by the width, give 0..1
        // coordinates with u taken from y and v from x. Each value is written to the vertex (i +
        // group) % 4 positions on, which turns the texture one step further for each corner.
        for (int group = 0; group < 4; group++)
        {
            Vector3 min = cornerVertices[group * 4];
            for (int i = 1; i < 4; i++)
            {
                min = Vector3.Min(min, cornerVertices[(group * 4) + i]);
            }

            for (int i = 0; i < 4; i++)
            {
                Vector3 offset = cornerVertices[group * 4 + i] - min;
                int ind = (i + group) % 4;
                cornerUVs[group * 4 + ind] = new Vector2(offset.y / _cornerWidth, offset.x / _cornerWidth);
            }
        }

        Mesh cornerMesh = new Mesh();
        cornerMesh.vertices = cornerVertices;
        cornerMesh.triangles = cornerTriangles;
        cornerMesh.uv = cornerUVs;

        cornerMesh.RecalculateBounds();
        cornerMesh.RecalculateNormals();

        _cornerMeshFilter.sharedMesh = cornerMesh;
        _cornerMeshFilter.GetComponent<MeshCollider>().sharedMesh = cornerMesh;
        _cornerMeshFilter.GetComponent<MeshRenderer>().material.mainTexture = _cornerTexture;
    }

    /// <summary>
    /// Draws a square of side 1.5 x _controlAreaWidth, centred a quarter of the handle width beyond
    /// the corner and further pushed out by the border width plus _controlAreaOffset. Example:
    /// Plane type, width 0.1, offset 0 and corner (1,0.5) give a centre of (1.025,0.525) and a
    /// half-extent of 0.075.
    /// </summary>
    private void DrawCornerControlAreaMesh(MeshFilter meshFilter, int index)
    {
        Vector3[] vertices = _basePoints;
        int[] controlTriangles = new int[]
        {
            0, 1, 2,
            0, 2, 3,
        };

        float borderWidth = 0;

        // BDX_1 types clear only the border width, while BDX_2 types clear whichever of the border
        // and corner widths is larger.
        switch(_areaType)
        {
            case AreaType.Plane:
                borderWidth = 0;
                break;
            case AreaType.BDX_1:
            case AreaType.PlaneAndBDX_1:
                borderWidth = _borderWidth;
                break;
            case AreaType.BDX_2:
            case AreaType.PlaneAndBDX_2:
                borderWidth = (_borderWidth >= _cornerWidth ? _borderWidth : _cornerWidth);
                break;
        }

        Vector3 offSet = _baseUnits[index] * (borderWidth + _controlAreaOffset);
        float _width = _controlAreaWidth * 0.75f;
        Vector3 pivot = vertices[index] + _baseUnits[index] * (_controlAreaWidth * 0.25f);
        Vector3[] refVertices = new Vector3[]
        {
            pivot + _baseUnits[0] * _width + offSet,
            pivot + _baseUnits[1] * _width + offSet,
            pivot + _baseUnits[2] * _width + offSet,
            pivot + _baseUnits[3] * _width + offSet,
        };

        // Each corner gets its own UV orientation, so one handle texture appears mirrored into
        // each corner. GetUnitUVs is called four times here and builds a new array each time.
        Vector2[][] controlUVs = new Vector2[][]
        {
            new Vector2[] { new Vector2(1, 1), new Vector2(0, 1), new Vector2(0, 0), new Vector2(1, 0) },
            new Vector2[] { GetUnitUVs()[0], GetUnitUVs()[1], GetUnitUVs()[2], GetUnitUVs()[3] },
            new Vector2[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) },
            new Vector2[] { new Vector2(1, 0), new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1) }
        };

        Mesh controlMesh = new Mesh();
        controlMesh.vertices = refVertices;
        controlMesh.triangles = controlTriangles;
        controlMesh.uv = controlUVs[index];

        controlMesh.RecalculateNormals();
        controlMesh.RecalculateBounds();

        meshFilter.sharedMesh = controlMesh;
        meshFilter.GetComponent<MeshCollider>().sharedMesh = controlMesh;
        // Setting sharedMaterial changes the material asset itself, so every renderer using it
        // shows this texture.
        meshFilter.GetComponent<MeshRenderer>().sharedMaterial.mainTexture = _controlCornerTexture;
    }

    private void CreateCornerControlArea()
    {
        DrawCornerControlAreaMesh(_topLeftMeshFilter, 0);
        DrawCornerControlAreaMesh(_topRightMeshFilter, 1);
        DrawCornerControlAreaMesh(_bottemRightMeshFilter, 2);
        DrawCornerControlAreaMesh(_bottomLeftMeshFilter, 3);
    }

    /// <summary>
    /// Builds a strip along the edge from startIndex to endIndex, _controlAreaWidth thick outward
    /// and pushed out by the border width plus _controlAreaOffset. Unlike the corner handles, every
    /// non-Plane type clears the larger of the border and corner widths.
    /// </summary>
    private void DrawSideControlAreaMesh(MeshFilter meshFilter, int startIndex, int endIndex, Vector3 direction)
    {
        float borderWidth = 0;

        switch (_areaType)
        {
            case AreaType.Plane:
                borderWidth = 0;
                break;
            case AreaType.BDX_1:
            case AreaType.BDX_2:
            case AreaType.PlaneAndBDX_1:
            case AreaType.PlaneAndBDX_2:
                borderWidth = (_borderWidth >= _cornerWidth ? _borderWidth : _cornerWidth);
                break;
        }

        Vector3 offSet = direction * (borderWidth + _controlAreaOffset);
        Vector3[] vertices = _basePoints;

        // Up and down sides run along x, so their thickness uses the y part of the corner units;
        // left and right sides use the x part.
        bool isVertical = Mathf.Abs(direction.y) > 0.9f;

        Vector3 unitStart = _baseUnits[startIndex];
        Vector3 unitEnd = _baseUnits[endIndex];

        Vector3 op0 = isVertical ? new Vector3(0, unitStart.y) : new Vector3(unitStart.x, 0);
        Vector3 op1 = isVertical ? new Vector3(0, unitEnd.y) : new Vector3(unitEnd.x, 0);

        // Each end moves along the edge by accur, which pulls it back from the corner handle.
        // Example: Plane type with width 0.1 gives accur = -0.05, so a 2-long edge gets a strip
        // 1.9 long and 0.1 thick.
        float accur = borderWidth - _controlAreaWidth * 0.5f;
        Vector3 vectorStart = vertices[startIndex] + (isVertical ? new Vector3(unitStart.x, 0) : new Vector3(0, unitStart.y)) * accur;
        Vector3 vectorEnd = vertices[endIndex] + (isVertical ? new Vector3(unitEnd.x, 0) : new Vector3(0, unitEnd.y)) * accur;

        Vector3[] refVertices = new Vector3[]
        {
            vectorStart + op0 * _controlAreaWidth + offSet,
            vectorEnd + op1 * _controlAreaWidth + offSet,
            vectorEnd + offSet,
            vectorStart + offSet,
        };

        float width = Vector3.Distance(refVertices[0], refVertices[1]);
        float height = Vector3.Distance(refVertices[0], refVertices[3]);
        float ratio = width / height;

        // u spans the length-to-thickness ratio around 0.5 so the texture tiles in squares.
        // Example: 1.9 / 0.1 = 19 gives u from -9 to 10.
        float _u = ratio * 0.5f;
        Vector2[] controlUVs = new Vector2[]
        {
            new Vector2(-_u + 0.5f, 1),
            new Vector2(_u + 0.5f, 1),
            new Vector2(_u + 0.5f, 0),
            new Vector2(-_u + 0.5f, 0),
        };

        Mesh controlMesh = new Mesh();
        controlMesh.vertices = refVertices;
        controlMesh.triangles = new int[] { 0, 1, 2, 0, 2, 3 };
        controlMesh.uv = controlUVs;

        controlMesh.RecalculateNormals();
        controlMesh.RecalculateBounds();

        meshFilter.sharedMesh = controlMesh;
        meshFilter.GetComponent<MeshCollider>().sharedMesh = controlMesh;
        // This writes the colour to the shared material, so every renderer that uses it gets the
        // colour.
        meshFilter.GetComponent<MeshRenderer>().sharedMaterial.color = _controlSideColor;
    }

    /// <summary>
    /// Each call names the two corners that bound that side and its outward direction.
    /// </summary>
    private void CreateSideControlArea()
    {
        DrawSideControlAreaMesh(_rightMeshFilter, 3, 0, Vector3.right);
        DrawSideControlAreaMesh(_leftMeshFilter, 1, 2, Vector3.left);
        DrawSideControlAreaMesh(_upMeshFilter, 0, 1, Vector3.up);
        DrawSideControlAreaMesh(_downMeshFilter, 2, 3, Vector3.down);
    }
    #endregion // Draw_Mesh

    /// <summary>
    /// Fixed 0..1 UVs, one per corner, in _basePoints order.
    /// </summary>
    private Vector2[] GetUnitUVs()
    {
        return GetPlaneUVs(TextureWrapMode.Clamp);
    }

    private Vector2[] GetPlaneUVs(TextureWrapMode wrapMode)
    {
        switch(wrapMode)
        {
            // One full copy of the texture: u runs from 0 at the positive-x corners to 1 at the
            // negative-x ones, and v from 1 on top to 0 at the bottom.
            case TextureWrapMode.Clamp:
                return new Vector2[]
                {
                    new Vector2(0, 1),
                    Vector2.one,
                    new Vector2(1, 0),
                    Vector2.zero,
                };
            case TextureWrapMode.Repeat:
                return DistanceAsUV(_basePoints);
            default:
                return PositionAsUV(_basePoints);
        }
    }

    /// <summary>
    /// Centres the texture at UV 0.5 and scales by the tile size so it repeats at a fixed world
    /// size. Example: inner 2x1 with the default 0.6 tile gives u from about -1.17 to 2.17 and v
    /// from about -0.33 to 1.33. As with Clamp, u decreases toward positive x.
    /// </summary>
    private Vector2[] DistanceAsUV(Vector3[] vertices)
    {
        if (vertices.Length != 4)
        {
            return PositionAsUV(vertices);
        }

        Vector2 halfInnerSize = GetInnerSize() * 0.5f;
        Vector2 halfUVSize = Vector2.one * 0.5f;

        Vector2[] newUVs = new Vector2[]
        {
            new Vector2(-halfInnerSize.x / _planeTextureSize.x, halfInnerSize.y / _planeTextureSize.y) + halfUVSize,
            new Vector2(halfInnerSize.x / _planeTextureSize.x, halfInnerSize.y / _planeTextureSize.y) + halfUVSize,
            new Vector2(halfInnerSize.x / _planeTextureSize.x, -halfInnerSize.y / _planeTextureSize.y) + halfUVSize,
            new Vector2(-halfInnerSize.x / _planeTextureSize.x, -halfInnerSize.y / _planeTextureSize.y) + halfUVSize
        };

        return newUVs;
    }

    /// <summary>
    /// Uses the vertex position, shifted by half the extent, as the UV, with x negated. One UV
    /// unit equals one world unit, whatever the size of the area.
    /// </summary>
    private Vector2[] PositionAsUV(Vector3[] vertices)
    {
        Vector2[] newUVs = new Vector2[vertices.Length];
        Vector3 min = vertices[0];
        Vector3 max = vertices[0];

        for (int i = 1; i < vertices.Length; i++)
        {
            min = Vector3.Min(min, vertices[i]);
            max = Vector3.Max(max, vertices[i]);
        }

        Vector2 halfSize = Vector2.one * 0.5f;

        for (int i = 0; i < vertices.Length; i++)
        {
            Vector3 vert = vertices[i];
            // Example: corners at ±1, ±0.5 give an extent of 2x1, so point (1,0.5) maps to u = -1
            // + 1 = 0 and v = 0.5 + 0.5 = 1.
            newUVs[i] = new Vector2(-vert.x + (max.x - min.x) / 2, (vert.y + (max.y - min.y) / 2));
        }

        return newUVs;
    }
}
