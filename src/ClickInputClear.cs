/*
 * Selects the attached UIInput when its object is clicked, and logs the input's value on every
 * change.
 */
using UnityEngine;

public class ClickInputClear : MonoBehaviour {

    UIInput _input;

	void Start () {
        _input = transform.GetComponent<UIInput>();
        EventDelegate.Add(_input.onChange, _ChangeInput); 
	}


    void OnClick() {

        _input.isSelected = true;
    }
	
    void _ChangeInput() {

        Debug.Log("--- " + _input.value);
    }
}
