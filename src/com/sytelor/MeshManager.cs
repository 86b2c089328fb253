using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.sytelor
{
    /// <summary>
    /// Keeps the hand-drawn patches (DMGenerator objects named with AppConfig.MeshRootName under
    /// the room's mesh root): which one is selected, find and rotate modes, highlighting, and
    /// building, copying, saving and deleting them.
    /// </summary>
    public class MeshManager : Singleton<MeshManager>
    {
        public static GameObject CurMeshObject { get; set; }                /// 当前选中的面片
        public static DMGenerator selectedDM;                               /// 当前可编辑的面片

        public bool _isFinding;                                             /// 查找面片中（所有面片高亮）
        public bool _isRotate;                                              /// 旋转面片中（面片不能拖动）

        /// <summary>
        /// The patch that the next tap on the scene builds a new one from (the source of a copy).
        /// Using it keeps it in OldMesh, so re-entering patch mode can offer it again.
        /// </summary>
        public GameObject CurMesh { get; set; }
        public GameObject OldMesh { get; private set; }
        public MeshCopyInfo Info { get; set; }                              /// 复制面片的信息

        private const string _cPrefab = "DM";                               /// 面片预设
        private const string _cLightIntensity = "_LightIntensity";          /// 面片亮度属性
        private const float _cHighlightIntensity = 1.5f;                    /// 选中面片的亮度
        private Dictionary<Material, float> _lightCache = new Dictionary<Material, float>();

        void Update()
        {
            if (!AppConfig.IsEnableMesh || (CurMesh == null && !_IsCreate) || Camera.main == null || AppConfig.RoomSceneMeshRoot == null)
            {
                return;
            }
            if (!Input.GetMouseButtonDown(0) || TouchManager.IsOverUI)
            {
                return;
            }

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            int layerMask = ~(1 << LayerMask.NameToLayer("UI"));
            if (!Physics.Raycast(ray, out hit, 10000, layerMask))
            {
                return;
            }
            // A tap on a patch or its handles selects it (DMDemo); a new patch goes on other surfaces.
            Transform parent = hit.transform.parent;
            if (parent != null && (parent.name.Contains(AppConfig.MeshRootName) || parent.name.Contains(AppConfig.MeshController)))
            {
                return;
            }

            _CreateFromCurMesh(hit.point, hit.normal);
        }

        /// <summary>
        /// A shape picked in the patch library waits in Info (CREATE) for the next tap on the scene.
        /// </summary>
        bool _IsCreate
        {
            get { return Info != null && Info.Type == MeshCopyInfo.ControlType.CREATE; }
        }

        /// <summary>
        /// Builds a patch of the source's type and size (or of the picked shape) on the tapped
        /// surface, facing out of it and raised above the others, then gives it the copied surfaces
        /// (or the source's own, or none for a new one) and saves them.
        /// </summary>
        void _CreateFromCurMesh(Vector3 point, Vector3 normal)
        {
            DMGenerator source = CurMesh == null ? null : CurMesh.GetComponent<DMGenerator>();
            if (source == null && !_IsCreate)
            {
                return;
            }

            List<RoomSceneSchemeModel> saved = RoomSceneInfo.Read().List;
            List<RoomSceneSchemeModel> schemes = Info != null ? Info.List : (saved == null ? null : saved.FindAll(item => item.MeshName == CurMesh.name));
            DMGenerator.AreaType type = Info != null ? Info.AreaType : source.MeshAreaType;
            Vector2 size = Info != null ? Info.Size : source.GetInnerSize();

            AppConfig.MeshIndex++;
            Quaternion rotation = Quaternion.LookRotation(normal);
            Vector3 position = point + normal * AppConfig.UpDown_MinDistance * AppConfig.MeshIndex;
            Transform mesh = _CreateMesh(type, size, AppConfig.MeshRootName + "-" + DateTime.Now.Ticks);
            mesh.position = position;
            mesh.rotation = rotation;
            mesh.GetComponent<DMGenerator>().Index = AppConfig.MeshIndex;

            foreach (Transform part in mesh)
            {
                if (!_IsMeshPart(part))
                {
                    continue;
                }
                RoomSceneSchemeModel scheme = schemes == null ? null : schemes.Find(item => item.AreaName == part.name);
                if (scheme != null)
                {
                    RoomSceneInfo.RestoreMeshPartInfo(mesh.gameObject, part, scheme);
                    RoomSceneInfo.SaveSchemeInfo(part.gameObject, scheme);
                }
                else
                {
                    RoomSceneInfo.SaveSchemeInfo(part.gameObject);
                }
            }

            if (_IsCreate)
            {
                Info = null;
            }
            OldMesh = CurMesh;
            CurMesh = null;
        }

        /// <summary>
        /// 恢复网格：returns the patch with this name, building it when the room has none yet.
        /// Position is in world space, rotation is local, as RoomSceneSchemeModel stores them.
        /// </summary>
        public static Transform RestoreMesh(DMGenerator.AreaType type, Vector3 position, Quaternion rotation, string name, Vector2 size, int index)
        {
            Transform mesh = AppConfig.RoomSceneMeshRoot.Find(name);
            if (mesh != null)
            {
                return mesh;
            }

            mesh = _CreateMesh(type, size, name);
            mesh.position = position;
            mesh.localRotation = rotation;
            mesh.GetComponent<DMGenerator>().Index = index;
            if (index > AppConfig.MeshIndex)
            {
                AppConfig.MeshIndex = index;
            }
            return mesh;
        }

        /// <summary>
        /// Each part gets a material of its own before the patch is drawn, so paving one patch never
        /// changes another; the paving scheme and controller are added after, so the scheme's
        /// original material is the drawn, unpaved one.
        /// </summary>
        static Transform _CreateMesh(DMGenerator.AreaType type, Vector2 size, string name)
        {
            GameObject go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(_cPrefab));
            Transform mesh = go.transform;
            mesh.SetParent(AppConfig.RoomSceneMeshRoot, false);
            mesh.name = name;

            foreach (Transform part in mesh)
            {
                if (!_IsMeshPart(part))
                {
                    continue;
                }
                Material mat = new Material(Shader.Find("SYTELOR/Opaque/M"));
                ShaderUtility.SetGapTexture(mat, AppConfig.DefaultGap);
                part.GetComponent<Renderer>().sharedMaterial = mat;
            }

            DMGenerator dm = mesh.GetComponent<DMGenerator>();
            dm.Init(type, size);
            dm.EnableControl = false;

            foreach (Transform part in mesh)
            {
                if (!_IsMeshPart(part))
                {
                    continue;
                }
                Material mat = part.GetComponent<Renderer>().sharedMaterial;
                ShaderUtility.SetGapScale(mat, mat.mainTextureScale);
                ShaderUtility.SetGapOffset(mat, mat.mainTextureOffset);
                if (part.GetComponent<PavingAreaScheme>() == null)
                {
                    part.gameObject.AddComponent<PavingAreaScheme>();
                }
                if (part.GetComponent<PavingAreaController>() == null)
                {
                    part.gameObject.AddComponent<PavingAreaController>().SupportRST();
                }
            }
            return mesh;
        }

        static bool _IsMeshPart(Transform t)
        {
            return (t.name == AppConfig.MeshPlane || t.name == AppConfig.MeshBorder || t.name == AppConfig.MeshCorner) && t.GetComponent<Renderer>() != null;
        }

        static List<DMGenerator> _GetAllMesh()
        {
            List<DMGenerator> list = new List<DMGenerator>();
            if (AppConfig.RoomSceneMeshRoot == null)
            {
                return list;
            }
            foreach (Transform t in AppConfig.RoomSceneMeshRoot)
            {
                DMGenerator dm = t.name.Contains(AppConfig.MeshRootName) ? t.GetComponent<DMGenerator>() : null;
                if (dm != null)
                {
                    list.Add(dm);
                }
            }
            return list;
        }

        /// <summary>
        /// Highlighting shows every patch's frame and starts find mode; turning it off hides every
        /// frame. Callers end find mode themselves.
        /// </summary>
        public void SetAllMeshHighlight(bool isHighlight)
        {
            if (isHighlight)
            {
                _isFinding = true;
            }
            _GetAllMesh().ForEach(dm => dm.EnableControl = isHighlight);
        }

        /// <summary>
        /// Brightens the patch that objectHit (a part or a handle) belongs to; the previous one
        /// goes back to its own brightness first.
        /// </summary>
        public void SetMeshLightIntensity(Transform objectHit)
        {
            ReSetMeshLightIntensity();
            if (objectHit == null || objectHit.parent == null)
            {
                return;
            }

            Transform mesh = objectHit.parent.name.Contains(AppConfig.MeshRootName) ? objectHit.parent : objectHit.parent.parent;
            if (mesh == null)
            {
                return;
            }
            foreach (Transform part in mesh)
            {
                if (!_IsMeshPart(part))
                {
                    continue;
                }
                Material mat = part.GetComponent<Renderer>().sharedMaterial;
                if (mat != null && !_lightCache.ContainsKey(mat))
                {
                    _lightCache.Add(mat, mat.GetFloat(_cLightIntensity));
                    mat.SetFloat(_cLightIntensity, _cHighlightIntensity);
                }
            }
        }

        public void ReSetMeshLightIntensity()
        {
            foreach (KeyValuePair<Material, float> kvp in _lightCache)
            {
                if (kvp.Key != null)
                {
                    kvp.Key.SetFloat(_cLightIntensity, kvp.Value);
                }
            }
            _lightCache.Clear();
        }

        /// <summary>
        /// Drops the selected patch: its frame is hidden and its brightness restored.
        /// </summary>
        public void ReleaseMeshControl()
        {
            if (CurMeshObject != null)
            {
                DMGenerator dm = CurMeshObject.GetComponent<DMGenerator>();
                if (dm != null)
                {
                    dm.EnableControl = false;
                }
                CurMeshObject = null;
                ReSetMeshLightIntensity();
            }
            selectedDM = null;
        }

        /// <summary>
        /// Removes every patch of the room. They leave the mesh root at once, so patches rebuilt
        /// right after under the same names are not mistaken for them before Destroy runs.
        /// </summary>
        public void DeleteAllMesh()
        {
            ReSetMeshLightIntensity();
            _GetAllMesh().ForEach(dm =>
            {
                dm.transform.SetParent(null);
                Destroy(dm.gameObject);
            });
            CurMeshObject = null;
            selectedDM = null;
            CurMesh = null;
            OldMesh = null;
            Info = null;
            _isFinding = false;
            _isRotate = false;
        }

        /// <summary>
        /// 保存网格数据：records every part of every patch as it is now (position and size may have
        /// been changed by dragging) and writes the room's scheme. A room without patches is left
        /// alone.
        /// </summary>
        public void SaveAllMeshInfo()
        {
            List<DMGenerator> meshes = _GetAllMesh();
            if (meshes.Count == 0 || AppConfig.CurrentRoomSceneInstance == null)
            {
                return;
            }

            meshes.ForEach(dm =>
            {
                foreach (Transform part in dm.transform)
                {
                    MeshFilter mf = part.GetComponent<MeshFilter>();
                    if (_IsMeshPart(part) && mf != null && mf.sharedMesh != null)
                    {
                        RoomSceneInfo.SaveSchemeInfo(part.gameObject);
                    }
                }
            });
            RoomSceneInfo.SaveImage(null);
        }
    }
}
