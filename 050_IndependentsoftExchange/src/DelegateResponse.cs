/*
 * Reads a delegate response from an XML stream into a Response subclass. It fills the inherited
 * status fields (server version, response class, code, message text, link key and message XML),
 * adds one DelegateUserResponse per delegate user element and records the meeting-request delivery
 * setting. The internal constructor runs the whole parse, so the object is complete once
 * construction returns. The outer loop scans the entire stream, and an inner loop reads the
 * element named by startLocalName until its end.
 */
using System;
using System.Xml;
using System.IO;
using System.IO.Compression;
using System.Collections.Generic;

namespace Independentsoft.Exchange
{
    public class DelegateResponse : Response
    {
        /// <summary>
        /// Starts empty and is only appended to, so it stays empty when the response names no
        /// delegate users.
        /// </summary>
        private IList<DelegateUserResponse> delegateUserResponses = new List<DelegateUserResponse>();
        /// <summary>
        /// Remains None unless a DeliverMeetingRequests element is found inside the start element.
        /// </summary>
        private DeliverMeetingRequests deliverMeetingRequests = DeliverMeetingRequests.None;

        private DelegateResponse()
        {
        }

        internal DelegateResponse(Stream stream, string startLocalName)
        {
            Parse(stream, startLocalName);
        }

        private void Parse(Stream stream, string startLocalName)
        {
            XmlTextReader xmlTextReader = new XmlTextReader(stream);
            // A null resolver stops the reader from fetching any external resources that the
            // document references.
            xmlTextReader.XmlResolver = null;

            while (xmlTextReader.Read())
            {
                // ServerVersionInfo is matched in the types namespace, while every element inside
                // the response is matched in the messages namespace.
                if (xmlTextReader.IsStartElement() && xmlTextReader.LocalName == "ServerVersionInfo" && xmlTextReader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/types")
                {
                    serverVersionInfo = new ServerVersionInfo(xmlTextReader);
                }
                else if (xmlTextReader.IsStartElement() && xmlTextReader.LocalName == startLocalName && xmlTextReader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                {
                    String responseClassAttribute = xmlTextReader.GetAttribute("ResponseClass");

                    // A missing or empty ResponseClass attribute leaves the inherited default
                    // unchanged.
                    if (responseClassAttribute != null && responseClassAttribute.Length > 0)
                    {
                        this.responseClass = EnumUtil.ParseResponseClass(responseClassAttribute);
                    }

                    // Each pass tests the current node and then advances one node. ReadString and
                    // ReadInnerXml have already moved the reader forward, so the end test below
                    // checks whatever node they left behind.
                    while (true)
                    {
                        if (xmlTextReader.IsStartElement() && xmlTextReader.LocalName == "MessageText" && xmlTextReader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            message = xmlTextReader.ReadString();
                        }
                        else if (xmlTextReader.IsStartElement() && xmlTextReader.LocalName == "ResponseCode" && xmlTextReader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            string responseCodeValue = xmlTextReader.ReadString();
                            this.responseCode = EnumUtil.ParseResponseCode(responseCodeValue);
                        }
                        else if (xmlTextReader.IsStartElement() && xmlTextReader.LocalName == "DescriptiveLinkKey" && xmlTextReader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            descriptiveLinkKey = xmlTextReader.ReadString();
                        }
                        else if (xmlTextReader.IsStartElement() && xmlTextReader.LocalName == "MessageXml" && xmlTextReader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            xmlMessage = xmlTextReader.ReadInnerXml();
                        }
                        else if (xmlTextReader.IsStartElement() && xmlTextReader.LocalName == "DelegateUserResponseMessageType" && xmlTextReader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            // The DelegateUserResponse constructor reads its own element from the
                            // shared reader before this loop continues.
                            DelegateUserResponse delegateUserResponse = new DelegateUserResponse(xmlTextReader);
                            this.delegateUserResponses.Add(delegateUserResponse);
                        }
                        else if (xmlTextReader.IsStartElement() && xmlTextReader.LocalName == "DeliverMeetingRequests" && xmlTextReader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages")
                        {
                            string delivgerMeetigRequestValue = xmlTextReader.ReadString();
                            this.deliverMeetingRequests = EnumUtil.ParseDeliverMeetingRequests(delivgerMeetigRequestValue);
                        }
                        // Ends the loop at the closing tag of the start element, or at the start
                        // element itself when it is self-closing. For example, with a self-closing
                        // response element that carries a ResponseClass attribute, the first pass
                        // reads the attribute and breaks at once.
                        if (xmlTextReader.LocalName == startLocalName && xmlTextReader.NamespaceURI == "http://schemas.microsoft.com/exchange/services/2006/messages" && (xmlTextReader.NodeType == XmlNodeType.EndElement || xmlTextReader.IsEmptyElement))
                        {
                            break;
                        }

                        xmlTextReader.Read();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the internal list itself, so any changes a caller makes show up in this
        /// response.
        /// </summary>
        public IList<DelegateUserResponse> DelegateUserResponses
        {
            get { return delegateUserResponses; }
        }

        public DeliverMeetingRequests DeliverMeetingRequests
        {
            get { return deliverMeetingRequests; }
        }
    }
}
