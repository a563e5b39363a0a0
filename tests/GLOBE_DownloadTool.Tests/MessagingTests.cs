/*
 * Tests GartelixMessaging over an in-memory link that the test plays as the board. TestLink queues
 * every transmitted string and raises the received event when the test hands it a packet. A test
 * takes what was sent, answers it, then checks the result the complete handler reports or the
 * handlers registered for packets nobody asked for. Messaging is made and started on the UI
 * thread, as the window does.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using Gartelix.Embedded;
using Gartelix.Logging;
using Xunit;

namespace GLOBE_DownloadTool.Tests
{
    public class MessagingTests
    {
        /// <summary>
        /// A link whose far end is the test: it keeps what is sent and delivers what the test says.
        /// </summary>
        class TestLink : GartelixEmbeddedCommsInterface
        {
            /// <summary>
            /// A blocking queue, so the test thread can wait with a timeout for the next send.
            /// </summary>
            public readonly BlockingCollection<string> Sent = new BlockingCollection<string>();
            public event handler_StringPacketReceived EventStringPacketReceived;
            /// <summary>
            /// Connection events are never raised; the link always reports itself open.
            /// </summary>
            public event handler_ConnectionEvent EventConnection { add { } remove { } }

            public string GetID() { return "test"; }
            public bool Transmit(string str_data) { this.Sent.Add(str_data); return true; }
            public bool IsOpen() { return true; }
            public bool TryReopen() { return true; }
            /// <summary>
            /// Raises the event on the calling test thread.
            /// </summary>
            public void Receive(string packet) { this.EventStringPacketReceived(this, new StringPacketReceivedArgs(packet)); }

            public string NextSent()
            {
                string packet;
                Assert.True(this.Sent.TryTake(out packet, 5000), "nothing was sent");
                return packet;
            }
        }

        internal static GartelixMessaging StartMessaging(GartelixEmbeddedCommsInterface link)
        {
            // Made and started on the UI thread, as the window does.
            return FormHost.Ui(() => { GartelixMessaging messaging = new GartelixMessaging(); messaging.Start(link); return messaging; });
        }

        [Fact]
        public void PacketWireFormCarriesTheSerialTag()
        {
            // Wire form: an optional "[!]serial[!]" tag, four bracketed fields (ID, system, name,
            // code), then payload and "\r"; ToString drops the tag.
            GartelixPacket packet = GartelixPacket.Parse("[!]SN9[!][DIAG][SYSTEM][GETFW][10]1.0.0\r");
            Assert.Equal(new[] { "DIAG", "SYSTEM", "GETFW", "10", "1.0.0", "SN9" },
                         new[] { packet.ID, packet.SYSTEM, packet.NAME, packet.CODE, packet.PAYLOAD, packet.Serial });
            Assert.Equal(GartelixMessageCode.MESSAGING_SUCCESS_RESPONSE, packet.Response());
            Assert.Equal("[DIAG][SYSTEM][GETFW][10]1.0.0\r", packet.ToString());
            // Too few fields, or a code that is not a number, gives null.
            Assert.Null(GartelixPacket.Parse("[DIAG][SYSTEM]\r"));
            Assert.Null(GartelixPacket.Parse("[DIAG][SYSTEM][GETFW][1G]1.0.0\r"));
            // A packet with request code 00 does not count as the response to a request with the
            // same names.
            Assert.False(new GartelixPacket("DIAG", "SYSTEM", "GETFW", 0x00, null).IsResponse(GartelixPacket.Parse("[DIAG][SYSTEM][GETFW][00]\r")));
        }

        [Fact]
        public void FailureRepliesPastTheRetriesEndTheMessageAsFailed()
        {
            TestLink link = new TestLink();
            GartelixMessaging messaging = StartMessaging(link);
            BlockingCollection<bool> results = new BlockingCollection<bool>();
            // With the count of 1 given here, the first failure reply (46) brings one resend and
            // the second failure ends the message with success false.
            messaging.EnqueueMessage(new GartelixMessage("DIAG", "FIRMWARE", "WRITE", "x", 200, 1, true, (m, success, p) => results.Add(success)));

            Assert.Equal("[DIAG][FIRMWARE][WRITE][00]x\r", link.NextSent());
            link.Receive("[DIAG][FIRMWARE][WRITE][46]\r");
            Assert.Equal("[DIAG][FIRMWARE][WRITE][00]x\r", link.NextSent());
            // No result is reported while a resend is still possible.
            Assert.Empty(results);
            link.Receive("[DIAG][FIRMWARE][WRITE][46]\r");

            bool result;
            Assert.True(results.TryTake(out result, 5000));
            Assert.False(result);

            List<string> log = new List<string>();
            // Dispose runs on the UI thread; the log buffer is drained on each poll and gathered
            // into the list until the cancellation line shows up.
            FormHost.Ui(() => { messaging.Dispose(); return true; });
            Assert.True(SpinWait.SpinUntil(() => { log.AddRange(Log.GetConcatenatedLog()); return log.Exists(line => line.Contains("ended due to CANCELLATION")); }, 5000));
        }

        [Fact]
        public void BusyKeepsTheMessageWaitingUntilItSucceeds()
        {
            TestLink link = new TestLink();
            GartelixMessaging messaging = StartMessaging(link);
            BlockingCollection<string> results = new BlockingCollection<string>();
            messaging.EnqueueMessage(new GartelixMessage("DIAG", "SYSTEM", "GETID", null, 200, requiresResponse: true,
                function_completeHandler: (m, success, payload) => results.Add(success + " " + payload)));

            link.NextSent();
            // Busy replies (11) do not fail the message; it is sent again and no result is
            // reported until the success reply (10).
            link.Receive("[DIAG][SYSTEM][GETID][11]\r");
            link.Receive("[DIAG][SYSTEM][GETID][11]\r");
            Assert.Equal("[DIAG][SYSTEM][GETID][00]\r", link.NextSent());
            Assert.Empty(results);
            link.Receive("[DIAG][SYSTEM][GETID][10]GLOBE\r");

            string result;
            Assert.True(results.TryTake(out result, 5000));
            // The handler gets success true and the payload of the reply.
            Assert.Equal("True GLOBE", result);
        }

        [Fact]
        public void UnaskedPacketsReachTheirHandlerAndItsAnswerGoesBack()
        {
            TestLink link = new TestLink();
            GartelixMessaging messaging = StartMessaging(link);
            List<string> received = new List<string>();
            // A handler's returned string is sent back as is; a null return sends nothing.
            Assert.True(messaging.RegisterHandler("DIAG", "SYSTEM", "PING", payload => { received.Add("PING " + payload); return "[DIAG][SYSTEM][PING][10]pong\r"; }));
            // The same ID, system and name cannot be registered twice.
            Assert.False(messaging.RegisterHandler("DIAG", "SYSTEM", "PING", payload => null));
            // "*" matches any system or name.
            Assert.True(messaging.RegisterHandler("EVENT", "*", "*", payload => { received.Add("EVENT " + payload); return null; }));
            Assert.True(messaging.RegisterHandler("LED", "RED", "*", payload => { received.Add("RED " + payload); return null; }));
            Assert.True(messaging.RegisterHandler("LED", "*", "*", payload => { received.Add("LED " + payload); return null; }));

            link.Receive("[DIAG][SYSTEM][PING][00]hi\r");
            Assert.Equal("[DIAG][SYSTEM][PING][10]pong\r", link.NextSent());
            link.Receive("[EVENT][BUTTON][PRESSED][02]1\r");
            link.Receive("[LED][GREEN][ON][02]g\r");
            link.Receive("[LED][RED][ON][02]r\r");
            SpinWait.SpinUntil(() => received.Count == 4, 5000);

            // Only one handler runs per packet: RED r goes to the LED RED handler only, not also
            // to the LED handler, so the count stays at 4.
            Assert.Equal(new[] { "PING hi", "EVENT 1", "LED g", "RED r" }, received.ToArray());
            Assert.Empty(link.Sent);

            // While this request waits for its reply, packets nobody asked for still reach their
            // handlers.
            messaging.EnqueueMessage(new GartelixMessage("DIAG", "SYSTEM", "GETFW", null, 5000, requiresResponse: true, function_completeHandler: null));
            link.NextSent();
            link.Receive("[LED][GREEN][ON][02]pending\r");
            SpinWait.SpinUntil(() => received.Count == 5, 5000);
            Assert.Equal("LED pending", received[4]);
        }
    }
}
