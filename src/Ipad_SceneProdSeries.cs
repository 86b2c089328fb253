/*
 * A clickable list entry that shows a category's name, a selection highlight, and an arrow when
 * the category has children. A static reference to the last clicked entry and its id keeps a
 * single highlight lit. Clicking clears the previous entry's highlight, and InfoSet relights any
 * entry whose model id matches the remembered id, so the highlight follows the category when
 * entries are refilled with new data.
 */
using UnityEngine;
using com.sytelor;

public class Ipad_SceneProdSeries : MonoBehaviour {

	public callbackAction<string, bool, int> clickEvent;
	
	[SerializeField]
	private UILabel _name;
	
	[SerializeField]
	private GameObject _select;
	
	[SerializeField]
	private GameObject _arrow;
		
	private GoodsCategoryItem _model;
	
	private bool _hasChild = false;
	
	private bool _isShow = true;
	
	private GameObject _obj;
	
	private static Ipad_SceneProdSeries _last = null;
	
	private static string _lastId;
	
	private bool _isSelect;
	
	private bool _isShowArrow;
	
	void Start()
	{
		_obj = gameObject;
	}
	
	void OnClick()
	{
		if(null != _last)
		{
			_last._HideSelect();	
		}
		_ShowSelect();
		
		_last = this;
		// The id is kept as well as the entry because the panel reuses entry objects for other
		// categories; InfoSet compares each new model against this id.
		_lastId = _model.id;
		
		if(null != clickEvent)
		{
			clickEvent(_model.id, _model.name, _hasChild, _model.GetIndex(), _model.parent_id);	
		}
	}
	
	public void InfoSet(GoodsCategoryItem model)
	{
		_model = model;
		_name.text = model.name;
		if(model.id == _lastId)
		{
			_ShowSelect();
			_last = this;
		}
		else
		{
			_HideSelect();	
		}
		
		// The arrow is set inside a callback, so it may change after InfoSet returns; until then
		// _hasChild keeps its previous value, which is false for a new entry.
		model.HasChild((b)=>
		{
			_hasChild = b;
			if(b)
			{
				_ShowArrow();	
			}
			else
			{
				_HideArrow();	
			}
		});
	}
	
	public void Show()
	{
		if(_isShow){
			return;	
		}
		
		_isShow = true;
		_obj.SetActive(true);
	}
	
	public void Hide()
	{
		if(false == _isShow)
		{
			return;	
		}
		
		_isShow = false;
		_obj.SetActive(false);
	}
	
	/// <summary>
	/// The flag checks skip redundant SetActive calls and assume each object starts in the state
	/// the flag's default describes.
	/// </summary>
	void _ShowSelect()
	{
		if(_isSelect)
		{
			return;	
		}
		
		_isSelect = true;
		_select.SetActive(true);
	}
	
	void _HideSelect()
	{
		if(false == _isSelect)
		{
			return;	
		}
		
		_isSelect = false;
		_select.SetActive(false);
	}
	
	void _ShowArrow()
	{
		if(_isShowArrow)
		{
			return;	
		}
		
		_isShowArrow = true;
		_arrow.SetActive(true);
	}
	
	void _HideArrow()
	{
		if(false == _isShowArrow)
		{
			return;	
		}
		
		_isShowArrow = false;
		_arrow.SetActive(false);
	}
}
