/*
 * Parses one folder response message into status fields and a list of folders. The element name
 * arrives as startLocalName, so the same parser serves any response message with this layout. The
 * reader must be on that element's start tag, where the ResponseClass attribute is read. Parse
 * then steps through the nodes, filling MessageText, ResponseCode, DescriptiveLinkKey and
 * MessageXml, and builds a typed object for each child of a Folders container, until the named
 * element closes.
 */
using System.Collections.Generic;

using System.Xml;

namespace Independentsoft.Exchange
{
    public class FolderInfoResponse : Response
    {
        /// <summary>
        /// Holds every folder kind from the response in document order. The specialised kinds are
        /// stored as Folder, so reaching their own members needs a type check or cast.
        /// </summary>
        IList<Folder> folders = new List<Folder>();

        private FolderInfoResponse()
        {
        }

        internal FolderInfoResponse(XmlTextReader reader, string startLocalName)
        {
            Parse(reader, startLocalName);
        }

        private void Parse(XmlTextReader reader, string startLocalName)
        {
            // GetAttribute reads the current node, so this runs before the reader moves. An absent
            // or empty ResponseClass leaves the inherited default.
            string responseClass = reader.GetAttribute("ResponseClass");

            if (responseClass != null && responseClass.Length > 0)
            {
                base.responseClass = EnumUtil.ParseResponseClass(responseClass);
            }

            while (true)
            {

                if (reader.IsStartElement() && reader.LocalName == "MessageText" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    base.message = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "ResponseCode" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    string value = reader.ReadString();
                    responseCode = EnumUtil.ParseResponseCode(value);
                }
                else if (reader.IsStartElement() && reader.LocalName == "DescriptiveLinkKey" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    descriptiveLinkKey = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "MessageXml" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    xmlMessage = reader.ReadInnerXml();
                }
                else if (reader.IsStartElement() && reader.LocalName == "Folders" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    // Each child is matched by its types-namespace name to a folder class whose
                    // reader constructor parses it. Other child names are stepped over node by
                    // node and not stored.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "Folder" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            Folder folder = new Folder(reader);
                            folders.Add(folder);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "CalendarFolder" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            CalendarFolder folder = new CalendarFolder(reader);
                            folders.Add(folder);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "ContactsFolder" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            ContactsFolder folder = new ContactsFolder(reader);
                            folders.Add(folder);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "TasksFolder" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            TasksFolder folder = new TasksFolder(reader);
                            folders.Add(folder);
                        }
                        else if (reader.IsStartElement() && reader.LocalName == "SearchFolder" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                        {
                            SearchFolder folder = new SearchFolder(reader);
                            folders.Add(folder);
                        }

                        // Stops at </Folders> or a self-closing <Folders/>; control then falls
                        // through to the outer end check and the next Read.
                        if (reader.LocalName == "Folders" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement == true))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }

                // Only an element with the given name in the messages namespace ends parsing, so a
                // same-named types-namespace element does not stop it. An end tag breaks and a
                // self-closing element returns; both leave the reader on that node.
                if (reader.LocalName == startLocalName && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    else if (reader.IsEmptyElement == true)
                    {
                        return;
                    }
                }

                reader.Read();
            }
        }

        public IList<Folder> Folders
        {
            get
            {
                return folders;
            }
        }
    }
}
