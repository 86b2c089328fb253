/*
 * Shows one product in a list: InfoSet binds a GoodsListItem, resets the thumbnail to a gray
 * 142x142 placeholder and loads the picture asynchronously. Selection is shared through static
 * fields, so only the last selected item keeps a visible border. Recycled items re-highlight when
 * they are bound to the selected id. A click selects the item, stops camera auto-rotation and
 * opens the paving panels for the product.
 */
using UnityEngine;

public class ProductForExperience : MonoBehaviour {
	[SerializeField] private UITexture _image;
	[SerializeField] private UILabel _name;
	[SerializeField] private UISprite _border;
	[SerializeField] private GameObject _openDetails;

	public UITexture ProductImage {
		get {
			return _image;
		}
		set {
			_image = value;
		}
	}

	public static ProductForExperience _last;
	public static com.sytelor.GoodsListItem current;
	private com.sytelor.GoodsListItem _model;
	private static string _selectId = string.Empty;

	public com.sytelor.GoodsListItem ProductModel {
		get {
			return _model;
		}
	}

	public UITexture UITex {
		get {
			return _image;
		}
		set {
			_image = value;
		}
	}

	/// <summary>
	/// Destroying any one item clears the shared selection for all items.
	/// </summary>
	void OnDestroy() {
		_last = null;
		current = null;
		_selectId = string.Empty;
	}

	void Start() {
		if(null != _openDetails) {
			UIEventListener.Get(_openDetails).onClick += _OpenProductInfo;
		}
	}

	public void Click() {
		this.OnClick();
    }

	/// <summary>
	/// NGUI sends the OnClick message to the object when it is clicked; Click lets code trigger the
	/// same path.
	/// </summary>
	private void OnClick() {
		this.Select();

		this._StopRotate();

		ProductForExperience.current = _model;
		CurrentPaveGroup.instance.Open();
		RightGroup.instance.Open();
		PaveCategoryPanel.instance.InstPaveCategory(_model);
	}

	private void _StopRotate() {
		// If auto-rotation was on, this runs once more 0.2 s later; by then the flag is false
		// unless something set it again.
		if(com.sytelor.AppConfig.IsAutoRotateCamera) {
			this.Invoke("_StopRotate", 0.2f);
		}
		com.sytelor.AppConfig.IsAutoRotateCamera = false;
	}

	public void InfoSet(com.sytelor.GoodsListItem productModel) {
		_model = productModel;
		_name.text = productModel.name;

		_image.mainTexture = UIManager.defauleGray;
		_image.keepAspectRatio = UIWidget.AspectRatioSource.Free;
		_image.width = 142;
		_image.height = 142;
		if(productModel.id == _selectId) {
			this.Checked();
			_last = this;
		}
		else {
			this.Uncheck();
		}

		productModel.GetPicture_128((image)=>{
			// The item may have been rebound to another product while the picture loaded, so a
			// result for the old product is dropped.
			if(_model != productModel) {
				return;
			}
			if(null != image) {
				_image.SetImage(image, 142, 142);
			}
			else {
				// With no 128 picture, falls back to the 256 one and applies the same check for a
				// rebound item.
				productModel.GetPicture_256((tex256)=>{
					if(null != tex256 && _model == productModel) {
						_image.SetImage(tex256, 142, 142);
					}
				});
				_image.SetImage(image, 142, 142);
			}
		});
	}

	public void Select() {
		if(null != _last) {
			_last.Uncheck();
		}
		current = _model;
		_selectId = _model.id;
		this.Checked();
		_last = this;
	}

	public void Checked() {
		_border.alpha = 1;
	}

	public void Uncheck() {
		_border.alpha = 0;
	}

	private void _OpenProductInfo(GameObject g) {
		ProductDetails.instance.InfoSet(_model, null);
	}
}
