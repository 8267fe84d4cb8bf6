/*
 * Checks Utopia.Logging.Web.Log by reading events back from the MemoryAppenders named "file" and
 * "app" that the configuration sets up. Events logged outside a request carry no request
 * properties. Events logged after WebServer.Get carry the session, and from Error upward also the
 * page, client and parameters. The constructor and Dispose each end any request, so a test starts
 * outside one unless it calls Get itself.
 */
using System;
using System.IO;
using System.Linq;
using log4net;
using log4net.Appender;
using log4net.Core;
using Utopia.Logging.Web;
using Utopia.Stubs;
using Xunit;

namespace Utopia.Tests
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel, and the log4net repository and its
    /// appenders are shared by the whole process.
    /// </summary>
    [Collection("Web")]
    public class LogTests : IDisposable
    {
        private static readonly string ConfigurationFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log4net.config");

        public LogTests()
        {
            WebServer.Prepare();
            WebServer.End();
        }

        public void Dispose()
        {
            WebServer.End();
        }

        private static LoggingEvent[] Logged(string appender, Action log)
        {
            // Single throws unless exactly one MemoryAppender has this name. Clearing it first
            // means only the action's own events are returned.
            var memory = LogManager.GetRepository().GetAppenders().OfType<MemoryAppender>().Single(a => a.Name == appender);
            memory.Clear();
            log();
            return memory.GetEvents();
        }

        [Fact]
        public void EveryLevelReachesTheConfiguredAppender()
        {
            Log.Initialize(ConfigurationFile);
            var events = Logged("file", () =>
            {
                Log.Debug("debug {0}", 1);
                Log.Info("info {0}", 2);
                Log.Warn("warn");
                Log.Error("error {0}{1}", "a", "b");
                Log.Fatal(new InvalidOperationException("fatal"));
                try
                {
                    throw new ArgumentException("thrown");
                }
                catch (ArgumentException e)
                {
                    Log.Error(e);
                }
                // The exception goes between the format and its arguments, and it is wrapped:
                // errorType is System.Exception and innerException mentions "inner".
                Log.Error("wrapped {0}", new ArgumentException("inner"), 3);
                // Line breaks of both kinds become single spaces in the rendered message.
                Log.Info("line\r\nbreak\nhere");
            });

            Assert.Equal(new[] { Level.Debug, Level.Info, Level.Warn, Level.Error, Level.Fatal, Level.Error, Level.Error, Level.Info }, events.Select(e => e.Level));
            Assert.Equal(new[] { "debug 1", "info 2", "warn", "error ab", "fatal", "thrown", "wrapped 3", "line break here" }, events.Select(e => e.RenderedMessage));
            // Logger names start with the calling class's full name, so the logger follows the
            // caller.
            Assert.All(events, e => Assert.StartsWith(typeof(LogTests).FullName, e.LoggerName));
            Assert.Equal(typeof(InvalidOperationException).ToString(), events[4].Properties["errorType"]);
            Assert.Equal(typeof(Exception).ToString(), events[6].Properties["errorType"]);
            Assert.Contains("inner", (string)events[6].Properties["innerException"]);
            // events[5] is the caught ArgumentException. It has no inner exception, and its stack
            // trace includes this test method because the exception was thrown here.
            Assert.Null(events[5].Properties["innerException"]);
            Assert.Contains(nameof(EveryLevelReachesTheConfiguredAppender), (string)events[5].Properties["stackTrace"]);
            Assert.Null(events[7].Properties["errorType"]);
            // With no request current, none of the session or request properties are set.
            Assert.Null(events[0].Properties["sessionID"]);
            Assert.Null(events[3].Properties["toPage"]);
        }

        [Fact]
        public void InitializeReadsTheApplicationConfiguration()
        {
            // The "app" appender drops the Info event and keeps the Warn event, so only one event
            // reaches it.
            Log.Initialize(new[] { "SECRET" });
            var events = Logged("app", () =>
            {
                Log.Info("below the threshold");
                Log.Warn("kept");
            });

            // Assert.Single fails on zero events as well as on two.
            Assert.Equal("kept", Assert.Single(events).RenderedMessage);
        }

        [Fact]
        public void ARequestsContextIsAttached()
        {
            Log.Initialize(ConfigurationFile, "SECRET");
            // The query repeats id and carries a lower-case secret; the referrer becomes fromPage.
            var context = WebServer.Get("/orders/list", "id=5&id=6&secret=hidden", "http://localhost/home");
            var events = Logged("file", () =>
            {
                Log.Info("info");
                Log.Warn("warn");
                Log.Error("error");
                Log.Fatal(new Exception("fatal"));
            });

            Assert.All(events, e => Assert.Equal(context.Session.SessionID, e.Properties["sessionID"]));
            // Info and Warn carry only the session ID. The page, client and parameter properties
            // appear from Error upward.
            Assert.All(events.Take(2), e => Assert.Null(e.Properties["toPage"]));
            Assert.All(events.Take(2), e => Assert.Null(e.Properties["requestParams"]));
            foreach (var e in events.Skip(2))
            {
                Assert.Equal("http://localhost/home", e.Properties["fromPage"]);
                Assert.Equal("/orders/list", e.Properties["toPage"]);
                Assert.Equal("127.0.0.1", e.Properties["clientIP"]);
                Assert.Equal(context.Request.UserAgent, e.Properties["userAgent"]);
                // Keys appear upper-cased, with the first id value first. So the lower-case secret
                // is left out under the name "SECRET" given to Initialize.
                Assert.StartsWith("ID=5;", (string)e.Properties["requestParams"]);
                Assert.DoesNotContain(";SECRET=", (string)e.Properties["requestParams"]);
            }
            // The request properties are removed from ThreadContext after each event, so nothing
            // stays on the thread.
            Assert.Null(ThreadContext.Properties["sessionID"]);
        }
    }
}
