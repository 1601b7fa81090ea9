// Stand-in for Crestron.SimplSharp.CrestronXml.XmlTextReader: the SDK's XML reader, handing on to System.Xml's.
namespace Crestron.SimplSharp.CrestronXml
{
    public class XmlTextReader
    {
        /// <summary>The .NET reader behind this one.</summary>
        public System.Xml.XmlTextReader _reader;
        public XmlTextReader(System.Xml.XmlTextReader reader) { _reader = reader; }
    }
}
