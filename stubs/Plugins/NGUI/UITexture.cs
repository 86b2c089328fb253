// Stand-in for NGUI's UITexture: holds its texture, material and shader (nothing is drawn).
using UnityEngine;

public partial class UITexture : UIBasicSprite
{
    [SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);
    [SerializeField] Texture mTexture;
    [SerializeField] Material mMat;
    [SerializeField] Shader mShader;

    public override Texture mainTexture
    {
        get { return mTexture != null ? mTexture : (mMat != null ? mMat.mainTexture : null); }
        set { if (mTexture != value) { mTexture = value; MarkAsChanged(); } }
    }

    public override Material material { get { return mMat; } set { if (mMat != value) { mMat = value; MarkAsChanged(); } } }
    public Shader shader { get { return mMat != null ? mMat.shader : mShader; } set { mShader = value; MarkAsChanged(); } }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mType == Type.Tiled) return;
        Texture tex = mainTexture;
        if (tex == null) return;
        int w = Mathf.RoundToInt(tex.width * mRect.width);
        int h = Mathf.RoundToInt(tex.height * mRect.height);
        if ((w & 1) == 1) ++w;
        if ((h & 1) == 1) ++h;
        width = w;
        height = h;
    }
}
