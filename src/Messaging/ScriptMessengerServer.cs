using System.Threading;
using System.Windows.Forms;
using Tekla.Technology.Akit.Internal;
using Tekla.Technology.Akit.ScriptMessages;

namespace Tekla.Technology.Akit.Messaging
{
    /// <summary>
    /// The message pump for script messenger server. Depending on the behavior of the original <see cref="IScript"/>
    /// object, a script messenger server might have its own message pumping (<see cref="System.Threading"/>) to be 
    /// able to marshal calls. This is the case when the <see cref="IScript"/>, which is internally implemented 
    /// <b>not</b> using new form script platform, and uses command line commands. This message pump is not required
    /// if the <see cref="IScript"/> instance uses new form script platform either internally or externally.
    /// </summary>
    public sealed class ScriptMessengerServer
    {
        /// <summary>
        /// Creates a new instance of message pump for script messenger server.
        /// </summary>
        /// <param name="command">User implementation of <see cref="IScript"/>.</param>
        public ScriptMessengerServer(IScript command)
        {
            // The messenger window belongs to the thread that runs this constructor, so that
            // thread must pump messages.
            Messenger = ScriptMessenger.Create(command);
            // Publishing returns null because broadcasts have no single reply to pass back to the
            // caller.
            var publishAdapter = new ScriptMessageAdapter(message => { Publish(message); return null; });
            ScriptPublishAdapter = publishAdapter;
            // Both adapters are one object, so script events and form snippet events reach
            // subscribers in the same order they are raised.
            FormScriptPublishAdapter = publishAdapter;
        }

        /// <summary>Gets the script messenger server's adapter for publishing <see cref="IScript"/> events.</summary>
        public IScript ScriptPublishAdapter { get; }

        /// <summary>Gets the script messenger server's adapter for publishing <see cref="INewFormScriptSnippetEventHandler"/> events.</summary>
        public INewFormScriptSnippetEventHandler FormScriptPublishAdapter { get; }

        internal ScriptMessenger Messenger { get; }

        /// <summary>
        /// Publishes a <see cref="CopyDataMessage"/> to all the current subscribers to this messenger.
        /// </summary>
        /// <param name="message">Copy data message to publish to subscribers.</param>
        public int Publish(CopyDataMessage message)
        {
            return Messenger.Publish(message);
        }

        /// <summary>
        /// Starts a background STA thread that owns the messenger window and runs its message loop,
        /// and returns once the server exists.
        /// </summary>
        internal static ScriptMessengerServer StartNew(IScript command)
        {
            using (ManualResetEventSlim waitHandle = new ManualResetEventSlim())
            {
                ScriptMessengerServer server = null;

                var thread = new Thread(() =>
                {
                    // Created on the new thread, so its window handle has thread affinity there
                    // and Application.Run pumps its messages.
                    server = new ScriptMessengerServer(command);
                    // Signals before Application.Run blocks the thread; if the constructor throws,
                    // the caller waits forever.
                    waitHandle.Set();
                    Application.Run();
                })
                {
                    // As a background thread it does not keep the process alive after the
                    // foreground threads exit.
                    Name = nameof(ScriptMessengerServer),
                    IsBackground = true
                };
                // Windows Forms message loops need a single-threaded apartment.
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();

                waitHandle.Wait();

                return server;
            }
        }
    }
}
