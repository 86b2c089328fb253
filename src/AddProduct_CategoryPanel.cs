/*
 * Lets the user pick a goods category by walking a tree fetched one level at a time by parent id,
 * starting at root "0". _categoryIndex holds the depth: opening a child raises it and loads that
 * id, while going back lowers it and reloads the root or a remembered id. Rows are pooled and
 * reused across levels, and confirming hands the selected AddProdCategory.lastModel to
 * AddProduct.SetCategory. _titleList and _parentId are stacks with their top at index 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

public class AddProduct_CategoryPanel : MonoBehaviour{
    public static AddProduct_CategoryPanel instance = null;

    [SerializeField] GameObject _root;
    [SerializeField] GameObject _back;
    [SerializeField] UILabel _title;
	[SerializeField] GameObject _confirm;

	[SerializeField] GameObject _backLastCategroy;

	[SerializeField] Transform _parent;
	[SerializeField] AddProdCategory _prefab;
	[SerializeField] GameObject _addCategory;
	/// <summary>
	/// Y of the add button when there are no rows; each row moves it down one cell, e.g. 700 with
	/// cell height 100 and 3 rows gives 400.
	/// </summary>
	[SerializeField] float _addCategStartPosY = 700f;

	UIGrid _mGrid;
	/// <summary>
	/// Maps each row's transform to its component; rows are only hidden, never destroyed here, so
	/// entries stay valid.
	/// </summary>
	Dictionary<Transform, AddProdCategory> _cacheItem = new Dictionary<Transform, AddProdCategory>();
	List<string> _titleList = new List<string> ();
	List<string> _parentId = new List<string> ();
	string _lastId;
	int _categoryIndex;
	string _firstCategoryId;
	string _secondCategoryId;
	bool _isShowBack;

    void Awake() {
        instance = this;
    }

    void OnDestroy() {
        instance = null;
    }

	UIGrid _grid {
		get {
			if (null == _mGrid) {
				_mGrid = _parent.GetComponent<UIGrid> ();
			}
			return _mGrid;
		}
	}

	void Start () {
		if (UIManager.isIphoneX) {
			_parent.parent.GetComponent<UIPanel>().bottomAnchor.absolute += (int)UIManager.BottomSpace;
		}
		_titleList.Add ("请选择分类");
		_parentId.Add ("0");
		UIEventListener.Get(_back).onClick += _OnBack;
		UIEventListener.Get(_confirm).onClick += _OnConfirm;
		UIEventListener.Get(_backLastCategroy).onClick += _OnBackLast;
		UIEventListener.Get(_addCategory).onClick += _OnAddCategory;
	}

	//打开选择品类的界面
    public void Open () {
        _root.SetActive (true);
		_categoryIndex = 0;
		if (_titleList.Count > 1) {
			// RemoveRange keeps only the last element, the bottom entry seeded in Start, so every
			// open starts from the root.
			_titleList.RemoveRange (0, _titleList.Count - 1);
		}
		if (_parentId.Count > 1) {
			_parentId.RemoveRange (0, _parentId.Count - 1);
		}
		_title.text = "请选择分类";
		_HideBackBrn ();
		_back.SetActive (true);
		// Loads the root after 0.2 seconds; Invoke finds the method by name, so renaming
		// _InvokeInst breaks this.
		Invoke ("_InvokeInst", 0.2f);
		_confirm.SetActive (false);
    }

    void _OnBack (GameObject g) {
        _root.SetActive (false);
        Debug.Log("关闭页面");
    }

	void _OnConfirm (GameObject g) {
		if (null != AddProdCategory.lastModel) {
			Debug.Log (AddProdCategory.lastModel.name + "  " + AddProdCategory.lastModel.id);
		}
		_root.SetActive (false);
		// Without a selected row the panel closes and the form keeps its previous category.
		if (null != AddProdCategory.lastModel) {
			AddProduct.instance.SetCategory (AddProdCategory.lastModel.name, AddProdCategory.lastModel.id);

		}
	}

	void _InvokeInst () {
		_InstCategory ("0");
	}

	/// <summary>
	/// Stores the id so RefreshCategory reloads the same level; a null or empty reply leaves the
	/// current rows untouched.
	/// </summary>
	void _InstCategory (string id) {
		_lastId = id;
		ModelManager.OnGetGoodsCategory (AppConfig.IsLogined, (List<GoodsCategoryItem> list) => {
			if (null == list || list.Count < 1) {
				return;
			}
			StartCoroutine(_Inst (list));
		}, id);
	}

	public void RefreshCategory () {
		// Unlike _InstCategory it rebuilds even on an empty reply, which hides every row, and it
		// passes true as an extra argument.
		ModelManager.OnGetGoodsCategory (AppConfig.IsLogined, (List<GoodsCategoryItem> list) => {
			StartCoroutine(_Inst (list));
		}, _lastId, true);
	}

	/// <summary>
	/// Reuses existing rows before creating new ones: with 5 rows and 3 items, the first three are
	/// refilled and two hidden; with 2 rows and 4 items, two are refilled and two created. Hidden
	/// rows still count as children.
	/// </summary>
	IEnumerator _Inst (List<GoodsCategoryItem> list) {
		int dataCount = null == list? 0 : list.Count;
		int childCount = _parent.childCount;
		AddProdCategory.RestLast ();
		_SetAddCategoryBtnPos (dataCount);
		if (childCount > dataCount) {
			for (int i = 0; i < dataCount; i++) {
				AddProdCategory prefab = _cacheItem[_parent.GetChild(i)];
				prefab.InfoSet (list[i]);
				prefab.Show ();
			}
			for (int i = dataCount; i < childCount; i++) {
				AddProdCategory prefab = _cacheItem[_parent.GetChild(i)];
				prefab.Hide ();
			}
		} else {
			for (int i = 0; i < dataCount; i++){
				if (i < childCount) {
					AddProdCategory prefab = _cacheItem[_parent.GetChild(i)];
					prefab.InfoSet (list[i]);
					prefab.Show ();
				} else {
					_Inst().InfoSet (list[i]);
				}
			}
		}
		_grid.Reposition ();
		UIScrollView scvi = _parent.parent.GetComponent<UIScrollView> ();
		scvi.ResetPosition ();
		yield return new WaitForSeconds (0.2f);
		_grid.Reposition ();
		scvi.ResetPosition ();
	}

	AddProdCategory _Inst () {
		AddProdCategory cate = Instantiate<AddProdCategory> (_prefab);
		Transform cateTrans = cate.transform;
		cateTrans.parent = _parent;	
		cateTrans.localScale = Vector3.one;
		cate.openChildCategory = _OpenChild;
		cate.select = _Select;
		_cacheItem.Add (cateTrans, cate);
		return cate;
	}

	void _SetAddCategoryBtnPos (int count) {
		float cellHeight = _parent.GetComponent<UIGrid> ().cellHeight;
		_addCategory.transform.localPosition = new Vector3 (0f, _addCategStartPosY - count * cellHeight, 0f);
	}

	void _OnAddCategory (GameObject g) {
		PopupManager.ShowTitleInputContentBtns ("新增分类", "请输入分类名称", "确认", "取消", (string n) => {
			PopupManager.ShowLoading ("正在添加，请稍后……");
			// The new category goes under _parentId[0], the id at the top of the stack; on success
			// this level reloads and any open category panels for the current layout are
			// refreshed.
			ModelInfo.AddGoodsCategory ((KeyValuePair<bool, GoodsCategoryAddResponseModel> kv) => {
				Loading.Close ();
				if (kv.Key) {
					RefreshCategory ();
					if (UIManager.isIpad) {
						if (null != Ipad_ProdCategoryPanel.instance) {
							Ipad_ProdCategoryPanel.instance.isRefresh = true;
						}
						if(null != Ipad_SceneProdSeriesPanel.instance){
							Ipad_SceneProdSeriesPanel.instance.Refresh();
						}
					} else {
						if (null != ProductFiltratePanel.instance) {
							ProductFiltratePanel.instance.RefreshAngin ();
						}
						if(null != ProdCategoryForScene.instance){
							ProdCategoryForScene.instance.RefreshAgin();
						}
					}
				} else {
					PopupManager.ShowTitleBtn (kv.Value.errmsg, "确认");
				}
			}, n, _parentId[0]);
		});
	}

	void _OpenChild (string id, string name) {
		_categoryIndex++;
		_InstCategory (id);
		_ShowBackBtn ();
		_back.SetActive (false);
		// Depth 1 stores its id in _firstCategoryId; any deeper level overwrites
		// _secondCategoryId.
		if (_categoryIndex == 1) {
			_firstCategoryId = id;
		} else {
			_secondCategoryId = id;
		}
	}

	void _Select (string name) {
		_confirm.SetActive (true);
	}

	public void HideConfirm () {
		_confirm.SetActive (false);
	}

	void _OnBackLast (GameObject g) {
		Debug.Log ("返回上一级");
		// Depth is lowered before choosing what to reload: going back from depth 2 reloads
		// _firstCategoryId, and going back from depth 1 reloads the root.
		_categoryIndex--;
		_BackSetTitle ();
		if (_categoryIndex == 0) {
			_InstCategory ("0");
			_HideBackBrn ();
			_back.SetActive (true);
		} else if (_categoryIndex == 1){
			_InstCategory (_firstCategoryId);
		} else {
			_InstCategory (_secondCategoryId);
		}
	}

	void _ShowBackBtn () {
		// _isShowBack mirrors the button's state, so repeated calls do nothing.
		if (_isShowBack) {
			return;
		}
		_isShowBack = true;
		_backLastCategroy.SetActive (true);
	}

	void _HideBackBrn () {
		if (!_isShowBack) {
			return;
		}
		_isShowBack = false;
		_backLastCategroy.SetActive (false);
	}

	/// <summary>
	/// Pushes the id on every call but the title only when isInsert is true, so the two stacks can
	/// differ in length.
	/// </summary>
	public void SetTitle (string name, string id, bool isInsert) {
		_title.text = name;
		_parentId.Insert (0, id);
		if (isInsert) {
			_titleList.Insert (0, name);
		}
	}

	void _BackSetTitle () {
		// Titles are pushed only for level-1 rows, so one is popped only on the way back to the root.
		// Each list keeps at least its last entry, so index 0 is always valid.
		if (_categoryIndex == 0 && _titleList.Count > 1) {
			_titleList.RemoveAt (0);
		}
		if (_parentId.Count > 1) {
			_parentId.RemoveAt (0);
		}
		string s = null == _titleList || _titleList.Count < 1 ? "请选择分类" : _titleList[0];
		_title.text = s;
		Resources.UnloadUnusedAssets ();
		System.GC.Collect ();
	}
}
