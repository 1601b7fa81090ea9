/*
 * One fact drives the decoder driver with no network, playing its socket through the External
 * members. After Register asks to connect and feedback confirms it, the driver is expected to poll
 * stream and video wall settings; the test then feeds replies in pieces and checks the events, and
 * checks each setter by the command text it transmits. Unregister ends with a disconnect request.
 */
using SimplHost;
using Xunit;

namespace Tests.DgiSimplVisionarySolutionsDecoderDriver
{
    /// <summary>035's Visionary decoder wrapper on the SIMPL socket adapter (021): the SIMPL side plays the socket.</summary>
    public class DecoderTests
    {
        [Fact]
        public void PollsWhenConnectedAndReportsRepliesAndSendsCommands()
        {
            var host = new Host(null);
            host.Execute("new d Dgi_SimplVisionarySolutionsDecoderDriver.SimplVisionarySolutionsDecoderDriver");
            host.Execute("d.Register()");
            Assert.Contains("d.ExternalConnectChanged: SimplUShortEventArgs {Value=1}", host.Lines);
            host.Execute("d.ExternalConnectFeedback(1)");
            // Connect feedback alone triggers the polls; no command runs between the feedback and
            // these lines.
            Assert.NotNull(host.WaitFor("d.ExternalTransmitChanged: SimplStringEventArgs {Value=get stream\\r\\n}"));
            Assert.NotNull(host.WaitFor("d.ExternalTransmitChanged: SimplStringEventArgs {Value=get videowall\\r\\n}"));
            // A reply may arrive in pieces, and two sections in one piece.
            host.Execute("d.ExternalReceived(\"stream\\r\\nHost=10.0.0.9\\r\\nMode=Unicast\\r\\n\")");
            // This piece completes the stream section begun in the previous one and carries the
            // whole video section, each closed by a blank line.
            host.Execute("d.ExternalReceived(\"Audio=Analog\\r\\n\\r\\nvideo\\r\\nOutput=Hdmi\\r\\nHdcpForceOn=Hdcp22\\r\\nOsdText=Hi there\\r\\n\\r\\n\")");
            // Audio comes from the second piece and the other fields from the first, so the
            // section is gathered across both.
            Assert.NotNull(host.WaitFor("d.StreamChanged: SimplStreamEventArgs {Audio=Analog, EncoderIpAddress=10.0.0.9, Mode=Unicast}"));
            // HdcpForceOn=Hdcp22 in the reply is reported as 1.
            Assert.NotNull(host.WaitFor("HdcpForceOn=1, OsdText=Hi there, Output=Hdmi"));
            host.Execute("d.SetEncoderIpAddress(10.0.0.7)");
            Assert.NotNull(host.WaitFor("{Value=set stream Host 10.0.0.7\\r\\n}"));
            host.Execute("d.SetVideoWall(2, 1, 2, 1)");
            // Only the command that enables the wall is checked for this call.
            Assert.NotNull(host.WaitFor("{Value=set videowall Enabled true\\r\\n}"));
            host.Execute("d.SetOsdText(Lobby)");
            Assert.NotNull(host.WaitFor("{Value=set video OsdText Lobby\\r\\n}"));
            host.Execute("d.VideoOutputWhenNoEncoder = 2");
            // Setting VideoOutputWhenNoEncoder to 2 is expected to transmit Output Stretch at
            // once, with no method call.
            Assert.NotNull(host.WaitFor("{Value=set video Output Stretch\\r\\n}"));
            host.Execute("d.Unregister()");
            Assert.NotNull(host.WaitFor("d.ExternalConnectChanged: SimplUShortEventArgs {Value=0}"));
        }
    }
}
