using System;
using System.Threading;

using Tekla.Technology.Akit;
using Tekla.Technology.Akit.Internal;
using Tekla.Technology.Akit.Messaging;
using Tekla.Technology.Akit.Remoting;

/// <summary>
/// Binds the library to the host that loads it. The host calls Initialize once on its UI thread;
/// the rest reaches the host's native testing interface.
/// </summary>
public static class Dakbind
{
    /// <summary>
    /// Looked up once, on first use: the table the host hands over, else the exports of
    /// dakit.dll.
    /// </summary>
    private static readonly Lazy<IDakit> NativeInterface = new Lazy<IDakit>(
        () => DllImporter.QueryDakitInterface() ?? DllImporter.Resolve<DakitA>("dakit.dll"));

    private static SynchronizationContext synchronizationContext;

    internal static IDakit Native
    {
        get { return NativeInterface.Value; }
    }

    /// <summary>
    /// True when the host's table takes wide strings. DakitA is the ANSI table.
    /// </summary>
    internal static bool IsUnicodeDakit
    {
        get { return !(Native is DakitA); }
    }

    /// <summary>
    /// The akit thread's context captured by Initialize; before that a plain context that runs
    /// posted work on the thread pool.
    /// </summary>
    internal static SynchronizationContext GetSynchronizationContext()
    {
        return synchronizationContext ?? new SynchronizationContext();
    }

    /// <summary>
    /// Called once by the host on its UI thread, which becomes the akit thread. Registers the
    /// recorder's hooks, publishes the script service and starts the messenger server, whose
    /// subscribers then receive every recorded event.
    /// </summary>
    public static void Initialize()
    {
        Synchronize.AkitThread = Thread.CurrentThread;
        synchronizationContext = SynchronizationContext.Current;

        ScriptRecorder.Instance.Initialize();
        RemotingServer.Initialize();

        var server = ScriptMessengerServer.StartNew(ScriptCommand.SingletonInstance);
        ScriptRecorder.Instance.RegisterEventHandler(server.ScriptPublishAdapter);
    }
}
