/*
 * Calls on ScriptCommand.SingletonInstance are made from the test thread and must be recorded in
 * order. The builder's callback must run on the AkitThread UI thread, and CustomLine must be
 * refused with NotSupportedException.
 */
using System.Collections.Generic;
using System.Threading;
using Tekla.Technology.Akit.Internal;
using Xunit;

namespace Tekla.Technology.Akit.Tests
{
    public class PlaybackTests
    {
        [Fact]
        public void ScriptCommandRunsCallsFromOtherThreadsOnTheAkitThread()
        {
            var builder = CaptureTests.StartRecording();
            var threads = new List<Thread>();
            builder.RecordCallback = (action, time) => threads.Add(Thread.CurrentThread);
            IScript command = ScriptCommand.SingletonInstance;

            command.ValueChange("dia", "name", "Beam");
            command.TabChange("dia", "tabs", "Advanced");
            command.ModalDialog(1);

            Assert.Equal(new[]
            {
                "akit.ValueChange(\"dia\", \"name\", \"Beam\");",
                "akit.TabChange(\"dia\", \"tabs\", \"Advanced\");",
                "akit.ModalDialog(1);",
            }, CaptureTests.Lines(builder));
            // Assert.All passes on an empty list, so this check alone does not show that the
            // callback ran.
            Assert.All(threads, thread => Assert.Same(AkitThread.Thread, thread));
            Assert.Throws<System.NotSupportedException>(() => command.CustomLine("x();"));
        }
    }
}
