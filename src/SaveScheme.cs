/*
 * Save dialog for one slot, which the scheme panel assigns through Scheme before activating it.
 * Confirm sends the typed name along with the slot's current scheme id, or an empty string if the
 * slot has none. On success, the returned item goes into the slot, refreshing its thumbnail and
 * label. Either way, the input is cleared and the dialog hides.
 */
using UnityEngine;
using com.sytelor;

public class SaveScheme : MonoBehaviour
{

	#region 私有方法
	/// <summary>
	/// 父窗口的Scheme
	/// </summary>
	private Ipad_SchemeItem _scheme;

	[SerializeField]
	private UIInput _nameInput;

	[SerializeField]
    private GameObject _cancelButton;

	[SerializeField]
	private GameObject _sureButton;

	void Start()
	{
		UIEventListener.Get(_cancelButton).onClick = OnCancelButtonClick;
		UIEventListener.Get(_sureButton).onClick = OnSureButtonClick;
	}

	#region 按键响应
	private void OnCancelButtonClick(GameObject go)
	{
		gameObject.SetActive(false);
	}

	private void OnSureButtonClick(GameObject go)
	{
		Debug.Log("Save Scheme");
		ModelInfo.AddPaveScheme((kv) =>
		{
			if (kv.Key)
			{
				Debug.Log("保存成功");
				_scheme.Scheme = kv.Value.dictItem.item;
			}
			else
			{
				Debug.Log("场景未进行任何修改！");
			}

			_nameInput.value = null;
			gameObject.SetActive(false);
		}, _nameInput.value, true, _scheme.Scheme == null ? string.Empty : _scheme.Scheme.id);

	}
	#endregion

	#endregion

	

	public Ipad_SchemeItem Scheme
	{
		get
		{
			return _scheme;
		}

		set
		{
			_scheme = value;
		}
	}
}
