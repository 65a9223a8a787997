/*
 * Runs GameHelper.Ranking against an in-process RankingServer on a free loopback port and checks
 * which event each call raises. Call wires both events, makes one request and blocks up to ten
 * seconds for the first event, with no synchronization context so replies arrive on the thread
 * pool while the test thread waits. CancelledCallRaisesNothing instead queues replies in its own
 * context and runs them on the test thread. Dispose stops any server a test started.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using RankingServer;
using Xunit;

namespace GameHelper.Tests
{
    public class RankingTests : IDisposable
    {
        private readonly int port = FreePort();
        private Server server;

        private static int FreePort()
        {
            // Port 0 asks the system for an unused port, read back from the bound endpoint;
            // stopping the probe frees it for the Server.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private void StartServer()
        {
            server = new Server(port);
            server.Start();
        }

        public void Dispose()
        {
            if (server != null) server.Stop();
        }

        /// <summary>
        /// Makes one call and returns the args of the first event it raises, or null when none
        /// comes within the wait.
        /// </summary>
        private EventArgs Call(Action<Ranking> call)
        {
            // Without a synchronization context, WebClient raises its events on the thread pool
            // rather than through the test runner's own queue.
            SynchronizationContext.SetSynchronizationContext(null);
            // ServerAddress is static, so each call sets it to this test's port.
            Ranking.ServerAddress = "http://localhost:" + port + "/ranking";
            Ranking ranking = new Ranking();
            EventArgs raised = null;
            ManualResetEvent done = new ManualResetEvent(false);
            ranking.RankingError += (sender, e) => { raised = e; done.Set(); };
            ranking.RankingReceive += (sender, e) => { raised = e; done.Set(); };
            call(ranking);
            // The wait's result is not checked: a timeout leaves raised null, which the callers'
            // IsType asserts then reject.
            done.WaitOne(10000);
            return raised;
        }

        [Fact]
        public void PostedScoresComeBackHighestFirst()
        {
            StartServer();
            Assert.IsType<RankingReceiveEventArgs>(Call(r => r.PostScore("reimu", "1200")));
            // The second post's reply already holds both entries, higher score first, because the
            // server keeps every post while it runs.
            RankingReceiveEventArgs received = Assert.IsType<RankingReceiveEventArgs>(Call(r => r.PostScore("marisa", "60400")));

            Assert.Equal(new[] { "marisa", "reimu" }, received.data.ConvertAll(d => d.Name));
            Assert.Equal(new[] { 60400, 1200 }, received.data.ConvertAll(d => d.Score));
            Assert.Equal(2, Assert.IsType<RankingReceiveEventArgs>(Call(r => r.GetScore())).data.Count);
        }

        [Theory]
        [InlineData(false, "100")]  // no server listening
        [InlineData(true, "1,200")] // the server refuses a score that is not a number
        public void FailedCallsRaiseRankingErrorWithAMessage(bool serverUp, string score)
        {
            // With no server the connection fails, and with one the 400 reply to "1,200" fails the
            // call; either way the error reaches RankingError.
            if (serverUp) StartServer();
            RankingErrorEventArgs error = Assert.IsType<RankingErrorEventArgs>(Call(r => r.PostScore("reimu", score)));
            Assert.False(string.IsNullOrEmpty(error.Error));
            // The refused post was not kept, so the ranking is still empty.
            if (serverUp)
                Assert.Empty(Assert.IsType<RankingReceiveEventArgs>(Call(r => r.GetScore())).data);
        }

        /// <summary>
        /// Queues what is posted to it until the test thread runs it, as Silverlight's UI thread
        /// does with WebClient's replies.
        /// </summary>
        private class QueuedContext : SynchronizationContext
        {
            public readonly BlockingCollection<Action> Posted = new BlockingCollection<Action>();

            public override void Post(SendOrPostCallback d, object state)
            {
                Posted.Add(() => d(state));
            }
        }

        [Fact]
        public void CancelledCallRaisesNothing()
        {
            StartServer();
            Ranking.ServerAddress = "http://localhost:" + port + "/ranking";
            SynchronizationContext previous = SynchronizationContext.Current;
            QueuedContext context = new QueuedContext();
            SynchronizationContext.SetSynchronizationContext(context);
            EventArgs raised = null;
            try
            {
                Ranking ranking = new Ranking();
                ranking.RankingError += (sender, e) => raised = e;
                ranking.RankingReceive += (sender, e) => raised = e;
                ranking.GetScore();
                // Cancel runs before any reply can be handled, since replies wait in the queue
                // until this thread takes them.
                ranking.Cancel();
                DateTime end = DateTime.Now.AddSeconds(2);
                Action posted;
                // Runs queued callbacks for up to two seconds; each TryTake waits only for the
                // time left, and the loop ends on the first wait that finds nothing.
                while (context.Posted.TryTake(out posted, Math.Max(0, (int)(end - DateTime.Now).TotalMilliseconds)))
                    posted();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
            Assert.Null(raised);
        }
    }
}
