/*
 * Tests the serial link against a simulated board process. The test sends a firmware-version
 * request through the messaging layer and reads back the reply. It then checks that the link
 * closes and reports its events in order when the board goes away. It also checks that the link
 * reopens once a board returns on the same port. Port calls go through FormHost.Ui so they run on
 * the UI thread.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Gartelix.Embedded;
using Xunit;

namespace GLOBE_DownloadTool.Tests
{
    public class SerialInterfaceTests
    {
        [Fact]
        public void InterfaceCarriesMessagesToTheBoardClosesWhenItGoesAndReopens()
        {
            BoardProcess.UseNewDeviceFolder();
            GartelixSerialInterface link = new GartelixSerialInterface();
            List<ConnectionEventType> events = new List<ConnectionEventType>();
            // The list is locked because connection events may be raised off the test thread while
            // the test reads the list.
            link.EventConnection += (s, e) => { lock (events) events.Add(e.eventType); };
            GartelixMessaging messaging = MessagingTests.StartMessaging(link);

            // The board is started with firmware "4.5.6", the value the GETFW reply must carry.
            BoardProcess board = new BoardProcess("--fw 4.5.6");
            using (board)
            {
                Assert.Contains(board.Port, link.GetAvailablePorts());
                // Opening runs on the UI thread and returns whether the port opened.
                Assert.True(FormHost.Ui(() => link.Open(board.Port, 115200)));
                Assert.True(link.IsOpen());

                string str_version = null;
                ManualResetEventSlim answered = new ManualResetEventSlim();
                // The handler turns a failed request into "failed", so a failure shows up as a
                // mismatch with "4.5.6" rather than a timeout.
                messaging.EnqueueMessage(new GartelixMessage("DIAG", "SYSTEM", "GETFW", null, 500, requiresResponse: true,
                    function_completeHandler: (source, success, payload) => { str_version = success ? payload : "failed"; answered.Set(); }));
                Assert.True(answered.Wait(10000));
                Assert.Equal("4.5.6", str_version);
            }

            // Disposing the board ends it, so the link has to notice the loss by itself; this
            // waits up to 10 s, and the next lines assert the outcome.
            SpinWait.SpinUntil(() => !link.IsOpen() && events.Contains(ConnectionEventType.CONNECTION_FINISHED), 10000);
            Assert.False(link.IsOpen());
            // Exactly one ESTABLISHED followed by one FINISHED is expected, with no repeats.
            Assert.Equal(new[] { ConnectionEventType.CONNECTION_ESTABLISHED, ConnectionEventType.CONNECTION_FINISHED }, events.ToArray());
            // With no board on the port, a reopen must fail.
            Assert.False(FormHost.Ui(() => link.TryReopen()));

            using (new BoardProcess("", board.Port))
            {
                Assert.True(FormHost.Ui(() => link.TryReopen()));
                // A Close followed at once by an Open in the same UI call leaves the port shut and
                // Port reading "Closed"; the next line retries Open for up to 5 s until it
                // succeeds.
                Assert.False(FormHost.Ui(() => { link.Close("replugged"); link.Open(board.Port, 115200); return link.PortOpen; }));
                Assert.Equal("Closed", link.Port);
                Assert.True(SpinWait.SpinUntil(() => FormHost.Ui(() => link.Open(board.Port, 115200)), 5000));
                link.Close("test over");
            }
        }
    }
}
