/*
 * Declares the remoting marshaler for the form manager interface by binding it to generated host
 * and proxy factories; the empty body leaves all behavior to the generic base.
 */
using System.Runtime.Remoting;
using Tekla.Technology.Akit.Internal.RemotingPrivate.Hosts;
using Tekla.Technology.Akit.Internal.RemotingPrivate.Proxies;
using Trimble.Remoting;
using Trimble.Remoting.CodeGeneration;

namespace Tekla.Technology.Akit.Internal
{
    [RemotingServiceMarshaler(typeof(IFormManager))]
    internal class FormManagerMarshaler :
        GeneratedRemotingServiceMarshaler<
            IFormManager,
            IFormManagerRemotingHostFactory, IFormManagerRemotingProxyFactory>
    { }
}
