/*
 * Declares a callback type that native code can call with two native pointers and a double.
 */
using System;
using System.Runtime.InteropServices;

namespace LanmeTra
{
    /// <summary>
    /// StdCall must match the calling convention native code uses to call this pointer.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)] //SUIMPROCLIB_API
    public delegate void FrameCapturedEventHandler(IntPtr pMatCapture, IntPtr pbtFrameUnscaledBgr24, double dCaptureTimeMs); 
} //namespace LanmeTra
