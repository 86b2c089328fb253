/*
 * Declares a managed copy of the Win32 OPENFILENAME structure and a P/Invoke binding to
 * GetOpenFileName in comdlg32, which shows the Windows open-file dialog. Sequential layout means
 * the field order must match the native structure exactly. GetOpenFileName1 only forwards to the
 * extern call.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
public class OpenFileName
{
    /// <summary>
    /// The caller must set this to the marshalled size of the class before calling, or the dialog
    /// call fails.
    /// </summary>
    public int structSize;
    public IntPtr dlgOwner = IntPtr.Zero;
    public IntPtr instance = IntPtr.Zero;
    public String filter;
    public String customFilter;
    public int maxCustFilter;
    public int filterIndex;
    /// <summary>
    /// Holds the selected path after the call. maxFile gives this buffer's length in characters.
    /// </summary>
    public String file;
    public int maxFile;
    public String fileTitle;
    public int maxFileTitle;
    public String initialDir;
    public String title;
    public int flags;
    public short fileOffset;
    public short fileExtension;
    public String defExt;
    public IntPtr custData = IntPtr.Zero;
    public IntPtr hook = IntPtr.Zero;
    public String templateName;
    public IntPtr reservedPtr = IntPtr.Zero;
    public int reservedInt;
    public int flagsEx;
}
public class WindowDll
{
    [DllImport("Comdlg32.dll", SetLastError = true, ThrowOnUnmappableChar = true, CharSet = CharSet.Auto)]
    public static extern bool GetOpenFileName([In, Out] OpenFileName ofn);
    public static bool GetOpenFileName1([In, Out] OpenFileName ofn)
    {
        return GetOpenFileName(ofn);
    }
	
		
}
