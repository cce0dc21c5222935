using System;
using Tekla.Technology.Akit;
using Tekla.Technology.Akit.Messaging;

namespace AkitClient
{
    /// <summary>
    /// Records a script from a running host: subscribes a ScriptBuilder to the host's events, plays
    /// a few actions into the host and prints what the host reported back.
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            int processId = int.Parse(args[0]);

            var builder = new ScriptBuilder();
            builder.StartRecording();

            var client = new ScriptMessengerClient(builder);
            client.Subscribe(processId);
            Console.WriteLine("Host messenger version: {0}", client.GetVersion(processId));

            IScript host = client.GetRemoteScriptAdapter(processId);
            host.PushButton("Apply", "Dialog");
            host.ValueChange("Dialog", "Name", "Beam");
            host.ListSelect("Dialog", "Profiles", "HEA200", "IPE300");

            client.Unsubscribe(processId);
            Console.Write(builder.Source);
        }
    }
}
