using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace BelmeLor
{
  [DesignerCategory("code")]
  [GeneratedCode("xsd", "2.0.50727.3038")]
  [DebuggerStepThrough]
  [XmlType(AnonymousType = true, Namespace = "belmelor.com")]
  [XmlRoot(Namespace = "belmelor.com", IsNullable = false)]
  public class FirmwareMergedDesc
  {
    private FirmwareMergedDescFirmwareImage[] firmwareImageField;

    [XmlElement("FirmwareImage")]
    public FirmwareMergedDescFirmwareImage[] FirmwareImage
    {
      get
      {
        return firmwareImageField;
      }
      set
      {
        firmwareImageField = value;
      }
    }
  }

  [GeneratedCode("xsd", "2.0.50727.3038")]
  [DebuggerStepThrough]
  [DesignerCategory("code")]
  [XmlType(AnonymousType = true, Namespace = "belmelor.com")]
  public class FirmwareMergedDescFirmwareImage
  {
    private int hardwareField;
    private int formatField;
    private int selectField;
    private int indexField;
    private int offsetField;
    private int sizeField;
    private byte[] headerField;

    public int Hardware
    {
      get
      {
        return hardwareField;
      }
      set
      {
        hardwareField = value;
      }
    }

    public int Format
    {
      get
      {
        return formatField;
      }
      set
      {
        formatField = value;
      }
    }

    public int Select
    {
      get
      {
        return selectField;
      }
      set
      {
        selectField = value;
      }
    }

    public int Index
    {
      get
      {
        return indexField;
      }
      set
      {
        indexField = value;
      }
    }

    public int Offset
    {
      get
      {
        return offsetField;
      }
      set
      {
        offsetField = value;
      }
    }

    public int Size
    {
      get
      {
        return sizeField;
      }
      set
      {
        sizeField = value;
      }
    }

    [XmlElement(DataType = "base64Binary")]
    public byte[] Header
    {
      get
      {
        return headerField;
      }
      set
      {
        headerField = value;
      }
    }
  }
}
