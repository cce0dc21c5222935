/*
 * Tests the generated remoting layer inside one process. RemotingChannel.Connect publishes an
 * object and returns a proxy for its interface. The first test drives the script service, the
 * recording proxy, a snippet handler and the form interfaces through such proxies. The second uses
 * the hand-written UnknownMemberMarshaler to show that a member the host lacks comes back as an
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Tekla.Technology.Akit.Internal;
using Tekla.Technology.Akit.Messaging;
using Tekla.Technology.Akit.Remoting;
using Tekla.Technology.Akit.Remoting.RemotingPrivate.Hosts;
using Tekla.Technology.Akit.ScriptMessages;
using Trimble.Remoting;
using Trimble.Remoting.Channels;
using Trimble.Remoting.Channels.Messages;
using Trimble.Remoting.CodeGeneration;
using Trimble.Remoting.Proxies;
using Xunit;

namespace Tekla.Technology.Akit.Tests
{
    /// <summary>
    /// A service interface whose only member the script service host has no signature for.
    /// </summary>
    public interface IUnknownMember
    {
        void Unknown();
    }

    /// <summary>
    /// Sends a member the script service host does not have.
    /// </summary>
    [RemotingServiceMarshaler(typeof(IUnknownMember))]
    internal class UnknownMemberMarshaler : GeneratedRemotingServiceMarshaler<IUnknownMember, IScriptServiceRemotingHostFactory, UnknownMemberMarshaler.ProxyFactory>
    {
        /// <summary>
        /// Writes the request header by hand, then reads the response header, where the host's
        /// error answer surfaces as the exception the test expects.
        /// </summary>
        internal sealed class Proxy : RemotingProxy, IUnknownMember
        {
            public Proxy(RemotingProxySetup setup) : base(setup)
            {
            }

            void IUnknownMember.Unknown()
            {
                using (IRemoteConnection connection = this.NewCommand(CommandType.CallWriteResponse))
                {
                    // With token 0, the host looks the member up by this signature. If it is
                    // absent, Array.IndexOf gives -1, so the token stays 0 and the host answers
                    // with the exception its lookup throws.
                    InvokeMemberRequest.SerializeHeader(connection, this.ObjectId, 0, "Unknown();void;Tekla.Technology.Akit.Tests.IUnknownMember");
                    InvokeMemberResponse.DeserializeHeader(connection, out int token);
                }
            }
        }

        /// <summary>
        /// Builds the proxy for IUnknownMember; the host side reuses the script service host
        /// factory named in the base class.
        /// </summary>
        internal sealed class ProxyFactory : IRemotingProxyFactory
        {
            public object CreateProxy(RemotingProxySetup setup) => new Proxy(setup);
        }
    }

    public class RemotingFrameworkTests
    {
        private sealed class UnknownMember : IUnknownMember
        {
            public void Unknown()
            {
            }
        }

        [Fact]
        public void ServiceCallsAndTheRecordingCallbackCrossTheChannel()
        {
            // Starts the host UI thread before any service or form below is used.
            Assert.NotNull(AkitThread.Thread);
            var channel = new RemotingChannel();
            var events = new List<ScriptMessage>();
            var recorder = new ScriptMessageAdapter(message => { events.Add(message); return null; });

            var service = channel.Connect<IScriptService>(new ScriptService());
            Assert.Equal(1, service.GetVersion());
            Assert.Equal(typeof(ScriptService).Assembly.Location, service.GetAkit5Location());

            // While the recording proxy is registered, the ListSelect reaches events; the
            // PushButton after unregistering does not, so exactly one message is expected.
            var proxy = service.GetScriptRecordingProxyFactory().Create(recorder);
            service.RegisterScriptRecordingProxy(proxy);
            service.GetScriptCommand().ListSelect("dia", "list", "a", "b");
            service.UnregisterScriptRecordingProxy(proxy);
            service.GetScriptCommand().PushButton("After", "dia");

            var selection = Assert.IsType<ListSelectMessage>(Assert.Single(events));
            Assert.Equal(new[] { "a", "b" }, selection.Items);
            // CustomLine is refused through the channel too, with the same exception type as the
            // local ScriptCommand.
            Assert.Throws<NotSupportedException>(() => service.GetScriptCommand().CustomLine("x();"));

            // The snippet handler is connected and called with a null sender, and its message
            // keeps the source lines.
            channel.Connect<INewFormScriptSnippetEventHandler>(recorder).Invoke(null, new ScriptBuilderTests.Snippet("1", "form.Set(1);"));
            Assert.Equal(new[] { "form.Set(1);" }, events.OfType<FormScriptSnippetMessage>().Single().EventArgs.SourceLines);

            using (var form = new Form { Name = "PartDialog" })
            {
                var akitForm = channel.Connect<IAkitForm>(AkitFormFactory.CreateInstance("Parts", form));
                Assert.Equal(new object[] { "Parts", "PartDialog", form.Handle }, new object[] { akitForm.GroupName, akitForm.FormName, akitForm.FormHandle });

                // akitForm is a proxy declared as IAkitForm, so passing it to the manager sends it
                // by reference rather than by value.
                var manager = channel.Connect<IFormManager>(FormScriptSupport.Host.FormManager);
                manager.RegisterAkitForm(akitForm);
                // Invoke answers null here, as the local fallback does in FormScriptingTests.
                Assert.Null(manager.Invoke("Parts", "PartDialog", "OK", null));
            }
        }

        [Fact]
        public void AMemberTheHostDoesNotKnowIsRefused()
        {
            var proxy = new RemotingChannel().Connect<IUnknownMember>(new UnknownMember());

            // The call fails with the host's lookup message.
            var error = Assert.Throws<InvalidOperationException>(() => proxy.Unknown());
            Assert.Equal("Target member not found.", error.Message);
        }
    }
}
