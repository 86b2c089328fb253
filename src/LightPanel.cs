/*
 * Binds a slider to ShaderUtility.GlobalLightIntensity: enabling loads the current value into the
 * slider and label, and each slider change writes it back and shows it as a whole percentage.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using com.sytelor;

public class LightPanel : MonoBehaviour
{

    [SerializeField] private UISlider _slider;
    [SerializeField] private UILabel _sliderValue;
    
    private void OnEnable()
    {
        var cache = ShaderUtility.GlobalLightIntensity;
        _slider.value = cache;
        // The cast truncates toward zero, so 0.456 shows as 45.
        _sliderValue.text = ((int) (cache * 100f)).ToString();
        EventDelegate.Add(_slider.onChange, _ChangeSliderValue);
    }

    private void _ChangeSliderValue()
    {
        ShaderUtility.GlobalLightIntensity = _slider.value;
        _sliderValue.text = ((int)(_slider.value * 100f)).ToString();
    }
}
