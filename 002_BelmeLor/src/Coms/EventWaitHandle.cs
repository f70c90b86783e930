/*
 * Wraps a native event object from NativeMethods in a WaitHandle subclass. Constructors create or
 * open the event and store its handle, Set and Reset signal it through EventModify, WaitOne blocks
 * on WaitForSingleObject, and Close or the finalizer releases the handle. A zero handle from
 * creation or opening throws ApplicationException, so no instance is built around it.
 */
using System;
using System.IO.Ports;
using System.Threading;
using System.Runtime.InteropServices;

namespace BelmeLor.Coms
{
  public class EventWaitHandle : WaitHandle
  {
    // Open existing named event
    public static EventWaitHandle OpenExisting(string name)
    {
      // A failed open returns a zero handle, which the private constructor turns into an
      // ApplicationException.
      return new EventWaitHandle(NativeMethods.OpenEvent(3, false, name));
    }

    public bool Reset()
    {
      return NativeMethods.EventModify(Handle, NativeMethods.EVENT.RESET);
    }
    public bool Set()
    {
      return NativeMethods.EventModify(Handle, NativeMethods.EVENT.SET);
    }

    public EventWaitHandle(bool initialState, EventResetMode mode)
      : this(initialState, mode, null) { }

    /// <summary>
    /// Manual reset is requested only for EventResetMode.ManualReset; any other mode gives an
    /// auto-reset event.
    /// </summary>
    public EventWaitHandle(bool initialState, EventResetMode mode, String name)
      : this(NativeMethods.CreateEvent(IntPtr.Zero, mode == EventResetMode.ManualReset, initialState, name)) { }

    /// <summary>
    /// createdNew is true when the event was newly created, false when one with this name already existed.
    /// </summary>
    public EventWaitHandle(bool initialState, EventResetMode mode, String name, out bool createdNew)
    {
      IntPtr ptr = NativeMethods.CreateEvent(IntPtr.Zero, mode == EventResetMode.ManualReset, initialState, name);
      if (ptr.Equals(IntPtr.Zero))
      {
       throw new ApplicationException("Cannot create " + name);
      }
      createdNew = Marshal.GetLastWin32Error() != 183; // ERROR_ALREADY_EXISTS
      Handle = ptr;
    }

    public override bool WaitOne()
    {
      // -1 is the infinite timeout, so this waits until the event is signalled.
      return WaitOne(-1, false);
    }
    public bool WaitOne(int millisecondsTimeout, bool exitContext)
    {
      // Only WAIT_TIMEOUT yields false; any other wait result, including a failure code, is
      // reported as signalled. exitContext is not used.
      return !(NativeMethods.WaitForSingleObject(Handle, millisecondsTimeout) == NativeMethods.WAIT_TIMEOUT);
    }
    public bool WaitOne(TimeSpan timeout, bool exitContext)
    {
      // TotalMilliseconds is cast to int, so fractions are truncated; for example, 1.9 ms waits 1
      // ms.
      return !(NativeMethods.WaitForSingleObject(Handle, (int)timeout.TotalMilliseconds) == NativeMethods.WAIT_TIMEOUT);
    }
    public override void Close()
    {
      // Suppressing finalization stops the finalizer from closing the same handle a second time.
      GC.SuppressFinalize(this);
      NativeMethods.CloseHandle(Handle);
      Handle = new IntPtr(-1); // To deliberately cause an ObjectDisposedException if it is still accessed.
    }
    private EventWaitHandle(IntPtr aHandle)
    {
      if (aHandle.Equals(IntPtr.Zero))
      {
        throw new ApplicationException("CreateEvent failed");
      }
      Handle = aHandle;
    }
    ~EventWaitHandle()
    {
      NativeMethods.CloseHandle(Handle);
    }
  }
}
