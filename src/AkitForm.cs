/*
 * Registers a remoting marshaler for IAkitForm and exposes a factory that passes a group name and
 * a Windows Forms form to the shared FormScriptSupport client to obtain an IAkitForm.
 */
using System.Windows.Forms;

using Trimble.Remoting;
using Trimble.Remoting.CodeGeneration;

using Tekla.Technology.Akit.Internal;
using Tekla.Technology.Akit.RemotingPrivate.Hosts;
using Tekla.Technology.Akit.RemotingPrivate.Proxies;

namespace Tekla.Technology.Akit
{
    [RemotingServiceMarshaler(typeof(IAkitForm))]
    internal class AkitFormMarshaler : GeneratedRemotingServiceMarshaler<IAkitForm, IAkitFormRemotingHostFactory, IAkitFormRemotingProxyFactory>
    {
    }

    public sealed class AkitFormFactory
    {
        public static IAkitForm CreateInstance(string groupName, Form form)
        {
            return FormScriptSupport.Client.CreateAkitForm(groupName, form);
        }
    }
}
