using com.sytelor;
using UnityEngine;

public class DMDemo : MonoBehaviour
{
  
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (Camera.main == null)
            {
                return;
            }

            if (AppConfig.IsEnableTileRotation || AppConfig.IsEnableTileGap || AppConfig.IsEnableTileOffset)
            {
                PavingManager.IsDraging = false;
                return;
            }
            
            if (TouchManager.IsOverUI)
            {
                return;
            }
            
            if (!AppConfig.IsEnableMesh)
            {
                if (MeshManager.selectedDM != null)
                {
                    MeshManager.selectedDM.EnableControl = false;
                }

                PavingManager.IsDraging = false;
                return;
            }

            var downPosition = Input.mousePosition;

            var ray = Camera.main.ScreenPointToRay(downPosition);
            RaycastHit rayInfo;
            int layerMark = 1 << LayerMask.NameToLayer("UI");
            layerMark = ~layerMark;
            if (Physics.Raycast(ray, out rayInfo, 10000, layerMark))
            {
                Transform objectHit = rayInfo.transform;
                Transform parentObj = rayInfo.transform.parent;
                if (objectHit.parent != null)
                {
                    if (objectHit.parent.name.Contains(AppConfig.MeshRootName) ||
                        parentObj.name.Contains(AppConfig.MeshController))
                    {
                        string meshName;
                        if (objectHit.parent.name.Contains(AppConfig.MeshRootName))
                        {
                            meshName = objectHit.parent.name;
                        }
                        else
                        {
                            meshName = parentObj.parent.name;
                        }
                        
                        if(MeshManager.selectedDM)
                        {
                            MeshManager.selectedDM.EnableControl = false;
                        }

                        if (MeshManager.Instance._isFinding)
                        {
                            MeshManager.Instance.SetAllMeshHighlight(false);
                        }
                        
                        var currentMesh = AppConfig.RoomSceneMeshRoot.Find(meshName);
                        MeshManager.selectedDM = currentMesh.GetComponent<DMGenerator>();
                        MeshManager.selectedDM.EnableControl = true;
                        
                        MeshManager.Instance.SetMeshLightIntensity(objectHit);
                       
                        PavingManager.IsDraging = true;
                        MeshManager.CurMeshObject = currentMesh.gameObject;

                        if (MeshManager.Instance._isFinding)
                        {
                            MeshPanel.instance.Show();
                            MeshControlContentPanel.instance.Show();
                            MeshManager.Instance._isFinding = false;
                        }
                        else
                        {
                            MeshControlContentPanel.instance.Show();
                        }
                    }
                    else
                    {
                        if (MeshManager.selectedDM)
                        {
                            MeshManager.selectedDM.EnableControl = false;
                        }

                        if (MeshManager.CurMeshObject != null && !MeshManager.Instance._isFinding)
                        {
                            MeshManager.Instance.ReSetMeshLightIntensity();
                        }

                        if (MeshManager.CurMeshObject != null)
                        {
                            MeshManager.CurMeshObject = null;
                            MeshManager.Instance.CurMesh = null;
                        }
                        
                        PavingManager.IsDraging = false;

                        if (MeshManager.Instance._isFinding)
                        {
                            MeshPanel.instance.Hide();
                            MeshControlContentPanel.instance.Hide();
                        }
                        else
                        {
                            MeshControlContentPanel.instance.Hide();
                        }
                    }
                
                }
                else
                {
                    if (MeshManager.selectedDM)
                    {
                        MeshManager.selectedDM.EnableControl = false;
                    }

                    if (MeshManager.CurMeshObject != null && !MeshManager.Instance._isFinding)
                    {
                        MeshManager.Instance.ReSetMeshLightIntensity();
                    }

                    if (MeshManager.CurMeshObject != null)
                    {
                        MeshManager.CurMeshObject = null;
                        MeshManager.Instance.CurMesh = null;
                    }
                    
                    PavingManager.IsDraging = false;
                    
                    if (MeshManager.Instance._isFinding)
                    {
                        MeshPanel.instance.Hide();
                        MeshControlContentPanel.instance.Hide();
                    }
                    else
                    {
                        MeshControlContentPanel.instance.Hide();
                    }
                }
            }
        }
    }
}
