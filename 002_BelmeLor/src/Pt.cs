using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace BelmeLor
{
  [Serializable]
  [XmlType(Namespace = "belmelor.com")]
  [GeneratedCode("xsd", "2.0.50727.1432")]
  [DebuggerStepThrough]
  [DesignerCategory("code")]
  public class Pt
  {
    private float xField;
    private float yField;

    public Pt()
    {
    }

    public Pt(float x, float y)
    {
      X = x;
      Y = y;
    }

    public float X
    {
      get
      {
        return xField;
      }
      set
      {
        xField = value;
      }
    }

    public float Y
    {
      get
      {
        return yField;
      }
      set
      {
        yField = value;
      }
    }
  }
}
