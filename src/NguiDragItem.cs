using UnityEngine;

public class NguiDragItem : MonoBehaviour {

    [SerializeField]
    private GameObject _oriImage;

    private Transform _transform;
    private UITexture _imageTex;
    private UITexture _oriImageTex;
    UIRoot mRoot;
    NguiShaderTest test;
	// Use this for initialization
	void Start () {
        _transform = transform;
        _imageTex = _transform.GetComponent<UITexture>();
        _oriImageTex = _oriImage.GetComponent<UITexture>();
        mRoot = _oriImage.transform.root.GetComponent<UIRoot>();
        test = _oriImage.GetComponent<NguiShaderTest>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void OnDragStart()
    {
        
    }

    public void OnDrag(Vector2 v2)
    {
        CheckPos(v2);
    }

    public void OnDragEnd()
    {
        
    }

    private void CheckPos(Vector2 v2)
    {
        Vector2 leftBottom = _transform.localPosition + _imageTex.localCorners[0];
        Vector2 rightTop = _transform.localPosition + _imageTex.localCorners[2];
        float moveX = v2.x * mRoot.pixelSizeAdjustment;
        float moveY = v2.y * mRoot.pixelSizeAdjustment;
        //x轴判断
        if (leftBottom.x + moveX <= _oriImageTex.localCorners[0].x && moveX < 0)
        {
            moveX = _oriImageTex.localCorners[0].x - leftBottom.x;
        }
        if (leftBottom.y + moveY <= _oriImageTex.localCorners[0].y && moveY < 0)
        {
            moveY = _oriImageTex.localCorners[0].y - leftBottom.y;
        }
        if (rightTop.x + moveX >= _oriImageTex.localCorners[2].x && moveX > 0)
        {
            moveX = _oriImageTex.localCorners[2].x - rightTop.x;
        }
        if (rightTop.y + moveY >= _oriImageTex.localCorners[2].y && moveY > 0)
        {
            moveY = _oriImageTex.localCorners[2].y - rightTop.y;
        }
        _transform.localPosition += _transform.InverseTransformDirection(new Vector3(moveX, moveY, 0));
        Vector2 uvPos = _transform.localPosition + _imageTex.localCorners[0];
        test.SetPos(uvPos);
    }


}
