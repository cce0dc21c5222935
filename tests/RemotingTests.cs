/*
 * Checks that a script service created for a separately started host process reports facts about
 * itself and forwards button presses to that process, which echoes each press as a line the test
 * reads back. A recording proxy built around a local builder is registered with the service, so
 * only presses made while it is registered reach the local recording.
 */
using Tekla.Technology.Akit.Remoting;
using Xunit;

namespace Tekla.Technology.Akit.Tests
{
    public class RemotingTests : IClassFixture<HostProcess>
    {
        private readonly HostProcess host;

        public RemotingTests(HostProcess host)
        {
            this.host = host;
        }

        [Fact]
        public void TheScriptServiceServesAnotherProcessOverIpc()
        {
            var builder = CaptureTests.StartRecording();
            var service = AkitServiceFactory.CreateScriptService(this.host.Id);

            Assert.Equal(1, service.GetVersion());
            Assert.Equal(this.host.Id, service.GetProcessId());
            Assert.EndsWith("Tekla.Technology.Akit5.dll", service.GetAkit5Location());
            Assert.Equal(typeof(ScriptRecordingProxyFactory).FullName, service.GetScriptRecordingProxyFactoryTypeName());

            var command = service.GetScriptCommand();
            var proxy = service.GetScriptRecordingProxyFactory().Create(builder);
            service.RegisterScriptRecordingProxy(proxy);
            command.PushButton("Remote", "dia");
            Assert.Equal("dakit: TestingPushButton(42, \"Remote\", \"dia\")", this.host.ReadLine());

            // After unregistering, the host still gets the press, but the final assertion shows
            // the builder kept only the first one.
            service.UnregisterScriptRecordingProxy(proxy);
            command.PushButton("Later", "dia");
            Assert.Equal("dakit: TestingPushButton(42, \"Later\", \"dia\")", this.host.ReadLine());

            Assert.Equal(new[] { "akit.PushButton(\"Remote\", \"dia\");" }, CaptureTests.Lines(builder));
        }
    }
}
