// Stand-in for NGUI's UILabel: holds its text and sizes itself by an estimate of the glyphs.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public partial class UILabel : UIWidget
{
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

    [SerializeField] string mText = "";
    [SerializeField] int mFontSize = 16;
    [SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
    [SerializeField] Color mEffectColor = Color.black;
    [SerializeField] int mSpacingX;
    [SerializeField] int mSpacingY;
    [SerializeField] int mMaxLineCount;
    [SerializeField] bool mMultiline = true;
    [SerializeField] NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
    string mProcessedText = "";
    Vector2 mPrintedSize;

    public string text
    {
        get { return mText; }
        set
        {
            if (value == null) value = "";
            if (mText == value) return;
            mText = value;
            ProcessText();
        }
    }

    public int fontSize { get { return mFontSize; } set { value = Mathf.Clamp(value, 0, 256); if (mFontSize != value) { mFontSize = value; ProcessText(); } } }
    public int defaultFontSize { get { return mFontSize; } }
    public Overflow overflowMethod { get { return mOverflow; } set { if (mOverflow != value) { mOverflow = value; ProcessText(); } } }
    public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }
    public int spacingX { get { return mSpacingX; } set { mSpacingX = value; ProcessText(); } }
    public int spacingY { get { return mSpacingY; } set { mSpacingY = value; ProcessText(); } }
    public int maxLineCount { get { return mMaxLineCount; } set { mMaxLineCount = value; ProcessText(); } }
    public bool multiLine { get { return mMultiline; } set { mMultiline = value; ProcessText(); } }
    public NGUIText.Alignment alignment { get { return mAlignment; } set { if (mAlignment != value) { mAlignment = value; MarkAsChanged(); } } }
    public string processedText { get { return mProcessedText; } }
    public Vector2 printedSize { get { return mPrintedSize; } }

    float LineHeight { get { return mFontSize + mSpacingY; } }

    float GlyphWidth(char c) { return (c >= 0x2E80 ? mFontSize : mFontSize * 0.5f) + mSpacingX; }

    /// <summary>Breaks the text into lines no wider than maxWidth (no limit when zero or less).</summary>
    List<string> WrapLines(string s, float maxWidth)
    {
        var lines = new List<string>();
        foreach (string para in NGUIText.StripSymbols(s).Replace("\r", "").Split('\n'))
        {
            var sb = new StringBuilder();
            float w = 0f;
            foreach (char c in para)
            {
                float gw = GlyphWidth(c);
                if (maxWidth > 0f && mMultiline && w + gw > maxWidth && sb.Length > 0) { lines.Add(sb.ToString()); sb.Length = 0; w = 0f; }
                sb.Append(c);
                w += gw;
            }
            lines.Add(sb.ToString());
        }
        return lines;
    }

    float LineWidth(string line) { float w = 0f; foreach (char c in line) w += GlyphWidth(c); return w; }

    public void ProcessText()
    {
        List<string> lines = WrapLines(mText, mOverflow == Overflow.ResizeFreely ? 0f : width);
        if (mMaxLineCount > 0 && lines.Count > mMaxLineCount) lines.RemoveRange(mMaxLineCount, lines.Count - mMaxLineCount);
        float maxW = 0f;
        foreach (var l in lines) maxW = Mathf.Max(maxW, LineWidth(l));
        mPrintedSize = new Vector2(maxW, lines.Count * LineHeight - mSpacingY);
        mProcessedText = string.Join("\n", lines);
        if (mOverflow == Overflow.ResizeFreely)
            SetDimensions(Mathf.Max(minWidth, Mathf.CeilToInt(maxW)), Mathf.Max(minHeight, Mathf.CeilToInt(mPrintedSize.y)));
        else if (mOverflow == Overflow.ResizeHeight)
            height = Mathf.Max(minHeight, Mathf.CeilToInt(mPrintedSize.y));
        MarkAsChanged();
    }

    /// <summary>Whether the text fits in the label's width and the given height; final is what fits.</summary>
    public bool Wrap(string text, out string final) { return Wrap(text, out final, 1000000); }

    public bool Wrap(string text, out string final, int height)
    {
        List<string> lines = WrapLines(text ?? "", width);
        int max = Mathf.Max(1, Mathf.FloorToInt((height + mSpacingY) / LineHeight));
        if (mMaxLineCount > 0) max = Mathf.Min(max, mMaxLineCount);
        bool fits = lines.Count <= max;
        if (!fits) lines.RemoveRange(max, lines.Count - max);
        final = string.Join("\n", lines);
        return fits;
    }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mOverflow == Overflow.ResizeFreely || mOverflow == Overflow.ResizeHeight) ProcessText();
    }
}

public static partial class NGUIText
{
    public enum Alignment { Automatic, Left, Center, Right, Justified }

    static readonly System.Text.RegularExpressions.Regex kSymbols =
        new System.Text.RegularExpressions.Regex(@"\[(?:[0-9a-fA-F]{6}(?:[0-9a-fA-F]{2})?|-|/?[bisu]|/?sub|/?sup|/?url(?:=[^\]]*)?|c|/c)\]");

    /// <summary>The text without its colour and style markup ([rrggbb], [-], [b], ...).</summary>
    public static string StripSymbols(string text) { return text == null ? "" : kSymbols.Replace(text, ""); }
}
