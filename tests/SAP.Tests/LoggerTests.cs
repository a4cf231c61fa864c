using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using TalvoNix.SAPWebServices;
using TalvoNix.SAPWebServices.Common.Logging;
using Xunit;

namespace TalvoNix.Tests
{
    /// <summary>
    /// The interface log: RealSAPLogger against a stand-in of SAP's log services, the in-memory
    /// logger, and LogPoller with the test's appSettings (1 s interval, 1 min timeout).
    /// </summary>
    [Collection("SAP log ports")]
    public class LoggerTests
    {
        [Fact]
        public void RealLoggerWritesAndQueriesTheSapLog()
        {
            using (var sap = new SapLogServiceStandIn(18431, 18432))
            {
                ISAPLogger logger = new RealSAPLogger();
                string handle = logger.InsertInitializedLogEntry("J1", "WBS", "alice");
                logger.UpdateLogEntryWithMessage("J1", "WBS", "alice", handle, "SENT", "sent to PI");
                logger.UpdateLogEntryAsError("J1", "WBS", "alice", handle, new List<string> { "boom" });

                var records = sap.Records;
                Assert.Equal(new[] { "INITIALIZE", "SENT", "ERROR" }, records.Select(r => r.Status));
                Assert.All(records, r => Assert.Equal(handle, r.Loghandle));

                // The last record gives the status; messages come newest first, empty ones dropped.
                SAPLogEntry entry = logger.GetLogEntriesByTransactionID(handle, "J1");
                Assert.Equal("ERROR", entry.Status);
                Assert.Equal(new[] { "The interface ended with an error; the web server's event log has the details.", "sent to PI" }, entry.Messages);
                Assert.Equal("WBS", entry.InterfaceName);
                Assert.Equal("alice", entry.Username);

                string other = logger.InsertInitializedLogEntry("J1", "Budget", "bob");
                var byDate = logger.GetLogEntriesByDate("J1", DateTime.Today, DateTime.Today.AddDays(1), "All", "All");
                Assert.Equal(new[] { handle, other }, byDate.Select(e => e.TransactionID));
                Assert.Equal(new[] { other }, logger.GetLogEntriesByTransactionIDs(new[] { "J1" }, new[] { other }).Select(e => e.TransactionID));
            }
        }

        [Fact]
        public void RealLoggerRethrowsAMissingLogServiceOnInsertOnly()
        {
            ISAPLogger logger = new RealSAPLogger();
            var error = Assert.Throws<EndpointNotFoundException>(() => logger.InsertInitializedLogEntry("J1", "WBS", "alice"));
            Assert.Equal("LOGGING", error.Data["ENDPOINT_TYPE"]);

            // Updates swallow the failure: the caller's interface goes on.
            logger.UpdateLogEntry("J1", "WBS", "alice", "LH1", "SENT");
            logger.UpdateLogEntryAsError("J1", "WBS", "alice", "LH1", new List<string> { "boom" });
        }

        [Fact]
        public void InMemoryLoggerKeepsOneEntryPerInterface()
        {
            ISAPLogger logger = new InMemorySAPLogger();
            string wbs = logger.InsertInitializedLogEntry("J1", "WBS", "alice");
            Assert.Equal(wbs, logger.InsertInitializedLogEntry("J1", "WBS", "bob"));
            string budget = logger.InsertInitializedLogEntry("J2", "Budget", "bob");

            logger.UpdateLogEntryWithMessage("J1", "WBS", "bob", wbs, ValidLogStatuses.Success, "done");
            logger.UpdateLogEntryAsError("J2", "Budget", "bob", budget, new List<string> { "boom" });

            var entry = logger.GetLogEntriesByTransactionID(wbs, "J1");
            Assert.Equal(new object[] { "SUCCESS", "bob" }, new object[] { entry.Status, entry.Username });
            Assert.Equal(new[] { "done" }, entry.Messages);
            Assert.Equal("ERROR", logger.GetLogEntriesByTransactionID(budget, "J2").Status);

            DateTime now = DateTime.UtcNow;
            Assert.Single(logger.GetLogEntriesByDate("J1", now.AddMinutes(-1), now.AddMinutes(1), "All", "All"));
            Assert.Empty(logger.GetLogEntriesByDate("J1", now.AddMinutes(-1), now.AddMinutes(1), "All", "ERROR"));
            Assert.Single(logger.GetLogEntriesByTransactionIDs(new[] { "J1", "J2" }, new[] { budget }));
        }

        [Fact]
        public void PollerWaitsForATerminalStatus()
        {
            Assert.Equal(1, LogPoller.PollIntervalInSeconds);
            Assert.Equal(1, LogPoller.TimeoutMinutes);

            ISAPLogger logger = new InMemorySAPLogger();
            string handle = logger.InsertInitializedLogEntry("J1", "WBS", "alice");
            var done = new ManualResetEvent(false);
            bool completed = false;
            SAPLogEntry last = null;
            new LogPoller(logger, handle, (ok, entry, state) => { completed = ok; last = entry; done.Set(); }, "J1", null, "WBS");

            // INITIALIZE and SENT keep it polling.
            logger.UpdateLogEntry("J1", "WBS", "alice", handle, "SENT");
            Assert.False(done.WaitOne(2500));

            logger.UpdateLogEntry("J1", "WBS", "alice", handle, "SUCCESS");
            Assert.True(done.WaitOne(5000));
            Assert.True(completed);
            Assert.Equal("SUCCESS", last.Status);
        }

        [Fact]
        public void PollerEndsAtOnceForABypassedRequestAndFailsWithoutAnEntry()
        {
            ISAPLogger logger = new InMemorySAPLogger();
            string handle = logger.InsertInitializedLogEntry("J1", "WBS", "alice");
            bool? bypassed = null;
            new LogPoller(logger, handle, (ok, entry, state) => bypassed = ok, "J1", new IntegrationRequest { Bypassed = true }, "WBS");
            Assert.True(bypassed);

            using (new SapLogServiceStandIn(18431, 18432))
            {
                var done = new ManualResetEvent(false);
                bool? found = null;
                new LogPoller(new RealSAPLogger(), "LH-unknown", (ok, entry, state) => { found = ok; done.Set(); }, "J1", null, "WBS");
                Assert.True(done.WaitOne(10000));
                Assert.False(found);
            }
        }
    }
}
