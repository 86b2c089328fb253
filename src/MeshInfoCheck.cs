/*
 * Lets one item at a time show its border. Clicking an item unchecks the previous one, and
 * clicking the checked item again unchecks it and leaves none checked.
 */
using UnityEngine;

public class MeshInfoCheck : MonoBehaviour
{
    [SerializeField] private UISprite _border;

    /// <summary>
    /// Static and shared by all instances; it is cleared whenever any instance is destroyed.
    /// </summary>
    public static MeshInfoCheck _last;

    public void Click()
    {
        OnClick();
    }

    private void OnClick()
    {
        if (_last != null && _last == this)
        {
            _last.Uncheck();
            _last = null;

            return;
        }

        if (_last != null)
        {
            _last.Uncheck();
        }
        _last = this;
        Checked();
    }

    public void Checked()
    {
        _border.alpha = 1;
    }

    public void Uncheck()
    {
        _border.alpha = 0;
    }

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    private void OnDestroy()
    {
        _last = null;
    }
}
