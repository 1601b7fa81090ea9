// Stand-in for Crestron.SimplSharp.CrestronXml.XmlNodeList, handed on to System.Xml.XmlNodeList.
namespace Crestron.SimplSharp.CrestronXml
{
    public class XmlNodeList
    {
        readonly System.Xml.XmlNodeList _list;
        internal XmlNodeList(System.Xml.XmlNodeList list) { _list = list; }
        public int Count { get { return _list.Count; } }
        public XmlNode this[int i] { get { return new XmlNode(_list[i]); } }
    }
}
