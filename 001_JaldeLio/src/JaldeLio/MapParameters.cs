/*
 * Maps an XML map element in a fixed namespace onto thirteen string attributes, read and written
 * with XmlSerializer; numeric-looking values such as height and width stay unparsed strings. The
 * file-name constructor deserializes a temporary instance and copies each field onto itself,
 * because a constructor cannot replace this. Deserialize and Serialize each open, process and
 * close a stream over the named file.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
namespace JaldeLio
{
  /// <summary>
  /// The root element must be named map and carry this namespace, or XmlSerializer rejects the
  /// document. ComVisible(false) hides the class from COM clients.
  /// </summary>
  [XmlRootAttribute(Namespace = "http://www.mapsuite.example/xmlns/map", ElementName = "map")]
  [ComVisible(false)]
  public class MapParameters
  {
    [XmlAttribute()]
    public String application;
    [XmlAttribute()]
    public String file;
    [XmlAttribute()]
    public String scope;
    [XmlAttribute()]
    public String height;
    [XmlAttribute()]
    public String width;
    [XmlAttribute()]
    public String units;
    [XmlAttribute()]
    public String layer;
    [XmlAttribute()]
    public String field;
    [XmlAttribute()]
    public String value;
    [XmlAttribute()]
    public String corners;
    [XmlAttribute()]
    public String projParams;
    [XmlAttribute()]
    public string projName;
    [XmlAttribute()]
    public string copyright;
    /// <summary>
    /// XmlSerializer needs this parameterless constructor to create instances.
    /// </summary>
    public MapParameters()
    { 
    }
    public MapParameters(string XMLFileName)
    {
      MapParameters mpTemp = null;
      mpTemp = Deserialize(XMLFileName);

      this.application = mpTemp.application;
      this.copyright = mpTemp.copyright;
      this.corners = mpTemp.corners;
      this.file = mpTemp.file;
      this.height = mpTemp.height;
      this.projName = mpTemp.projName;
      this.projParams = mpTemp.projParams;
      this.scope = mpTemp.scope;
      this.units = mpTemp.units;
      this.width = mpTemp.width;
      this.layer = mpTemp.layer;
      this.field = mpTemp.field;
      this.value = mpTemp.value;
      mpTemp = null;
    }
    /// <summary>
    /// Attributes missing from the file stay null in the returned object.
    /// </summary>
    public static MapParameters Deserialize(string XMLFileName)
    {
      XmlSerializer sz = new XmlSerializer(typeof(MapParameters));
      StreamReader sr = null;
      sr = new StreamReader(XMLFileName);
      MapParameters mp = (MapParameters)sz.Deserialize(sr);
      sr.Close();
      sr = null;
      return mp;
    }
    /// <summary>
    /// StreamWriter overwrites any existing file. The method returns true whenever it returns,
    /// since failures surface as exceptions.
    /// </summary>
    public bool Serialize(string XMLFileName)
    {
      XmlSerializer sz = new XmlSerializer(typeof(MapParameters));
      StreamWriter sw = null;
      sw = new StreamWriter(XMLFileName);
      sz.Serialize(sw, this);
      sw.Close();
      sw = null;
      return true;
    }
  }
}
