/*
 * Checks StateManager's container lock, which one owner object holds and may take again while
 * others are refused until it is released with null. Also checks the buffered ILogger, whose Flush
 * writes pending entries, once, to a log file named after the process.
 */
using System;
using System.Diagnostics;
using System.IO;
using WelbeLio.Logger;
using Xunit;

namespace WelbeLio.Tests
{
    /// <summary>
    /// What BaseBootstrapper's start-up rests on: the container lock around each plug-in, and the
    /// logger flushed at exit.
    /// </summary>
    public class StartupTests
    {
        [Fact]
        public void ContainerLockIsHeldByOneOwnerAtATime()
        {
            var stateManager = new StateManager.StateManager();
            object loader = new object(), other = new object();
            // WaitOne(0) returns at once, so it reports whether the handle is signalled without
            // blocking the test.
            Assert.True(stateManager.MEFContainerLock.WaitOne(0));

            // The same owner may lock again, a different owner is refused, and while the lock is
            // owned the handle is not signalled.
            Assert.True(stateManager.LockMEFContainer(loader));
            Assert.True(stateManager.LockMEFContainer(loader));
            Assert.False(stateManager.LockMEFContainer(other));
            Assert.False(stateManager.MEFContainerLock.WaitOne(0));

            // Passing null releases the lock whoever holds it, after which another owner can take
            // it.
            stateManager.LockMEFContainer(null);
            Assert.True(stateManager.MEFContainerLock.WaitOne(0));
            Assert.True(stateManager.LockMEFContainer(other));
        }

        [Fact]
        public void FlushAppendsTheBufferedEntriesToTheProcessLog()
        {
            // The log sits beside the test assembly and is named after the process with .log. It
            // is deleted first so only this test's lines are read.
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Process.GetCurrentProcess().ProcessName + ".log");
            File.Delete(log);
            var logger = TestApplicationService.Install().GetInstanceOf<ILogger>();
            try
            {
                logger.Log("first", Category.Debug, Priority.Low);
                logger.Log("second", Category.Exception, Priority.High);
                logger.Flush();
                // The second Flush must add nothing, so the buffer is emptied once written. Each
                // line ends with tab-separated category, priority and message, in logging order.
                logger.Flush();

                string[] lines = File.ReadAllLines(log);
                Assert.Equal(2, lines.Length);
                Assert.EndsWith("\tDebug\tLow\tfirst", lines[0]);
                Assert.EndsWith("\tException\tHigh\tsecond", lines[1]);
            }
            finally
            {
                File.Delete(log);
            }
        }
    }
}
