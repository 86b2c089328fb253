// Stand-in for NGUI's UILabel (and NGUIText's markup stripping): holds its text and sizes itself by an estimate of the glyphs.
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
    [SerializeField] int mMaxLineCount;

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
    public Overflow overflowMethod { get { return mOverflow; } set { if (mOverflow != value) { mOverflow = value; ProcessText(); } } }
    public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }
    public int maxLineCount { get { return mMaxLineCount; } set { mMaxLineCount = value; ProcessText(); } }

    /// <summary>A CJK glyph is as wide as the font size, any other half of it.</summary>
    float GlyphWidth(char c) { return c >= 0x2E80 ? mFontSize : mFontSize * 0.5f; }

    /// <summary>Breaks the text (without its markup) into lines no wider than maxWidth (no limit when zero or less).</summary>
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
                if (maxWidth > 0f && w + gw > maxWidth && sb.Length > 0) { lines.Add(sb.ToString()); sb.Length = 0; w = 0f; }
                sb.Append(c);
                w += gw;
            }
            lines.Add(sb.ToString());
        }
        return lines;
    }

    /// <summary>Resizes the label to its text when its overflow says so.</summary>
    void ProcessText()
    {
        List<string> lines = WrapLines(mText, mOverflow == Overflow.ResizeFreely ? 0f : width);
        if (mMaxLineCount > 0 && lines.Count > mMaxLineCount) lines.RemoveRange(mMaxLineCount, lines.Count - mMaxLineCount);
        float maxW = 0f;
        foreach (string l in lines)
        {
            float w = 0f;
            foreach (char c in l) w += GlyphWidth(c);
            maxW = Mathf.Max(maxW, w);
        }
        int h = Mathf.Max(minHeight, lines.Count * mFontSize);
        if (mOverflow == Overflow.ResizeFreely) SetDimensions(Mathf.Max(minWidth, Mathf.CeilToInt(maxW)), h);
        else if (mOverflow == Overflow.ResizeHeight) height = h;
        MarkAsChanged();
    }

    /// <summary>Whether the text fits in the label's width and the given height; final is what fits.</summary>
    public bool Wrap(string text, out string final, int height)
    {
        List<string> lines = WrapLines(text ?? "", width);
        int max = Mathf.Max(1, height / Mathf.Max(1, mFontSize));
        if (mMaxLineCount > 0) max = Mathf.Min(max, mMaxLineCount);
        bool fits = lines.Count <= max;
        if (!fits) lines.RemoveRange(max, lines.Count - max);
        final = string.Join("\n", lines);
        return fits;
    }
}

public static partial class NGUIText
{
    static readonly System.Text.RegularExpressions.Regex kSymbols =
        new System.Text.RegularExpressions.Regex(@"\[(?:[0-9a-fA-F]{6}(?:[0-9a-fA-F]{2})?|-|/?[bisu]|/?sub|/?sup|/?url(?:=[^\]]*)?|c|/c)\]");

    /// <summary>The text without its colour and style markup ([rrggbb], [-], [b], ...).</summary>
    public static string StripSymbols(string text) { return text == null ? "" : kSymbols.Replace(text, ""); }
}
