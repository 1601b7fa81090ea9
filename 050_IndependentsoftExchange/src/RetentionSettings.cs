/*
 * Holds retention settings as stored in a user configuration. Parse reads the hold attributes from
 * the element the reader is on, then collects PolicyTag, ArchiveTag and DefaultArchiveTag entries
 * through RetentionPolicyTag's attribute-form constructor, plus the ArchiveSync flag. ToXml
 * rebuilds the same structure: a RetentionHold element, an ArchiveSync element and every tag in
 * list order, all wrapped in UserConfiguration, Info and Data.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Independentsoft.Exchange
{
    public class RetentionSettings
    {
        private bool enabled;
        private string comment;
        private string url;
        private bool fullCrawlRequired;
        private IList<RetentionPolicyTag> retentionPolicyTags = new List<RetentionPolicyTag>();

        public RetentionSettings()
        {
        }

        internal RetentionSettings(XmlTextReader reader)
        {
            Parse(reader);
        }

        private void Parse(XmlTextReader reader)
        {
            // These attributes are read from the reader's current element before any Read call
            // moves past it. For Enabled, any text other than a case-insensitive "true" sets
            // false.
            comment = reader.GetAttribute("RetentionComment");
            url = reader.GetAttribute("RetentionUrl");

            string enabledString = reader.GetAttribute("Enabled");

            if (enabledString != null && enabledString.Length > 0)
            {
                enabled = enabledString.ToLower() == "true" ? true : false;
            }

            // There is no end-tag check, so the loop runs until the reader reaches the end of its
            // input and the reader is exhausted when the constructor returns. Each tag constructor
            // starts on the tag's start element and receives the matching name, so it stops on the
            // right end tag.
            while (reader.Read())
            {
                if (reader.IsStartElement() && reader.LocalName == "PolicyTag")
                {
                    RetentionPolicyTag item = new RetentionPolicyTag(reader, "PolicyTag");
                    retentionPolicyTags.Add(item);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ArchiveTag")
                {
                    RetentionPolicyTag item = new RetentionPolicyTag(reader, "ArchiveTag");
                    retentionPolicyTags.Add(item);
                }
                else if (reader.IsStartElement() && reader.LocalName == "DefaultArchiveTag")
                {
                    RetentionPolicyTag item = new RetentionPolicyTag(reader, "DefaultArchiveTag");
                    retentionPolicyTags.Add(item);
                }
                else if (reader.IsStartElement() && reader.LocalName == "ArchiveSync")
                {
                    string fullCrawlRequiredString = reader.GetAttribute("FullCrawlRequired");

                    if (fullCrawlRequiredString != null && fullCrawlRequiredString.Length > 0)
                    {
                        fullCrawlRequired = fullCrawlRequiredString.ToLower() == "true" ? true : false;
                    }
                }
            }
        }

        /// <summary>
        /// Enabled and FullCrawlRequired are always written as "True" or "False". Comment and URL
        /// appear only when not null and are escaped first. For example, Enabled true with no
        /// comment, no URL and no tags yields a RetentionHold carrying only Enabled="True" and an
        /// ArchiveSync with FullCrawlRequired="False".
        /// </summary>
        internal string ToXml()
        {
            string start = "";

            if (enabled)
            {
                start += " Enabled=\"True\"";
            }
            else
            {
                start += " Enabled=\"False\"";
            }

            if (comment != null)
            {
                start += " RetentionComment=\"" + Util.EncodeEscapeCharacters(comment) + "\"";
            }

            if (url != null)
            {
                start += " RetentionUrl=\"" + Util.EncodeEscapeCharacters(url) + "\"";
            }

            string xml = "<UserConfiguration><Info version=\"Exchange.14\"><Data>";

            xml +="<RetentionHold " + start + "/>";

            if (fullCrawlRequired)
            {
                xml += "<ArchiveSync FullCrawlRequired=\"True\"/>";
            }
            else
            {
                xml += "<ArchiveSync FullCrawlRequired=\"False\"/>";
            }

            foreach (RetentionPolicyTag retentionPolicyTag in retentionPolicyTags)
            {
                xml += retentionPolicyTag.ToXml();
            }


            xml += "</Data></Info></UserConfiguration>";

            return xml;
        }

        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                enabled = value;
            }
        }

        public string Comment
        {
            get
            {
                return comment;
            }
            set
            {
                comment = value;
            }
        }

        public string Url
        {
            get
            {
                return url;
            }
            set
            {
                url = value;
            }
        }

        public bool FullCrawlRequired
        {
            get
            {
                return fullCrawlRequired;
            }
            set
            {
                fullCrawlRequired = value;
            }
        }

        /// <summary>
        /// There is no setter; tags are added to or removed from this list, and ToXml writes them
        /// in order.
        /// </summary>
        public IList<RetentionPolicyTag> RetentionPolicyTags
        {
            get
            {
                return retentionPolicyTags;
            }
        }
    }
}
