/*
 * P/Invoke declarations for Windows CE kernel events: create or open a named event, set, reset or
 * pulse it through EventModify with an EVENT code, wait on it, and close the handle. Every call
 * keeps its Win32 error for Marshal.GetLastWin32Error.
 */
using System;
using System.Runtime.InteropServices;

namespace BelmeLor.Coms
{
  /// <summary>
  /// The coredll event calls that EventWaitHandle wraps.
  /// </summary>
  internal static class NativeMethods
  {
    public enum EVENT
    {
      PULSE = 1,
      RESET = 2,
      SET = 3
    }

    /// <summary>
    /// WaitForSingleObject returns this when the timeout passes before the event is signalled.
    /// </summary>
    public const int WAIT_TIMEOUT = 0x102;

    [DllImport("coredll.dll", SetLastError = true)]
    public static extern IntPtr CreateEvent(IntPtr lpEventAttributes, bool bManualReset, bool bInitialState, string lpName);

    [DllImport("coredll.dll", SetLastError = true)]
    public static extern IntPtr OpenEvent(int dwDesiredAccess, bool bInheritHandle, string lpName);

    [DllImport("coredll.dll", SetLastError = true)]
    public static extern bool EventModify(IntPtr hEvent, EVENT ef);

    [DllImport("coredll.dll", SetLastError = true)]
    public static extern int WaitForSingleObject(IntPtr hHandle, int dwMilliseconds);

    [DllImport("coredll.dll", SetLastError = true)]
    public static extern bool CloseHandle(IntPtr hObject);
  }
}
