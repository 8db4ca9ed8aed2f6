/*
 * Posts batches of click events through PelteLioHelper.PostOpLogsWait and checks the result
 * against the collector's record of answered requests and received events. Each test makes a new
 * user so that it can pick out its own events by user id. Each test also reads the status counts
 * before posting, so requests from earlier tests do not affect the asserts.
 */
using elvitro.NetService.Model;
using elvitro.PelteLio;
using elvitro.PelteLio.Model;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace elvitro.Tests
{
    /// <summary>
    /// Event posts through PelteLioHelper to the stand-in collector.
    /// </summary>
    public class AnalyticsPostTests
    {
        /// <summary>
        /// A random start keeps user ids from one run apart from another's.
        /// </summary>
        private static int nextRid = new Random().Next(1_000_000, 9_000_000);

        private static OPUserInfo NewUser() => new OPUserInfo() { Rid = Interlocked.Increment(ref nextRid), IsAdult = 1 };

        private static List<VoEvent> Clicks(int count) => Enumerable.Range(0, count).Select(i => (VoEvent)new ClickEvent("button" + i)).ToList();

        /// <summary>
        /// Polls every 200 ms and returns false once more than the given seconds have passed. A
        /// lost retry therefore fails the assert instead of hanging.
        /// </summary>
        private static bool WaitFor(Func<bool> done, int seconds = 20)
        {
            var watch = Stopwatch.StartNew();
            while (!done())
            {
                if (watch.Elapsed.TotalSeconds > seconds)
                {
                    return false;
                }
                Thread.Sleep(200);
            }
            return true;
        }

        [Fact]
        public async Task EventsGoOutInBatchesOfTen()
        {
            TestStore.Use();
            var user = NewUser();
            var posts = StubCollector.Answered(200);

            // The 23 events go out as batches of 10, 10 and 3, which gives three more 200 answers.
            // The params arrive in the order they were sent.
            var sent = await PelteLioHelper.PostOpLogsWait(Clicks(23), user);

            Assert.Equal(23, sent.Count);
            Assert.Equal(posts + 3, StubCollector.Answered(200));
            var arrived = StubCollector.EventsOf(user.Rid.ToString());
            Assert.Equal(Enumerable.Range(0, 23).Select(i => "{\"button_name\":\"button" + i + "\"}"), arrived.Select(x => (string)x["params"]));
            var device_id = await AppHelper.GetDeviceIdAsync(false);
            Assert.All(arrived, x => Assert.Equal(device_id, (string)x["device_id"]));
        }

        [Fact]
        public async Task AFailedBatchIsResentByTheRetryTimer()
        {
            TestStore.Use();
            // Twice: the timer is started once by itself, and after that only by a post that
            // leaves retries queued.
            for (int round = 0; round < 2; round++)
            {
                var user = NewUser();
                var failures = StubCollector.Answered(503);
                StubCollector.Outage(1);

                var sent = await PelteLioHelper.PostOpLogsWait(Clicks(23), user);

                // The outage makes one request fail with 503, which loses a batch of 10 of the 23
                // events. That leaves 13 sent, and the timer then delivers the missing 10.
                Assert.Equal(13, sent.Count);
                Assert.Equal(failures + 1, StubCollector.Answered(503));
                Assert.True(WaitFor(() => StubCollector.EventsOf(user.Rid.ToString()).Length == 23));
            }
        }

        [Fact]
        public async Task ABadRequestBatchIsDroppedNotQueued()
        {
            TestStore.Use();
            var user = NewUser();
            var rejected = StubCollector.Answered(400);
            var events = Clicks(10);
            // The extra event with bare params comes after the ten clicks, so it forms a batch of
            // one. That batch alone is answered 400.
            events.Add(new VoEvent() { vo_params = "{}" });

            var sent = await PelteLioHelper.PostOpLogsWait(events, user);

            Assert.Equal(10, sent.Count);
            Assert.Equal(rejected + 1, StubCollector.Answered(400));
            // Past the retry timer's 5 seconds, nothing has posted the batch again.
            await Task.Delay(7000);
            Assert.Equal(rejected + 1, StubCollector.Answered(400));
            Assert.Equal(10, StubCollector.EventsOf(user.Rid.ToString()).Length);
        }
    }
}
