using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Devices;
using Independentsoft.Exchange;
using Independentsoft.Exchange.Autodiscover;
using Independentsoft.Exchange.UnifiedMessaging;
using SimplHost;
using Xunit;

namespace Tests.Exchange
{
    /// <summary>The Exchange client (050) against the Exchange server stand-in. Service operations run behind the
    /// expired evaluation licence, so their tests start after the check: the request the Service builds, its post
    /// and the parsing of the reply.</summary>
    public class ExchangeTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so each test gets its own
        /// server, stopped by Dispose.
        /// </summary>
        readonly ExchangeServer _server = new ExchangeServer();
        /// <summary>
        /// Port 0 lets the system choose a free port, and Url builds addresses on that port.
        /// </summary>
        public ExchangeTests() { _server.Start(0); }
        public void Dispose() { _server.Dispose(); }

        /// <summary>
        /// The autodiscover replies are expected to carry this same URL as the EWS address.
        /// </summary>
        string Ews { get { return _server.Url("/EWS/Exchange.asmx"); } }

        [Fact]
        public void AutodiscoverGivesEwsUrlAccountAndSettings()
        {
            var ad = new AutodiscoverService(_server.Url("/autodiscover/autodiscover.xml"));
            // The Outlook provider reply gives the user's display name and the EWS URL of the
            // account.
            var provider = ad.AutodiscoverOutlookProvider("user@example.com");
            Assert.Equal("Test User", provider.User.DisplayName);
            Assert.Equal(Ews, provider.Account.ExchangeProtocol.ExchangeWebServiceUrl);

            // User settings are read by setting name; domain settings below are read by position.
            var user = ad.GetUserSettings("user@example.com", UserSettingName.UserDisplayName);
            Assert.Equal("Test User", user.UserResponses[0].UserSettings[UserSettingName.UserDisplayName].Value);
            var domain = ad.GetDomainSettings("example.com", DomainSettingName.ExternalEwsUrl);
            Assert.Equal(Ews, domain.DomainResponses[0].DomainSettings[0].Value);
        }

        [Fact]
        public void AutodiscoverErrorFromTheServerThrows()
        {
            var ad = new AutodiscoverService(_server.Url("/autodiscover/autodiscover.xml"));
            // A mailbox the server does not know makes the call throw rather than return an empty
            // provider.
            Assert.Throws<AutodiscoverException>(() => ad.AutodiscoverOutlookProvider("nobody@example.com"));
            // An empty user list is answered with an error, and the exception carries its code.
            var e = Assert.Throws<AutodiscoverException>(() => ad.GetUserSettings(new List<string>(), new List<UserSettingName> { UserSettingName.UserDisplayName }));
            Assert.Equal("InvalidRequest", e.Code);
            // A reply without ErrorCode is success.
            Assert.Equal(Independentsoft.Exchange.Autodiscover.ErrorCode.NoError, Independentsoft.Exchange.Autodiscover.EnumUtil.ParseErrorCode(""));
        }

        [Fact]
        public void UnifiedMessagingPlaysDisconnectsAndSets()
        {
            var um = new UnifiedMessagingService(Ews);
            Assert.True(um.IsUnifiedMessagingEnabled());
            // PlayOnPhone returns the call id that GetCallInfo and Disconnect then take.
            string call = um.PlayOnPhone("AAMkItem1", "100");
            Assert.Equal(CallState.Connected, um.GetCallInfo(call).State);
            um.Disconnect(call);
            Assert.Equal(CallState.Disconnected, um.GetCallInfo(call).State);

            // Both settings are written first and then read back together in one properties reply.
            um.SetOutOfOffice(true);
            um.SetPlayOnPhoneDialString("200");
            var p = um.GetUnifiedMessagingProperties();
            Assert.True(p.OutOfOfficeEnabled);
            Assert.Equal("200", p.PlayOnPhoneDialString);
            // For an unknown call id, the server's error becomes a ServiceRequestException.
            Assert.Throws<ServiceRequestException>(() => um.GetCallInfo("nocall"));
        }

        [Fact]
        public void EnumParsesRoundTripTheServiceText()
        {
            // Version text uses the service's form with underscores, and None falls back to
            // "Exchange2007".
            Assert.Equal("Exchange2010_SP2", Independentsoft.Exchange.EnumUtil.ParseRequestServerVersion(RequestServerVersion.Exchange2010SP2));
            Assert.Equal("Exchange2007", Independentsoft.Exchange.EnumUtil.ParseRequestServerVersion(RequestServerVersion.None));
            // The folder goes to its text and back again and must come out unchanged.
            Assert.Equal(StandardFolder.SentItems, Independentsoft.Exchange.EnumUtil.ParseStandardFolder(Independentsoft.Exchange.EnumUtil.ParseStandardFolder(StandardFolder.SentItems)));
            // The mapping is not symmetric: HtmlText writes "HTML", but "HTML" reads back as Html.
            Assert.Equal("HTML", Independentsoft.Exchange.EnumUtil.ParseBodyType(BodyType.HtmlText));
            Assert.Equal(BodyType.Html, Independentsoft.Exchange.EnumUtil.ParseBodyType("HTML"));
            Assert.Equal(ResponseCode.ErrorItemNotFound, Independentsoft.Exchange.EnumUtil.ParseResponseCode("ErrorItemNotFound"));
            Assert.Equal("CLSIDArray", Independentsoft.Exchange.EnumUtil.ParseMapiPropertyType(MapiPropertyType.ClsidArray));
            // MAPI numbers: note colours as Note.cs and Item.cs use them (offset 768 in PR_ACTION).
            Assert.Equal("3", Independentsoft.Exchange.EnumUtil.ParseNoteColor(NoteColor.Yellow));
            Assert.Equal(NoteColor.Yellow, Independentsoft.Exchange.EnumUtil.ParseNoteColor("3"));
            Assert.Equal(Independentsoft.Exchange.DayOfWeek.Monday, Independentsoft.Exchange.EnumUtil.ParseDayOfWeek("Monday"));
            // Text that names no month gives Month.None instead of throwing.
            Assert.Equal(Month.None, Independentsoft.Exchange.EnumUtil.ParseMonth("Mayday"));
            // A month can also be written as its number, December as 12.
            Assert.Equal("12", Independentsoft.Exchange.EnumUtil.ParseMonthAsInt(Month.December));
        }

        [Fact]
        public void FindItemSendsRestrictionSortAndPageAndReadsItemsAndPaging()
        {
            var svc = new Service(Ews);
            // Asks the inbox, shallow, for subjects containing "welcome" in any case, sorted by
            // subject descending, one item from offset 0.
            string request = svc.CreateFindItemRequest(new List<FolderId> { new StandardFolderId(StandardFolder.Inbox) }, new ItemShape(ShapeType.Default),
                new Contains(ItemPropertyPath.Subject, "welcome", ContainmentMode.Substring, ContainmentComparison.IgnoreCase), null,
                new List<PropertyOrder> { new PropertyOrder(ItemPropertyPath.Subject, SortDirection.Descending) }, new IndexedPageView(0, IndexBasePoint.Beginning, 1), ItemQueryTraversal.Shallow, null);
            Assert.Contains("<t:DistinguishedFolderId Id=\"inbox\"/>", request);
            Assert.Contains("Traversal=\"Shallow\"", request);
            // The page view is written with its maximum of one entry.
            Assert.Contains("<IndexedPageItemView MaxEntriesReturned=\"1\"", request);

            IList<FindItemResponse> responses;
            // Post returns the reply stream, which is closed once the parser has read it; the
            // parser also takes the request text.
            using (var stream = svc.Post(request)) responses = svc.ParseFindItemResponse(stream, request);
            var r = responses.Single();
            // Two items match but the page holds one, so the last item of the range is not
            // included.
            Assert.Equal(2, r.TotalItemsInView);
            Assert.False(r.IncludesLastItemInRange);
            Assert.Equal("Welcome", Assert.IsType<Message>(Assert.Single(r.Items)).Subject);
        }

        [Fact]
        public void GetItemReadsTheMessageAndTheErrorReplies()
        {
            var svc = new Service(Ews);
            // Builds the GetItem body by hand from the shape and two ids: one the server has and
            // one it does not.
            string request = "<GetItem xmlns=\"http://schemas.microsoft.com/exchange/services/2006/messages\">" + new ItemShape(ShapeType.AllProperties)
                + "<ItemIds>" + new ItemId("AAMkItem1").ToXml() + new ItemId("AAMkNone").ToXml() + "</ItemIds></GetItem>";
            IList<ItemInfoResponse> responses;
            // Replies come back in the order of the ids, each as one response message.
            using (var stream = svc.Post(request)) responses = svc.ParseItemInfoResponse(stream, "GetItemResponseMessage");
            var message = Assert.IsType<Message>(responses[0].Items.Single());
            Assert.Equal("Hello from the server", message.Body.Text);
            Assert.Equal("sender@example.com", message.From.EmailAddress);
            // The server's major version is read from the reply header.
            Assert.Equal(15, responses[0].ServerVersionInfo.MajorVersion);
            // The unknown id gives an error response, not an exception, so the other item still
            // arrives.
            Assert.Equal(ResponseClass.Error, responses[1].ResponseClass);
            Assert.Equal(ResponseCode.ErrorItemNotFound, responses[1].ResponseCode);

            // A malformed id: the server's SOAP fault becomes ServiceRequestException with its code.
            string bad = request.Replace("AAMkNone", "bad id!");
            // The fault reply makes Post throw WebException. ParseWebException reads the fault and
            // keeps the request text on the result.
            var web = Assert.Throws<WebException>(() => svc.Post(bad));
            var e = Assert.IsType<ServiceRequestException>(Service.ParseWebException(web, bad));
            Assert.Equal("ErrorInvalidIdMalformed", e.ResponseCode);
            Assert.Equal(bad, e.Request);
        }

        [Fact]
        public void ConversationItemsAndAttachmentsComeBack()
        {
            var svc = new Service(Ews);
            // The conversation request asks for ids only, for the conversation conv1.
            string request = "<GetConversationItems xmlns=\"http://schemas.microsoft.com/exchange/services/2006/messages\">" + new ItemShape(ShapeType.Id)
                + "<Conversations>" + new ConversationRequest(new ItemId("conv1")).ToXml() + "</Conversations></GetConversationItems>";
            IList<ConversationItemResponse> conversations;
            using (var stream = svc.Post(request)) conversations = svc.ParseConversationItemResponse(stream, "GetConversationItemsResponseMessage");
            var nodes = conversations.Single().Nodes;
            // Nodes come back in conversation order, one item each.
            Assert.Equal(new[] { "Welcome", "Re: Welcome" }, nodes.Select(n => n.Items.Single().Subject));

            // The attachment info from the first message is enough to build a GetAttachment
            // request.
            var info = nodes[0].Items[0].Attachments.Single();
            string get = Service.CreateGetAttachmentRequest(new List<AttachmentInfo> { info }, new AttachmentShape());
            IList<Attachment> attachments;
            using (var stream = svc.Post(get)) attachments = Service.ParseAttachments(stream, get);
            var file = Assert.IsType<FileAttachment>(attachments.Single());
            // File content comes back as bytes, read here as ASCII text.
            Assert.Equal("attached text", System.Text.Encoding.ASCII.GetString(file.Content));
        }

        [Fact]
        public void ServiceCallFromTheHostEndsInTheExpiredEvaluation()
        {
            // The host runs text commands. The first creates a Service named svc on the EWS URL,
            // and the second calls GetItem on it. Errors appear in Lines as "error: " followed by
            // the exception type and message.
            var host = new Host(null);
            host.Execute("new svc Independentsoft.Exchange.Service " + Ews);
            host.Execute("svc.GetItem(AAMkItem1)");
            Assert.Contains(host.Lines, l => l.StartsWith("error: ApplicationException") && l.EndsWith("Evaluation version has expired."));
        }

        [Fact]
        public void AutodiscoverReadsEverySettingOfACompactReply()
        {
            var ad = new AutodiscoverService(_server.Url("/autodiscover/autodiscover.xml"));
            var names = new List<UserSettingName> { UserSettingName.UserDisplayName, UserSettingName.UserDN, UserSettingName.ExternalEwsUrl };
            _server.Users["other@example.com"] = "Other User";
            var users = ad.GetUserSettings(new List<string> { "user@example.com", "other@example.com" }, names);
            // Settings come back in the requested order. The user DN carries the mailbox name, and
            // both users share one EWS URL.
            Assert.Equal(new[] { "Test User", "/o=Example/cn=user", Ews }, users.UserResponses[0].UserSettings.Select(s => s.Value));
            Assert.Equal(new[] { "Other User", "/o=Example/cn=other", Ews }, users.UserResponses[1].UserSettings.Select(s => s.Value));
        }

        [Fact]
        public void MobileSyncReplyGivesTheServerAndTheError()
        {
            // The MobileSync reply is parsed from a string, and MoveToContent puts the reader on
            // the root element before the constructor reads it.
            string xml = "<Autodiscover xmlns=\"http://schemas.microsoft.com/exchange/autodiscover/responseschema/2006\"><Response xmlns=\"http://schemas.microsoft.com/exchange/autodiscover/mobilesync/responseschema/2006\">"
                + "<Culture>en:us</Culture><Action><Settings><Server><Type>MobileSync</Type><Url>https://mail.example.com/sync</Url><Name>mail</Name></Server></Settings></Action></Response></Autodiscover>";
            var reader = new System.Xml.XmlTextReader(new StringReader(xml));
            reader.MoveToContent();
            var provider = new MobileSyncProvider(reader);
            Assert.Equal("https://mail.example.com/sync", provider.Server.Url);
            Assert.Equal("mail", provider.Server.Name);

            // The same reply with an Error element in place of Settings exercises the error
            // branch.
            reader = new System.Xml.XmlTextReader(new StringReader(xml.Replace("<Settings><Server><Type>MobileSync</Type><Url>https://mail.example.com/sync</Url><Name>mail</Name></Server></Settings>",
                "<Error><Status>1</Status><Message>No such user</Message><DebugData>none</DebugData></Error>")));
            reader.MoveToContent();
            Assert.Equal("No such user", new MobileSyncProvider(reader).Error.Message);
        }

        [Fact]
        public void MailboxStatisticsKeepSizesPastTwoGigabytes()
        {
            // 5368709120 bytes is 5 × 1073741824, five gigabytes, well past the 2147483647 an int
            // can hold, so Size must keep a long.
            var reader = new System.Xml.XmlTextReader(new StringReader("<MailboxStat xmlns=\"http://schemas.microsoft.com/exchange/services/2006/types\"><MailboxId>user@example.com</MailboxId><ItemCount>3</ItemCount><Size>5368709120</Size></MailboxStat>"));
            reader.MoveToContent();
            Assert.Equal(5368709120L, new MailboxStatisticsItem(reader).Size);
        }

        [Fact]
        public void TimeZonePresetsGiveTheRealOffsetsAndSeasons()
        {
            // Offsets are in minutes with the sign reversed: -420 is 7 hours ahead, as the
            // TimeZone check below shows.
            Assert.Equal(-420, new SerializableTimeZone(StandardTimeZone.Krasnoyarsk).Offset);
            // Hawaii's daylight offset is expected to be 0, and Adelaide's daylight month October.
            Assert.Equal(0, new SerializableTimeZone(StandardTimeZone.Hawaii).DaylightTime.Offset);
            Assert.Equal(Month.October, new SerializableTimeZone(StandardTimeZone.Adelaide).DaylightTime.Month);
            Assert.Equal(7, new Independentsoft.Exchange.TimeZone(StandardTimeZone.Krasnoyarsk).Offset.Hours);
        }

        [Fact]
        public void DurationFractionOfASecondIsMilliseconds()
        {
            // Fractions of a second become milliseconds: 1.5 s gives 500, and 0.123456 s gives
            // 123.
            Assert.Equal(500, Duration.Parse("PT1.5S").Milliseconds);
            Assert.Equal(123, Duration.Parse("PT0.123456S").Milliseconds);
            // A Duration built with 5 as its last value must keep 5 milliseconds through ToString
            // and Parse.
            Assert.Equal(5, Duration.Parse(new Duration(0, 0, 0, 0, 0, 1, 5).ToString()).Milliseconds);
        }

        [Fact]
        public void RecurringMasterItemIdIsReadBackFromItsOwnXml()
        {
            // ToXml writes the t: prefix without declaring it, so the declaration is added to make
            // the fragment readable on its own.
            string xml = new RecurringMasterItemId("AAMkMaster", "ck1").ToXml().Replace("/>", " xmlns:t=\"http://schemas.microsoft.com/exchange/services/2006/types\"/>");
            var reader = new System.Xml.XmlTextReader(new StringReader(xml));
            reader.MoveToContent();
            Assert.Equal("AAMkMaster", new RecurringMasterItemId(reader).Id);
        }

        [Fact]
        public void CreateXmlCarriesTaskReminderTimeAndFolderComment()
        {
            var task = new Independentsoft.Exchange.Task("t") { ReminderTime = new DateTime(2030, 1, 2, 3, 4, 5, DateTimeKind.Utc) };
            // The reminder time is written in UTC with milliseconds and a Z suffix.
            Assert.Contains("2030-01-02T03:04:05.000Z", task.ToCreateXml());
            string folder = new TasksFolder("Tasks") { Comment = "note" }.ToCreateXml();
            // The folder comment is not written as a Comment element but as a Value element.
            Assert.DoesNotContain("<t:Comment>", folder);
            Assert.Contains("<t:Value>note</t:Value>", folder);
        }

        [Fact]
        public void CreateXmlWritesTheItemElementsBeforeTheResponseAndListOnes()
        {
            var accept = new AcceptItem(new ItemId("AAMkReq")) { Sender = new Mailbox("me@example.com") };
            accept.ExtendedProperties.Add(new ExtendedProperty(MapiPropertyTag.PR_COMMENT, "c"));
            string xml = accept.ToCreateXml();
            // Element order is checked by position: extended properties come before Sender, and
            // the referenced item comes last.
            Assert.True(xml.IndexOf("<t:ExtendedProperty>") < xml.IndexOf("<t:Sender>"));
            Assert.EndsWith("<t:ReferenceItemId Id=\"AAMkReq\"/></t:AcceptItem>", xml);
            Assert.EndsWith("<t:ReferenceItemId Id=\"AAMkInv\"/></t:AcceptSharingInvitation>", new AcceptSharingInvitation(new ItemId("AAMkInv")) { Flag = new Flag(FlagStatus.Flagged) }.ToCreateXml());

            var reply = new ReplyItem(new ItemId("AAMkMsg")) { Flag = new Flag(FlagStatus.Flagged) };
            reply.ToRecipients.Add(new Mailbox("to@example.com"));
            xml = reply.ToCreateXml();
            // For a reply the Flag element comes before the recipients, and for a distribution
            // list it comes before the members.
            Assert.True(xml.IndexOf("<t:Flag>") < xml.IndexOf("<t:ToRecipients>"));

            var list = new DistributionList { Flag = new Flag(FlagStatus.Flagged) };
            list.Members.Add(new DistributionListMember(new Mailbox("member@example.com")));
            xml = list.ToCreateXml();
            Assert.True(xml.IndexOf("<t:Flag>") < xml.IndexOf("<t:Members>"));
        }

        [Fact]
        public void UpdateXmlEscapesPlainObjectTextAndKeepsObjectXml()
        {
            // Casting to object picks the object overload. Plain text is escaped, so & becomes
            // &amp; and < becomes &lt;.
            string xml = new ItemChange(new ItemId("AAMkItem1"), new Property(ItemPropertyPath.Subject, (object)"Q&A <draft>")).ToString();
            Assert.Contains("<t:Subject>Q&amp;A &lt;draft&gt;</t:Subject>", xml);
            xml = new ItemChange(new ItemId("AAMkItem1"), new Property(ItemPropertyPath.Body, (object)new Body("hi"))).ToString();
            // An object that writes its own XML, here a Body, is kept as markup inside the Item
            // element.
            Assert.Contains("<t:Item><t:Body", xml);
        }

        [Fact]
        public void RuleServerReplyWithMessageIsReadBackFromItsOwnXml()
        {
            // The Actions element gets the namespace declaration so the reader can resolve the t:
            // prefix.
            string xml = new RuleActions { ServerReplyWithMessage = new ItemId("AAMkTpl") }.ToXml()
                .Replace("<t:Actions>", "<t:Actions xmlns:t=\"http://schemas.microsoft.com/exchange/services/2006/types\">");
            var reader = new System.Xml.XmlTextReader(new StringReader(xml));
            reader.MoveToContent();
            Assert.Equal("AAMkTpl", new RuleActions(reader).ServerReplyWithMessage.Id);
        }
    }
}
