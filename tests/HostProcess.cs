using System;
using System.Diagnostics;
using System.IO;

namespace Tekla.Technology.Akit.Tests
{
    /// <summary>
    /// The example host started as a second process, with the stand-ins this process runs with.
    /// </summary>
    public sealed class HostProcess : IDisposable
    {
        private readonly Process process;

        public HostProcess()
        {
            var start = new ProcessStartInfo("mono", "--debug \"" + Path.Combine(Path.GetDirectoryName(typeof(HostProcess).Assembly.Location), "AkitHost.exe") + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            this.process = Process.Start(start);
            this.Id = int.Parse(this.process.StandardOutput.ReadLine());
        }

        public int Id { get; }

        /// <summary>
        /// The next line the host stand-in printed for a playback call.
        /// </summary>
        public string ReadLine() => this.process.StandardOutput.ReadLine();

        public void Dispose()
        {
            this.process.Kill();
            this.process.WaitForExit();
        }
    }
}
