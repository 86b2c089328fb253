/*
 * Declares two native functions linked into the iOS binary and wraps each in a public method that
 * calls it directly.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public static class IosVolue
{
    [DllImport("__Internal")]
    private static extern void MutePlay();

    [DllImport("__Internal")]
    private static extern void DefaultPlay();

    public static void SetVolume()
    {
        MutePlay();
    }

    public static void SetDefaultVolume()
    {
        DefaultPlay();
    }
}
