// Stand-in for NGUI's UIInput: holds the typed value, shows it on its label, fires onChange / onSubmit.
using System.Collections.Generic;
using UnityEngine;

public partial class UIInput : MonoBehaviour
{
    public enum InputType { Standard, AutoCorrect, Password }
    public enum Validation { None, Integer, Float, Alphanumeric, Username, Name, Filename }
    public enum KeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }
    public delegate char OnValidate(string text, int charIndex, char addedChar);

    public static UIInput current;
    public static UIInput selection;

    public UILabel label;
    public InputType inputType = InputType.Standard;
    public KeyboardType keyboardType = KeyboardType.Default;
    public Validation validation = Validation.None;
    public int characterLimit = 0;
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public OnValidate onValidate;

    [SerializeField] protected string mValue;
    [System.NonSerialized] protected string mDefaultText = "";
    [System.NonSerialized] protected bool mLoaded;

    void Init()
    {
        if (mLoaded) return;
        mLoaded = true;
        if (label == null) label = GetComponentInChildren<UILabel>();
        if (label != null) mDefaultText = label.text;
    }

    public string defaultText
    {
        get { Init(); return mDefaultText; }
        set { Init(); mDefaultText = value; UpdateLabel(); }
    }

    public string text { get { return value; } set { this.value = value; } }

    public string value
    {
        get { Init(); return mValue ?? ""; }
        set
        {
            Init();
            value = Validate(value);
            if (value == (mValue ?? "")) { UpdateLabel(); return; }
            mValue = value;
            UpdateLabel();
            ExecuteOnChange();
        }
    }

    public bool isSelected
    {
        get { return selection == this; }
        set
        {
            if (!value) { if (isSelected) UICamera.selectedObject = null; }
            else UICamera.selectedObject = gameObject;
        }
    }

    protected void ExecuteOnChange()
    {
        if (current != null || !EventDelegate.IsValid(onChange)) return;
        current = this;
        try { EventDelegate.Execute(onChange); }
        finally { current = null; }
    }

    protected virtual void OnSelect(bool isSelected)
    {
        if (isSelected) { Init(); selection = this; UICamera.inputHasFocus = true; }
        else if (selection == this) { selection = null; UICamera.inputHasFocus = false; }
        UpdateLabel();
    }

    public void Submit()
    {
        if (!NGUITools.GetActive(this)) return;
        current = this;
        try { EventDelegate.Execute(onSubmit); }
        finally { current = null; }
        UICamera.Notify(gameObject, "OnSubmit", null);
    }

    /// <summary>The text as the field keeps it: each character validated, up to the limit.</summary>
    public string Validate(string text)
    {
        var sb = new System.Text.StringBuilder();
        foreach (char ch in text ?? "")
        {
            if (characterLimit > 0 && sb.Length >= characterLimit) break;
            char c = ch;
            if (onValidate != null) c = onValidate(sb.ToString(), sb.Length, c);
            else if (validation != Validation.None) c = Validate(sb.ToString(), sb.Length, c);
            if (c != 0) sb.Append(c);
        }
        return sb.ToString();
    }

    protected char Validate(string text, int pos, char ch)
    {
        switch (validation)
        {
            case Validation.Integer:
                if (ch >= '0' && ch <= '9') return ch;
                if (ch == '-' && pos == 0 && !text.Contains("-")) return ch;
                return (char)0;
            case Validation.Float:
                if (ch >= '0' && ch <= '9') return ch;
                if (ch == '-' && pos == 0 && !text.Contains("-")) return ch;
                if (ch == '.' && !text.Contains(".")) return ch;
                return (char)0;
            case Validation.Alphanumeric:
                return char.IsLetterOrDigit(ch) && ch < 128 ? ch : (char)0;
            case Validation.Username:
                if (ch >= 'A' && ch <= 'Z') return (char)(ch - 'A' + 'a');
                return (ch >= 'a' && ch <= 'z') || (ch >= '0' && ch <= '9') ? ch : (char)0;
            case Validation.Filename:
                return ":/\\<>|*?\"".IndexOf(ch) >= 0 ? (char)0 : ch;
            case Validation.Name:
                if (char.IsLetter(ch)) return (pos == 0 || text[pos - 1] == ' ') ? char.ToUpperInvariant(ch) : char.ToLowerInvariant(ch);
                return ch == ' ' || ch == '\'' ? ch : (char)0;
        }
        return ch;
    }

    public void UpdateLabel()
    {
        if (label == null) return;
        Init();
        string v = mValue ?? "";
        if (string.IsNullOrEmpty(v) && !isSelected) { label.text = mDefaultText; return; }
        if (inputType == InputType.Password) v = new string('*', v.Length);
        label.text = v;
    }

    protected virtual void Start()
    {
        Init();
        UpdateLabel();
    }
}
