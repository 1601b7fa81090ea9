/*
 * XmlSerializer mapping for the inventory document: a root <xml> holding repeated <rx>, <tx> and
 * <atr> children, with each element name collected into one list. The properties of Rx, Tx and Atr
 * carry no attributes, so their child element names must match the lowercase property names
 * exactly. Int fields must hold integer text, or deserialization throws.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

[XmlRoot("xml")]
public class XmlDeviceStatus
{

    /// <summary>
    /// XmlElement without a wrapper means each &lt;rx&gt; sits directly under the root, not inside
    /// a container element.
    /// </summary>
    [XmlElement("rx")]
    public List<Rx> RxList { get; set; }

    [XmlElement("tx")]
    public List<Tx> TxList { get; set; }

    [XmlElement("atr")]
    public List<Atr> AtrList { get; set; }
}

public class Rx
{
    public string name { get; set; }
    public string ip { get; set; }
    public int vstream { get; set; }
    public int astream { get; set; }
    public string mode { get; set; }
    public int playlist { get; set; }
    public string hdmiaud { get; set; }
    public int audio { get; set; }
    public int status { get; set; }
    public int dvi { get; set; }
}

public class Tx {

    public string name { get; set; }
    public string ip { get; set; }
    public int stream { get; set; }
    public string mode { get; set; }
    public int playlist { get; set; }
    public int audio { get; set; }
    public int status { get; set; }
    public int dvi { get; set; }
    public string hdmiaud { get; set; }
    public string resol { get; set; }
    public string colorspace { get; set; }
}

public class Atr {
    public string name { get; set; }
    public string ip { get; set; }
    public int stream { get; set; }
    public int rxstream { get; set; }
    public int headvol { get; set; }
    public int linevol { get; set; }
    public int disabled { get; set; }
    public int rxdisabled { get; set; }
    public int rxmute { get; set; }
    public int status { get; set; }
}
