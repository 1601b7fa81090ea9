// Stand-in for an Exchange Client Access server (050): HTTP on 127.0.0.1 answering Autodiscover (POX
// /autodiscover/autodiscover.xml and SOAP .../autodiscover.svc: GetUserSettings, GetDomainSettings) and Exchange
// Web Services (/EWS/Exchange.asmx: Unified Messaging operations, FindItem, GetItem, GetConversationItems,
// GetAttachment) from the mailboxes, items and calls it keeps. It never asks for credentials.
// Console commands: "mail <subject>" delivers a message to the inbox; "call <id> <state>" changes a call's state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace Devices
{
    /// <summary>
    /// Parses each request body as XML and dispatches on the URL path: autodiscover.xml goes to
    /// Pox, autodiscover.svc goes to AutodiscoverSoap, and any other path goes to Ews, keyed by the
    /// local name of the first element in the SOAP body. Replies are built from the Users, Items
    /// and Calls collections, which AddMessage, the UM setters and the console Command also change.
    /// A FaultException becomes a SOAP fault with status 500. Any other failure, including a body
    /// that is not XML, becomes status 400 with the bare exception message.
    /// </summary>
    public class ExchangeServer : HttpDevice
    {
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly XNamespace T = "http://schemas.microsoft.com/exchange/services/2006/types";
        static readonly XNamespace M = "http://schemas.microsoft.com/exchange/services/2006/messages";
        static readonly XNamespace A = "http://schemas.microsoft.com/exchange/2010/Autodiscover";
        static readonly XNamespace PoxResponse = "http://schemas.microsoft.com/exchange/autodiscover/responseschema/2006";
        static readonly XNamespace Outlook = "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a";

        public class StoredItem
        {
            public string Id, Folder = "inbox", Subject, Body = "", From = "sender@example.com", ConversationId;
            public List<string> To = new List<string> { "user@example.com" };
            public DateTime Received = DateTime.UtcNow;
            public bool IsRead;
            public List<(string Id, string Name, byte[] Content)> Attachments = new List<(string, string, byte[])>();
        }

        public class Call { public string State = "Connected", Cause = "None"; }

        /// <summary>Mailboxes by address: display name.</summary>
        public readonly Dictionary<string, string> Users = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) { { "user@example.com", "Test User" } };
        public readonly List<StoredItem> Items = new List<StoredItem>();
        public readonly Dictionary<string, Call> Calls = new Dictionary<string, Call>();
        public bool UmEnabled = true, OofStatus, MissedCallNotification = true;
        public string PlayOnPhoneDialString = "100", TelephoneAccessFolderEmail = "", TelephoneAccessNumbers = "+1 555 0100";
        int _next;

        public ExchangeServer()
        {
            AddMessage("Welcome", "conv1", "Hello from the server", "readme.txt", Encoding.ASCII.GetBytes("attached text"));
            AddMessage("Re: Welcome", "conv1", "A reply", null, null);
            AddMessage("Budget 2026", "conv2", "Numbers", null, null);
        }

        public StoredItem AddMessage(string subject, string conversationId, string body, string attachmentName, byte[] attachment)
        {
            lock (Items)
            {
                var item = new StoredItem { Id = "AAMkItem" + (++_next), Subject = subject, ConversationId = conversationId, Body = body, Received = new DateTime(2026, 1, 1, 8, 0, 0, DateTimeKind.Utc).AddHours(_next) };
                if (attachmentName != null) item.Attachments.Add(("AAMkAtt" + _next, attachmentName, attachment));
                Items.Add(item);
                return item;
            }
        }

        public string Url(string path) { return "http://127.0.0.1:" + Port + path; }

        protected override void Handle(HttpListenerContext context, string body)
        {
            int status = 200;
            string reply;
            try
            {
                var request = XDocument.Parse(body).Root;
                string path = context.Request.Url.AbsolutePath.ToLowerInvariant();
                if (path.EndsWith("/autodiscover.xml")) reply = Pox(request);
                else
                {
                    var operation = request.Element(Soap + "Body").Elements().First();
                    Report("<< " + operation.Name.LocalName);
                    reply = path.EndsWith("/autodiscover.svc") ? AutodiscoverSoap(operation) : Ews(operation);
                }
            }
            catch (FaultException e)
            {
                status = 500;
                reply = Envelope(new XElement(Soap + "Fault", new XElement("faultcode", "a:" + e.Code), new XElement("faultstring", e.Message),
                    new XElement("detail", new XElement(XNamespace.Get("http://schemas.microsoft.com/exchange/services/2006/errors") + "ResponseCode", e.Code),
                        new XElement(XNamespace.Get("http://schemas.microsoft.com/exchange/services/2006/errors") + "Message", e.Message))));
            }
            catch (Exception e)
            {
                status = 400;
                reply = e.Message;
            }
            Reply(context, status, reply, "text/xml; charset=utf-8");
        }

        class FaultException : Exception
        {
            public readonly string Code;
            public FaultException(string code, string message) : base(message) { Code = code; }
        }

        static string Envelope(params object[] body)
        {
            return new XDocument(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XAttribute(XNamespace.Xmlns + "t", T), new XAttribute(XNamespace.Xmlns + "m", M),
                new XElement(Soap + "Header", new XElement(T + "ServerVersionInfo", new XAttribute("MajorVersion", 15), new XAttribute("MinorVersion", 1), new XAttribute("MajorBuildNumber", 2507), new XAttribute("MinorBuildNumber", 6), new XAttribute("Version", "V2017_07_11"))),
                new XElement(Soap + "Body", body))).ToString(SaveOptions.DisableFormatting);
        }

        // ---- Autodiscover -------------------------------------------------------------------------------------

        string Pox(XElement request)
        {
            var ns = request.Name.Namespace;
            // A LegacyDN is looked up in Users as if it were an address, so a request that gives
            // only a LegacyDN gets the not-found error, unlike Exchange, which resolves the
            // LegacyDN to its mailbox.
            string email = (string)request.Descendants(ns + "EMailAddress").FirstOrDefault() ?? (string)request.Descendants(ns + "LegacyDN").FirstOrDefault();
            Report("<< Autodiscover " + email);
            XElement response;
            if (email != null && Users.TryGetValue(email, out var name))
                response = new XElement(Outlook + "Response",
                    new XElement(Outlook + "User", new XElement(Outlook + "DisplayName", name), new XElement(Outlook + "LegacyDN", "/o=Example/cn=" + email.Split('@')[0]), new XElement(Outlook + "DeploymentId", "0b5a4b52-0000-0000-0000-000000000001")),
                    new XElement(Outlook + "Account", new XElement(Outlook + "AccountType", "email"), new XElement(Outlook + "Action", "settings"),
                        new XElement(Outlook + "Protocol", new XElement(Outlook + "Type", "EXCH"), new XElement(Outlook + "Server", "127.0.0.1"), new XElement(Outlook + "AuthPackage", "Ntlm"),
                            new XElement(Outlook + "ASUrl", Url("/EWS/Exchange.asmx")), new XElement(Outlook + "EwsUrl", Url("/EWS/Exchange.asmx")), new XElement(Outlook + "OOFUrl", Url("/EWS/Exchange.asmx")), new XElement(Outlook + "UMUrl", Url("/EWS/UM2007Legacy.asmx")), new XElement(Outlook + "OABUrl", Url("/OAB/")))));
            else
                response = new XElement(PoxResponse + "Response", new XElement(PoxResponse + "Error", new XAttribute("Time", DateTime.UtcNow.ToString("HH:mm:ss.fff")), new XAttribute("Id", "1"),
                    new XElement(PoxResponse + "ErrorCode", "500"), new XElement(PoxResponse + "Message", "The e-mail address cannot be found."), new XElement(PoxResponse + "DebugData")));
            return new XDocument(new XElement(PoxResponse + "Autodiscover", response)).ToString(SaveOptions.DisableFormatting);
        }

        string AutodiscoverSoap(XElement operation)
        {
            string op = operation.Name.LocalName.Replace("RequestMessage", "");
            var requested = operation.Descendants(A + "Setting").Select(s => s.Value).ToList();
            XElement responses;
            if (op == "GetUserSettings")
                responses = new XElement(A + "UserResponses", operation.Descendants(A + "Mailbox").Select(m => UserResponse(m.Value, requested)));
            else if (op == "GetDomainSettings")
                responses = new XElement(A + "DomainResponses", operation.Descendants(A + "Domain").Select(d => new XElement(A + "DomainResponse",
                    new XElement(A + "ErrorCode", "NoError"), new XElement(A + "ErrorMessage"),
                    new XElement(A + "DomainSettings", requested.Select(s => Setting("DomainSetting", s, s == "ExternalEwsUrl" ? Url("/EWS/Exchange.asmx") : s == "ExternalEwsVersion" ? "15.01.2507.006" : null)).Where(x => x != null)))));
            else throw new FaultException("ErrorInvalidRequest", "Unsupported operation " + op);
            // No users asked: the request itself is invalid.
            bool invalid = !responses.HasElements;
            return Envelope(new XElement(A + op + "ResponseMessage", new XElement(A + "Response",
                new XElement(A + "ErrorCode", invalid ? "InvalidRequest" : "NoError"), new XElement(A + "ErrorMessage", invalid ? "No mailbox or domain was given." : ""), responses)));
        }

        XElement UserResponse(string mailbox, List<string> requested)
        {
            if (!Users.TryGetValue(mailbox, out var name))
                return new XElement(A + "UserResponse", new XElement(A + "ErrorCode", "InvalidUser"), new XElement(A + "ErrorMessage", "Invalid user: " + mailbox));
            return new XElement(A + "UserResponse", new XElement(A + "ErrorCode", "NoError"), new XElement(A + "ErrorMessage", "No error."),
                new XElement(A + "UserSettings", requested.Select(s => Setting("UserSetting", s,
                    s == "UserDisplayName" ? name : s == "UserDN" ? "/o=Example/cn=" + mailbox.Split('@')[0] : s.EndsWith("EwsUrl") ? Url("/EWS/Exchange.asmx") : s == "CasVersion" ? "15.01.2507.006" : null)).Where(x => x != null)));
        }

        static XElement Setting(string element, string name, string value)
        {
            if (value == null) return null;
            return new XElement(A + element, new XAttribute(XNamespace.Get("http://www.w3.org/2001/XMLSchema-instance") + "type", "a:StringSetting"),
                new XElement(A + "Name", name), new XElement(A + "Value", value));
        }

        // ---- Exchange Web Services -----------------------------------------------------------------------------

        string Ews(XElement op)
        {
            string name = op.Name.LocalName;
            switch (name)
            {
                case "GetUMProperties":
                    return Envelope(new XElement(M + "GetUMPropertiesResponse", new XElement(M + "OofStatus", OofStatus ? "true" : "false"),
                        new XElement(M + "MissedCallNotificationEnabled", MissedCallNotification ? "true" : "false"), new XElement(M + "PlayOnPhoneDialString", PlayOnPhoneDialString),
                        new XElement(M + "TelephoneAccessNumbers", TelephoneAccessNumbers), new XElement(M + "TelephoneAccessFolderEmail", TelephoneAccessFolderEmail)));
                case "IsUMEnabled": return Um(name, UmEnabled ? "true" : "false");
                case "PlayOnPhone":
                case "PlayOnPhoneGreeting":
                    {
                        if (name == "PlayOnPhone" && Items.All(i => i.Id != (string)op.Element(M + "entryId")))
                            throw new FaultException("ErrorItemNotFound", "The specified object was not found in the store.");
                        string id;
                        // A new call starts Connected and stays that way until Disconnect or the
                        // console "call" command changes it. The dial string is ignored, whereas
                        // Exchange moves a call through its states as the phone call progresses.
                        lock (Calls) { id = "call" + (Calls.Count + 1); Calls[id] = new Call(); }
                        return Um(name, id);
                    }
                case "GetCallInfo":
                    {
                        var call = FindCall((string)op.Element(M + "CallId"));
                        return Envelope(new XElement(M + "GetCallInfoResponseMessage", new XElement(M + "GetCallInfoResponse", new XElement(M + "CallState", call.State), new XElement(M + "EventCause", call.Cause))));
                    }
                case "Disconnect":
                    {
                        var call = FindCall((string)op.Element(M + "CallId"));
                        call.State = "Disconnected";
                        return Um(name, null);
                    }
                case "SetPlayOnPhoneDialString": PlayOnPhoneDialString = (string)op.Element(M + "dialString"); return Um(name, null);
                case "SetTelephoneAccessFolderEmail": TelephoneAccessFolderEmail = (string)op.Element(M + "base64FolderID"); return Um(name, null);
                case "SetOofStatus": OofStatus = (bool)op.Element(M + "status"); return Um(name, null);
                case "SetMissedCallNotificationEnabled": MissedCallNotification = (bool)op.Element(M + "status"); return Um(name, null);
                // ResetPIN changes nothing here and always succeeds.
                case "ResetPIN": return Um(name, null);
                case "FindItem": return FindItem(op);
                case "GetItem": return GetItem(op);
                case "GetConversationItems": return GetConversationItems(op);
                case "GetAttachment": return GetAttachment(op);
            }
            throw new FaultException("ErrorInvalidRequest", "The request is not supported by this server: " + name);
        }

        Call FindCall(string id)
        {
            lock (Calls)
                if (id != null && Calls.TryGetValue(id, out var call)) return call;
            throw new FaultException("ErrorInvalidPhoneCallId", "The phone call id is not valid.");
        }

        /// <summary>A UM reply: Envelope/Body/wrapper/&lt;op&gt;Response, the value (if any) as its text.</summary>
        static string Um(string op, string value)
        {
            return Envelope(new XElement(M + (op + "ResponseMessage"), new XElement(M + (op + "Response"), value)));
        }

        static XElement ResponseMessage(string op, string code, string text, params object[] content)
        {
            return new XElement(M + (op + "ResponseMessage"), new XAttribute("ResponseClass", code == "NoError" ? "Success" : "Error"),
                code == "NoError" ? null : new XElement(M + "MessageText", text), new XElement(M + "ResponseCode", code), content);
        }

        XElement ItemXml(StoredItem item, bool full)
        {
            // Every item carries the same fixed ChangeKey, unlike Exchange, which gives each
            // version of an item its own change key.
            var x = new XElement(T + "Message",
                new XElement(T + "ItemId", new XAttribute("Id", item.Id), new XAttribute("ChangeKey", "CQAAAA==")),
                new XElement(T + "ParentFolderId", new XAttribute("Id", item.Folder)),
                new XElement(T + "ItemClass", "IPM.Note"),
                new XElement(T + "Subject", item.Subject),
                full ? new XElement(T + "Body", new XAttribute("BodyType", "Text"), item.Body) : null,
                item.Attachments.Count > 0 ? new XElement(T + "Attachments", item.Attachments.Select(a => new XElement(T + "FileAttachment",
                    new XElement(T + "AttachmentId", new XAttribute("Id", a.Id)), new XElement(T + "Name", a.Name), new XElement(T + "ContentType", "text/plain"), new XElement(T + "Size", a.Content.Length)))) : null,
                new XElement(T + "DateTimeReceived", item.Received.ToString("yyyy-MM-ddTHH:mm:ssZ")),
                new XElement(T + "HasAttachments", item.Attachments.Count > 0 ? "true" : "false"),
                new XElement(T + "ConversationId", new XAttribute("Id", item.ConversationId)),
                full ? new XElement(T + "ToRecipients", item.To.Select(Mailbox)) : null,
                new XElement(T + "From", Mailbox(item.From)),
                new XElement(T + "IsRead", item.IsRead ? "true" : "false"));
            return x;
        }

        XElement Mailbox(string address)
        {
            return new XElement(T + "Mailbox", new XElement(T + "Name", Users.TryGetValue(address, out var n) ? n : address), new XElement(T + "EmailAddress", address), new XElement(T + "RoutingType", "SMTP"));
        }

        /// <summary>Whether the item passes a restriction: IsEqualTo, IsNotEqualTo, Contains on the subject or IsRead; And/Or/Not.</summary>
        static bool Matches(StoredItem item, XElement r)
        {
            string field = (string)r.Element(T + "FieldURI")?.Attribute("FieldURI");
            string value = (string)r.Descendants(T + "Constant").FirstOrDefault()?.Attribute("Value");
            string actual = field == "item:Subject" ? item.Subject : field == "message:IsRead" ? (item.IsRead ? "true" : "false") : null;
            switch (r.Name.LocalName)
            {
                case "And": return r.Elements().All(e => Matches(item, e));
                case "Or": return r.Elements().Any(e => Matches(item, e));
                case "Not": return !Matches(item, r.Elements().First());
                case "IsEqualTo": return string.Equals(actual, value, StringComparison.OrdinalIgnoreCase);
                case "IsNotEqualTo": return !string.Equals(actual, value, StringComparison.OrdinalIgnoreCase);
                case "Contains":
                    bool ignoreCase = ((string)r.Attribute("ContainmentComparison") ?? "").Contains("IgnoreCase");
                    return actual != null && actual.IndexOf(value ?? "", ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal) >= 0;
            }
            throw new FaultException("ErrorUnsupportedQueryFilter", "The restriction is not supported: " + r.Name.LocalName);
        }

        string FindItem(XElement op)
        {
            var folders = op.Element(M + "ParentFolderIds").Elements().Select(f => (string)f.Attribute("Id")).ToList();
            List<StoredItem> found;
            // Folder ids are compared as plain strings with each item's Folder, so only an Id
            // equal to "inbox" finds the stored items. Exchange instead resolves both
            // distinguished names and real folder ids.
            lock (Items) found = Items.Where(i => folders.Contains(i.Folder)).ToList();
            var restriction = op.Element(M + "Restriction");
            if (restriction != null) found = found.Where(i => Matches(i, restriction.Elements().First())).ToList();
            var order = op.Element(M + "SortOrder")?.Element(T + "FieldOrder");
            if (order != null)
            {
                string field = (string)order.Element(T + "FieldURI")?.Attribute("FieldURI");
                // Only the subject is a real sort key here; any other FieldURI sorts by received
                // time, formatted in round-trip form so that ordinal order matches time order.
                Func<StoredItem, string> key = field == "item:Subject" ? i => i.Subject : i => i.Received.ToString("o");
                found = (string)order.Attribute("Order") == "Descending" ? found.OrderByDescending(key, StringComparer.Ordinal).ToList() : found.OrderBy(key, StringComparer.Ordinal).ToList();
            }
            int total = found.Count, offset = 0;
            var view = op.Element(M + "IndexedPageItemView");
            if (view != null)
            {
                offset = (int?)view.Attribute("Offset") ?? 0;
                int max = (int?)view.Attribute("MaxEntriesReturned") ?? int.MaxValue;
                if ((string)view.Attribute("BasePoint") == "End") found.Reverse();
                found = found.Skip(offset).Take(max).ToList();
            }
            bool last = offset + found.Count >= total;
            // Items always come back in the summary shape of ItemXml (no body, no recipients),
            // whatever ItemShape or Traversal the request asks for.
            var root = new XElement(M + "RootFolder", new XAttribute("IndexedPagingOffset", offset + found.Count), new XAttribute("TotalItemsInView", total),
                new XAttribute("IncludesLastItemInRange", last ? "true" : "false"), new XElement(T + "Items", found.Select(i => ItemXml(i, false))));
            return Envelope(new XElement(M + "FindItemResponse", new XElement(M + "ResponseMessages", ResponseMessage("FindItem", "NoError", null, root))));
        }

        StoredItem FindItemById(string id)
        {
            if (string.IsNullOrEmpty(id) || id.Any(c => !char.IsLetterOrDigit(c) && c != '+' && c != '/' && c != '='))
                throw new FaultException("ErrorInvalidIdMalformed", "Id is malformed.");
            lock (Items) return Items.FirstOrDefault(i => i.Id == id);
        }

        string GetItem(XElement op)
        {
            var messages = op.Element(M + "ItemIds").Elements(T + "ItemId").Select(e =>
            {
                var item = FindItemById((string)e.Attribute("Id"));
                // Found items always come back in the full shape with a Text body, whatever
                // ItemShape or BodyType the request asks for.
                return item == null ? ResponseMessage("GetItem", "ErrorItemNotFound", "The specified object was not found in the store.", new XElement(M + "Items"))
                    : ResponseMessage("GetItem", "NoError", null, new XElement(M + "Items", ItemXml(item, true)));
            }).ToList();
            return Envelope(new XElement(M + "GetItemResponse", new XElement(M + "ResponseMessages", messages)));
        }

        string GetConversationItems(XElement op)
        {
            var messages = op.Element(M + "Conversations").Elements(T + "Conversation").Select(c =>
            {
                string id = (string)c.Element(T + "ConversationId")?.Attribute("Id");
                List<StoredItem> items;
                lock (Items) items = Items.Where(i => i.ConversationId == id).OrderBy(i => i.Received).ToList();
                if (items.Count == 0) return ResponseMessage("GetConversationItems", "ErrorItemNotFound", "The conversation was not found.");
                // SyncState is just "state" plus the item count, and any sync state or folder
                // filter in the request is ignored. The reply therefore always holds the whole
                // conversation, oldest first, whereas Exchange returns only what changed since the
                // given sync state.
                return ResponseMessage("GetConversationItems", "NoError", null, new XElement(M + "Conversation",
                    new XElement(T + "ConversationId", new XAttribute("Id", id)), new XElement(T + "SyncState", "state" + items.Count),
                    new XElement(T + "ConversationNodes", items.Select(i => new XElement(T + "ConversationNode",
                        new XElement(T + "InternetMessageId", "<" + i.Id + "@example.com>"), new XElement(T + "Items", ItemXml(i, false)))))));
            }).ToList();
            return Envelope(new XElement(M + "GetConversationItemsResponse", new XElement(M + "ResponseMessages", messages)));
        }

        string GetAttachment(XElement op)
        {
            var messages = op.Element(M + "AttachmentIds").Elements(T + "AttachmentId").Select(e =>
            {
                string id = (string)e.Attribute("Id");
                (string Id, string Name, byte[] Content) found = default;
                lock (Items) foreach (var i in Items) foreach (var a in i.Attachments) if (a.Id == id) found = a;
                if (found.Id == null) return ResponseMessage("GetAttachment", "ErrorInvalidAttachmentId", "The attachment id is not valid.");
                // Every attachment is reported as text/plain whatever its content, unlike
                // Exchange, which gives each attachment its own content type.
                return ResponseMessage("GetAttachment", "NoError", null, new XElement(M + "Attachments", new XElement(T + "FileAttachment",
                    new XElement(T + "AttachmentId", new XAttribute("Id", found.Id)), new XElement(T + "Name", found.Name), new XElement(T + "ContentType", "text/plain"),
                    new XElement(T + "Content", Convert.ToBase64String(found.Content)))));
            }).ToList();
            return Envelope(new XElement(M + "GetAttachmentResponse", new XElement(M + "ResponseMessages", messages)));
        }

        public override void Command(string line)
        {
            var w = line.Split(new[] { ' ' }, 3);
            if (w[0] == "mail" && w.Length > 1) Report("delivered " + AddMessage(line.Substring(5), "conv" + (_next + 1), "", null, null).Id);
            else if (w[0] == "call" && w.Length == 3) { lock (Calls) if (Calls.TryGetValue(w[1], out var c)) c.State = w[2]; Report("call " + w[1] + " " + w[2]); }
            else base.Command(line);
        }
    }
}
