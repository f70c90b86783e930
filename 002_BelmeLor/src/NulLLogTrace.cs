/*
 * Implements ILogTrace by discarding everything. Every output, section, data, message and error
 * call returns without effect, so it fits wherever a trace sink is required but no log is wanted.
 * Connection stores the value it is given, unlike devCon.
 */
using System;
using BelmeLor.Coms;

namespace BelmeLor
{

  public class NulLLogTrace : ILogTrace
  {
    Connection c;

    public int TXBytes
    {
      get { return iTXBytes; }
      set { iTXBytes = value; }
    }

    public int RXBytes
    {
      get { return iRXBytes; }
      set { iRXBytes = value; }
    }

    public int TXMessage
    {
      get { return iTXMessage; }
      set { iTXMessage = value; }
    }

    public int RXMessage
    {
      get { return iRXMessage; }
      set { iRXMessage = value; }
    }

    public int Errors
    {
      get { return iErrors; }
      set { iErrors = value; }
    }
    /// <summary>
    /// The counters start at zero and change only through their property setters; nothing in this
    /// class increments them.
    /// </summary>
    int iTXBytes;
    int iRXBytes;
    int iTXMessage;
    int iRXMessage;
    int iErrors;

    public NulLLogTrace()
    {
    }

    public Connection Connection
    {
      get
      {
        return c;
      }
      set
      {
        c = value;
      }
    }
    public bool DebugTraceEnabled { get; set; }

    public void output(string txt)
    {
    }

    public void output(string txt, byte[] data, int len)
    {
    }

    /// <summary>
    /// Builds a prefix of the form hh:mm:ss followed by " : " from the local clock, each field
    /// padded to two digits, for example "09:05:07 : ".
    /// </summary>
    static string signature()
    {
      return DateTime.Now.Hour.ToString("D2") + ":" + DateTime.Now.Minute.ToString("D2") + ":" + DateTime.Now.Second.ToString("D2") + " : ";
    }

    public void section(string caption, int stat)
    {
    }

    public void section(string caption)
    {
    }

    public void unsection(string caption, int stat)
    {
    }

    public void unsection(string caption)
    {
    }

    public void unsection(int stat)
    {
    }

    public void unsection()
    {
    }

    public void output(string txt, int stat)
    {
    }

    public void property(string prop, string value)
    {
    }

    public void Close()
    {
    }

    public void Message(string message)
    {
    }

    public void Data(string prefix, byte[] data, int len, LOGGERDATAMODE mode, bool append)
    {
    }

    public void Error()
    {

    }

    /// <summary>
    /// Reads always give null and writes are dropped, independently of the Connection property.
    /// </summary>
    public Connection devCon
    {
      get
      {
        return null;
      }
      set
      {
      }
    }
  }
}
