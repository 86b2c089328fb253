/*
 * Keeps a slider in step with ShaderUtility.GlobalReflection. It reloads the value on each enable
 * and writes every slider change back. The static _instance lets other code call ValueSet while
 * the panel exists.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using com.sytelor;

public class ReflexPanel : MonoBehaviour
{
    public static ReflexPanel _instance;
    [SerializeField] private UISlider _slider;

    private void Start()
    {        
        EventDelegate.Add(_slider.onChange, _ChangeSliderValue);
        // _instance is set only in Start, so it is null before the first Start and after
        // destruction.
        _instance = this;
    }

    private void OnEnable()
    {
        ValueSet();
    }

    private void OnDestroy()
    {
        _instance = null;
    }

    public void ValueSet()
    {
        var cache = ShaderUtility.GlobalReflection;
        _slider.value = cache;
    }

    private void _ChangeSliderValue()
    {
        ShaderUtility.GlobalReflection = _slider.value;
    }
}
