using UnityEngine;
using System.Collections.Generic;

public class NguiShaderTest : MonoBehaviour 
{
    [HideInInspector]
    public GameObject _oriImage;

    private int _width;
    private int _height;
    private int _oriHieght;
    private int _oriWidth;

    private UITexture _oriImageTex;

    private Material _mat;
    private UITexture _cullFrame;

    public int Width
    {
        get
        {
            return _width;
        }
        set
        {
            _width = value;
        }
    }

    public int Height
    {
        get
        {
            return _height;
        }
        set
        {
            _height = value;
        }
    }

    public int OriHeight
    {
        get
        {
            return _oriHieght;
        }
        set
        {
            _oriHieght = value;
        }
    }

    public int OriWidth
    {
        get
        {
            return _oriWidth;
        }
        set
        {
            _oriWidth = value;
        }
    }
    // Use this for initialization
    void Start () 
    {
        
    }

    public void SetRender()
    {
        _oriImageTex = _oriImage.GetComponent<UITexture>();
        _cullFrame = _oriImage.transform.Find("CullFrame").GetComponent<UITexture>();
        
        _oriImageTex.onRender += CheckPos;
    }


    void OnDisable()
    {
        _oriImageTex.onRender -= CheckPos;
    }
	// Update is called once per frame
	void Update () 
    {
	}

    /// <summary>
    /// 设置大小
    /// </summary>
    /// <param name="width">width</param>
    /// <param name="height">height</param>
    public void SetSize(int width , int height, int oriWidth, int oriHeight)
    {
        _cullFrame.width = width * _oriImageTex.width / OriWidth;
        _cullFrame.height = height * _oriImageTex.height / oriHeight;
        _cullFrame.transform.localPosition = Vector3.zero;
        float xX = Mathf.Clamp01(((float)width / (float)oriWidth));
        float xY = Mathf.Clamp01(((float)height / (float)oriHeight));

        float uvX = 0.5f - xX / 2f;
        float uvY = 0.5f - xY / 2f;
        _mat.SetVector("_Vector", new Vector4(uvX, uvY, xX, xY));
    }
    /// <summary>
    /// 截取图片
    /// </summary>
    public void CullPic(Texture2D tex,string id)
    {
        //根据判断位置与大小设置位置
        Vector4 vec4 = _mat.GetVector("_Vector");
        float value1 = vec4.x;
        float value2 = vec4.y;
        float scaleValueX = vec4.x + vec4.z;
        float scaleValueY = vec4.y + vec4.w;
        int oriWidth = Mathf.RoundToInt(tex.width * value1);
        int oriHeight = Mathf.RoundToInt(tex.height * value2);
        int rxtWidth = Mathf.RoundToInt(tex.width * scaleValueX);
        int rxtHeight = Mathf.RoundToInt(tex.height * scaleValueY);
        //重新设置截取大小
        int retWidth = rxtWidth - oriWidth;
        int retHeight = rxtHeight - oriHeight;
        List<CullPictureInfo> _list = CullPictureInfoManager.FindListById(id);
        RestoreCullPic(tex, retWidth, retHeight, oriWidth, oriHeight);
        int index = 0;
        if (_list == null)
        {
            Debug.Log("裁剪图片傻了，这里是怎么回事？");
            return;
        }
        if (_list.Count <= 0)
        {
            CullPictureInfoManager.AddToList(id, 0, 0, 0, tex.width, tex.height);
            index = 1;
        }
        else
        {
            index = _list.Count;
        }
        CullPictureInfoManager.AddToList(id, Width, Height, index, retWidth, retHeight);
    }
    //检查位置
    public void CheckPos(Material mat)
    {
        if (_mat == null)
        {
            _mat = mat;
            if (Width == 0 || Height == 0)
            {
                Debug.Log("meiyou kuangao");
            }
            else
            {
                SetSize(Width,Height,OriWidth,OriHeight);
            }
        }
    }
    //设置
    public void SetPos(Vector2 p)
    {
        Vector4 vec4 = _mat.GetVector("_Vector");
        float width = _oriImageTex.width;
        float height = _oriImageTex.height;
        float x = (p.x + width / 2) / width;
        float y = (p.y + height / 2) / height;
        _mat.SetVector("_Vector", new Vector4(x, y, vec4.z,vec4.w));
    }

    //截取图片
    public void RestoreCullPic(Texture2D oriImage , int width ,int height , int xMin , int yMin)
    {
        if (oriImage == null)
        {
            Debug.Log("没有原图，无法截取");
            return;
        }
        //创建截取的图片信息
        Texture2D restoreTexture = new Texture2D(width, height, TextureFormat.RGB24, false);
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                Color c = oriImage.GetPixel(x + xMin,y + yMin);
                
                restoreTexture.SetPixel(x, y, c);
            }
        }

        restoreTexture.Apply();
        //获取路径
        string path = GetPath();
        SaveImageToCache(path, restoreTexture);
        
        //清除无用资源
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    //获取路径
    private string GetPath()
    {
        string directoryName = ProductDetails.instance.Model.id;
        string dirPath = com.sytelor.AppConfig.User_GoodsCullDirectory + directoryName + "/";
        if (!System.IO.Directory.Exists(dirPath))
        {
            System.IO.Directory.CreateDirectory(dirPath);
        }
        List<CullPictureInfo> _list = CullPictureInfoManager.FindListById(directoryName);
        int index = 0;
        if (_list.Count <= 0)
        {
            index = 1;
        }
        else
        {
            index = _list.Count;
        }
        string postFix = ".jpg";
        string filePath = dirPath + directoryName + "-" + index + postFix;
        return filePath;
    }

    //指定路径保存图片
    private void SaveImageToCache(string path, Texture2D texture)
    {
        if (string.IsNullOrEmpty(System.IO.Path.GetExtension(path)))
        {
            Debug.LogError("Invalid path: " + path);
            return;
        }
        var bytes = UnityEngine.ImageConversion.EncodeToPNG(texture);
        System.IO.File.WriteAllBytes(path, bytes);
    }
}
