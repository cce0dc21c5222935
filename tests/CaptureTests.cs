/*
 * Checks what reaches ScriptBuilder instances that are recording while calls go through a
 * ScriptPlayer. StartRecording makes sure the host thread is running before a builder records.
 * Lines then pulls the generated akit calls out of the builder's source so they can be compared
 * line by line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Tekla.Technology.Akit.Internal;
using Xunit;

namespace Tekla.Technology.Akit.Tests
{
    public class CaptureTests
    {
        /// <summary>
        /// "__Internal" binds these to symbols of the running process, so the test can raise the
        /// host's non-UI event start and end itself.
        /// </summary>
        [DllImport("__Internal")]
        private static extern void HostNonUIEventStart(string name);

        [DllImport("__Internal")]
        private static extern void HostNonUIEventEnd(string name);

        /// <summary>
        /// The other test classes use this too; it returns a builder that is already recording and
        /// registered to receive events.
        /// </summary>
        internal static ScriptBuilder StartRecording()
        {
            Assert.NotNull(AkitThread.Thread);
            var builder = new ScriptBuilder();
            builder.StartRecording();
            return builder;
        }

        /// <summary>
        /// Keeps only lines indented by twelve spaces that start with akit., and trims them. For
        /// example, "            akit.CommandEnd();" becomes "akit.CommandEnd();" and the
        /// surrounding boilerplate is dropped.
        /// </summary>
        internal static string[] Lines(ScriptBuilder builder) =>
            builder.Source.Split('\n').Where(line => line.StartsWith("            akit.")).Select(line => line.Trim()).ToArray();

        [Fact]
        public void HostEventsReachARegisteredBuilderWithSelectionsWhole()
        {
            var builder = StartRecording();
            IScript player = new ScriptPlayer();

            player.PushButton("OK", "dia");
            player.ListSelect("dia", "list", "a", "b");
            player.TableSelect("dia", "table", 1, 3);
            player.FileSelection("x.txt", "y.txt");
            player.ListSelect("dia", "list");
            player.CommandStart("create_beam", "1", "main");
            player.CommandEnd();

            // The list and file selections come through with all their items, and the empty
            // ListSelect is kept. CommandStart is recorded with null in place of its third
            // argument "main".
            Assert.Equal(new[]
            {
                "akit.PushButton(\"OK\", \"dia\");",
                "akit.ListSelect(\"dia\", \"list\", \"a\", \"b\");",
                "akit.TableSelect(\"dia\", \"table\", 1, 3);",
                "akit.FileSelection(\"x.txt\", \"y.txt\");",
                "akit.ListSelect(\"dia\", \"list\");",
                "akit.CommandStart(\"create_beam\", \"1\", null);",
                "akit.CommandEnd();",
            }, Lines(builder));
        }

        [Fact]
        public void CallbacksInsideANonUIEventAreNotForwardedAndAnUnmatchedEndIsRecovered()
        {
            var builder = StartRecording();
            IScript player = new ScriptPlayer();

            HostNonUIEventStart("macro");
            player.Callback("inside", null, "dia");
            player.CommandStart("inside", null, null);
            player.PushButton("Inside", "dia");
            HostNonUIEventEnd("macro");
            HostNonUIEventEnd("unmatched");
            player.Callback("after", null, "dia");

            // Inside the "macro" event, the callback and the command start are not recorded, but
            // the button push is. The extra end named "unmatched" does not stop the later callback
            // from being recorded.
            Assert.Equal(new[]
            {
                "akit.PushButton(\"Inside\", \"dia\");",
                "akit.Callback(\"after\", null, \"dia\");",
            }, Lines(builder));
        }

        [Fact]
        public void AHandlerThatThrowsIsDropped()
        {
            var failing = StartRecording();
            var calls = 0;
            // Both builders are registered at once. The failing one is called only once over two
            // pushes, so it is removed after its first exception, while the healthy one still
            // receives both lines.
            failing.RecordCallback = (action, time) => { calls++; throw new InvalidOperationException(); };
            var healthy = StartRecording();
            IScript player = new ScriptPlayer();

            player.PushButton("First", "dia");
            player.PushButton("Second", "dia");

            Assert.Equal(1, calls);
            Assert.Equal(2, Lines(healthy).Length);
        }
    }
}
