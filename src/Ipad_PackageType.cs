/*
 * Shows one selectable package in a list: InfoSet fills the labels from an item, and a click moves
 * the single visible selection marker here and reports the item's price through clickEvent.
 */
using UnityEngine;

public class Ipad_PackageType : MonoBehaviour {

	public static System.Action<string> clickEvent;

	[SerializeField]
	private UILabel _name;
	[SerializeField]
	private UILabel _price;
	[SerializeField]
	private UILabel _subaccount;

	[SerializeField] 
	private GameObject _select;

	private com.sytelor.SetMealItem _model;

	/// <summary>
	/// Shared by all instances, so the next click can hide this entry's marker.
	/// </summary>
	static Ipad_PackageType _last;

	static com.sytelor.SetMealItem _mealModel;

	public static com.sytelor.SetMealItem mealModel{
		get{ return _mealModel; }
	}

	void OnDestroy(){
		// Destroying any entry clears the shared selection.
		_last = null;
		_mealModel = null;
	}

	void OnClick(){

		if (null != _last) {
			_last._select.SetActive (false);
		}

		_select.SetActive (true);
		_last = this;
		_mealModel = _model;

		if (null != _last)
			_last = this;

		if (null != clickEvent)
			clickEvent (_model.price);

	}

	public void InfoSet( com.sytelor.SetMealItem model ){
		gameObject.SetActive (true);
		_model = model;
		// Tags color name and price separately, and each [-] ends one color.
		_name.text = "[474747]" + model.name + "[-] [F08129]" + model.price + " [-] [474747]元[-]";
		_subaccount.text = model.title;
	}

	public void Close(){
		gameObject.SetActive (false);
	}

}
