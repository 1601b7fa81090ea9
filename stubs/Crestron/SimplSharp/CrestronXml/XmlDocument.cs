// Stand-in for Crestron.SimplSharp.CrestronXml.XmlDocument, handed on to System.Xml.XmlDocument.
namespace Crestron.SimplSharp.CrestronXml
{
    public class XmlDocument : XmlNode
    {
        public XmlDocument() : base(new System.Xml.XmlDocument()) { }
        public void Load(string path) { ((System.Xml.XmlDocument)Node).Load(path); }
    }
}
