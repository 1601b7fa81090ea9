// Stand-in for Crestron.SimplSharp.CrestronXml.XmlNode, handed on to System.Xml.XmlNode.
namespace Crestron.SimplSharp.CrestronXml
{
    public class XmlNode
    {
        internal System.Xml.XmlNode Node;
        internal XmlNode(System.Xml.XmlNode node) { Node = node; }
        public string InnerText { get { return Node.InnerText; } }
        public XmlNodeList SelectNodes(string xpath) { return new XmlNodeList(Node.SelectNodes(xpath)); }
        public XmlNode SelectSingleNode(string xpath)
        {
            var n = Node.SelectSingleNode(xpath);
            return n == null ? null : new XmlNode(n);
        }
    }
}
