/*
 * Tests the script messenger. One test drives the example host started by the HostProcess fixture,
 * one sends a FormInvoke between two clients in this process, and one checks how a server's
 * subscriber list changes when clients are disposed or stop answering. xUnit creates the fixture
 * once for the class and disposes it, killing the host, after the class's tests.
 */
using System;
using Tekla.Technology.Akit.Messaging;
using Xunit;

namespace Tekla.Technology.Akit.Tests
{
    public class MessengerTests : IClassFixture<HostProcess>
    {
        private readonly HostProcess host;

        public MessengerTests(HostProcess host)
        {
            this.host = host;
        }

        /// <summary>
        /// Answers FormInvoke with the three names joined by slashes, so the sending test can check
        /// exactly what came back.
        /// </summary>
        internal sealed class AnsweringCommand : ScriptBuilder, IScript
        {
            object IScript.FormInvoke(string groupName, string formName, string controlName, IFormCommand formCommand) =>
                groupName + "/" + formName + "/" + controlName;
        }

        [Fact]
        public void AClientSubscribesAndDrivesTheHost()
        {
            var builder = CaptureTests.StartRecording();
            var client = new ScriptMessengerClient(builder);

            Assert.True(client.Subscribe(this.host.Id));
            Assert.Equal(1, client.GetVersion(this.host.Id));

            IScript remote = client.GetRemoteScriptAdapter(this.host.Id);
            remote.PushButton("Apply", "dia");
            remote.ListSelect("dia", "list", "a", "b");
            Assert.Equal("dakit: TestingPushButton(42, \"Apply\", \"dia\")", this.host.ReadLine());

            Assert.True(client.Unsubscribe(this.host.Id));
            // Sent after unsubscribing; the expected lines below have no CheckValue, so this call
            // does not reach the builder.
            remote.CheckValue("unsubscribed", 1);

            Assert.Equal(new[]
            {
                "akit.PushButton(\"Apply\", \"dia\");",
                "akit.ListSelect(\"dia\", \"list\", \"a\", \"b\");",
            }, CaptureTests.Lines(builder));
        }

        [Fact]
        public void FormInvokeReturnsWhatTheReceivingCommandAnswered()
        {
            var receiver = new ScriptMessengerClient(new AnsweringCommand());
            // The sender has no command of its own and addresses the receiver's handle directly,
            // without subscribing to it.
            var sender = new ScriptMessengerClient(null);

            var answer = sender.Messenger.GetRemoteScriptAdapter(receiver.Messenger.Handle).FormInvoke("group", "form", "OK", null);

            Assert.Equal("group/form/OK", answer);
        }

        [Fact]
        public void ADeadSubscriberIsDroppedAndADisposedOneUnsubscribes()
        {
            var server = new ScriptMessengerServer(null);
            var dead = new ScriptMessengerClient(null);
            var leaving = new ScriptMessengerClient(null);
            var staying = new ScriptMessengerClient(null);
            foreach (var client in new[] { dead, leaving, staying })
            {
                Assert.True(client.Subscribe(server.Messenger.Handle));
            }

            var leavingHandle = leaving.Messenger.Handle;
            // Disposing a subscribed client removes its handle from the server's list right away.
            leaving.Messenger.Dispose();
            Assert.DoesNotContain(leavingHandle, server.Messenger.Subscribers);

            // Clearing the subscriptions first means the dispose sends no unsubscribe, so the
            // server still counts two subscribers.
            dead.Messenger.Subscriptions.Clear();
            dead.Messenger.Dispose();
            Assert.Equal(2, server.Messenger.Subscribers.Count);

            // Publish returns 1 and leaves only the staying client listed, so the dead subscriber
            // is dropped during publishing.
            Assert.Equal(1, server.Publish(new ScriptMessages.CommandEndMessage()));
            Assert.Equal(new[] { staying.Messenger.Handle }, server.Messenger.Subscribers);
        }
    }
}
