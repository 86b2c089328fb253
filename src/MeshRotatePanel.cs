using UnityEngine;

public class MeshRotatePanel:MonoBehaviour
{
    [SerializeField] private UISlider _slider;
    [SerializeField] private UILabel _sliderValue; 
    
    void OnEnable()
    {
        float yValue = 0;
        //(275，265)=>270  (95,85)=>90
        if (com.sytelor.MeshManager.CurMeshObject.transform.localEulerAngles.x < 275 &&
            com.sytelor.MeshManager.CurMeshObject.transform.localEulerAngles.x > 265 ||
            com.sytelor.MeshManager.CurMeshObject.transform.localEulerAngles.x < 95 &&
            com.sytelor.MeshManager.CurMeshObject.transform.localEulerAngles.x > 85)
        {
            yValue = com.sytelor.MeshManager.CurMeshObject.transform.localEulerAngles.y;
        }
        else
        {
            yValue = com.sytelor.MeshManager.CurMeshObject.transform.localEulerAngles.z;
        }
        
        _slider.value = yValue / 360.0f;
        _sliderValue.text = ((int) yValue).ToString();
       
        EventDelegate.Add(_slider.onChange, _ChangeSliderValue);
    }

    private void _ChangeSliderValue()
    {
        if (com.sytelor.MeshManager.CurMeshObject.transform.localEulerAngles.x < 275 &&
            com.sytelor.MeshManager.CurMeshObject.transform.localEulerAngles.x > 265 ||
            com.sytelor.MeshManager.CurMeshObject.transform.localEulerAngles.x < 95 &&
            com.sytelor.MeshManager.CurMeshObject.transform.localEulerAngles.x > 85)
        {
            com.sytelor.MeshManager.CurMeshObject.transform.localEulerAngles =
                new Vector3(com.sytelor.MeshManager.CurMeshObject.transform.localEulerAngles.x, _slider.value * 360,
                    com.sytelor.MeshManager.CurMeshObject.transform.localEulerAngles.z);

        }
        else
        {
            com.sytelor.MeshManager.CurMeshObject.transform.localEulerAngles =
                new Vector3(com.sytelor.MeshManager.CurMeshObject.transform.localEulerAngles.x,
                    com.sytelor.MeshManager.CurMeshObject.transform.localEulerAngles.y, _slider.value * 360);
        }
        _sliderValue.text = ((int) (_slider.value * 360)).ToString();
    }
}
