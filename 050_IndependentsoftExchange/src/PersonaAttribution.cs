/*
 * Builds a read-only attribution record from an XmlTextReader positioned on an Attribution element
 * in the types namespace. The record holds an Id, a SourceId, a DisplayName, three flags and a
 * FolderId. The internal constructor runs Parse, which walks forward one node at a time until it
 * reaches the closing Attribution tag or finds that element self-closing. Child elements may come
 * in any order, and a repeated child overwrites the earlier value. An instance made with the
 * public constructor keeps every field at its default, because the properties have only getters.
 */
using System;
using System.Xml;

namespace Independentsoft.Exchange
{      
    public class PersonaAttribution
    {
	    private string id;
	    private ItemId sourceId;
	    private string displayName;
	    /// <summary>
	    /// The three flags stay false unless their element carries non-empty text.
	    /// </summary>
	    private bool isWritable;
	    private bool isQuickContact;
	    private bool isHidden;
	    private FolderId folderId;
	      
        public PersonaAttribution()
        {

        }

        /// <summary>
        /// The reader must be on the opening Attribution tag. On return it rests on the closing
        /// Attribution tag, or on the opening tag itself if that element was self-closing.
        /// </summary>
        internal PersonaAttribution(XmlTextReader reader)
        {
            Parse(reader);
        }

        private void Parse(XmlTextReader reader)
        {            
            while (true)
            {
                // Each test checks the namespace as well as the local name, so an element with the
                // same name from another namespace is passed over rather than parsed.
                if (reader.IsStartElement() && reader.LocalName == "Id" && reader.NamespaceURI == Util.TYPE_NAMESPACE)
                {
                    id = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "SourceId" && reader.NamespaceURI == Util.TYPE_NAMESPACE)
                {
                    // ItemId receives the reader and the element name SourceId, and the loop
                    // carries on from wherever that constructor leaves the reader.
                    sourceId = new ItemId(reader, "SourceId");  
                }
                else if (reader.IsStartElement() && reader.LocalName == "DisplayName" && reader.NamespaceURI == Util.TYPE_NAMESPACE)
                {
                    displayName = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsWritable" && reader.NamespaceURI == Util.TYPE_NAMESPACE)
                {
			        // Empty or missing text leaves the flag false. Any other text must be accepted
			        // by Boolean.Parse (true or false, case ignored), or a FormatException ends
			        // parsing.
			        string booleanString = reader.ReadString();		
			  
			        if(booleanString != null && booleanString != String.Empty) 
			        {
				        isWritable = Boolean.Parse(booleanString);
			        }		
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsQuickContact" && reader.NamespaceURI == Util.TYPE_NAMESPACE)
                {
			        string booleanString = reader.ReadString();		
			  
			        if(booleanString != null && booleanString != String.Empty) 
			        {
				        isQuickContact = Boolean.Parse(booleanString);
			        }		
                }
                else if (reader.IsStartElement() && reader.LocalName == "IsHidden" && reader.NamespaceURI == Util.TYPE_NAMESPACE)
                {
			        string booleanString = reader.ReadString();		
			  
			        if(booleanString != null && booleanString != String.Empty) 
			        {
				        isHidden = Boolean.Parse(booleanString);
			        }		
                }
                else if (reader.IsStartElement() && reader.LocalName == "FolderId" && reader.NamespaceURI == Util.TYPE_NAMESPACE)
                {
                    folderId = new FolderId(reader, "FolderId");
                }

                // The end test runs after the child checks on every pass, including the first
                // pass, when the reader is still on the opening Attribution tag.
                if (reader.LocalName == "Attribution" && reader.NamespaceURI == Util.TYPE_NAMESPACE)
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }

                    // A self-closing Attribution element has no end tag, so without this check the
                    // loop would read on into the nodes that follow it.
                    if (reader.IsEmptyElement)
                    {
                        break;
                    }
                }

                reader.Read();
            }
        }

        public string Id
        {
            get { return id; }           
        }

        public ItemId SourceId
        {
            get { return sourceId; }          
        }

        public string DisplayName
        {
            get { return displayName; }           
        }

        public bool IsWritable
        {
            get { return isWritable; }            
        }

        public bool IsQuickContact
        {
            get { return isQuickContact; }            
        }

        public bool IsHidden
        {
            get { return isHidden; }            
        }

        public FolderId FolderId
        {
            get { return folderId; }            
        }
    }
}
