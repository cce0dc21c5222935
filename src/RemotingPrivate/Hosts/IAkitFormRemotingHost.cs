/*
 * Serves remote reads of an IAkitForm's GroupName, FormName and FormHandle. InvokeMemberCore maps
 * member tokens 1, 2 and 3 to one Invoke method each. That method reads the property from
 * RealObject, writes a response header to the connection, and then writes the value. A getter that
 * throws sends its exception in the header and no value. The factory at the end builds a host from
 * a RemotingHostSetup.
 */
namespace Tekla.Technology.Akit.RemotingPrivate.Hosts
{
    using System;
    using Trimble.Remoting;
    using Trimble.Remoting.Channels.Messages;
    using Trimble.Remoting.Proxies;

    internal class IAkitFormRemotingHost : RemotingHost
    {
        /// <summary>
        /// Each entry gives the member, its return type and the declaring interface, in the order
        /// of tokens 1 to 3 in InvokeMemberCore; a new entry needs a matching case there.
        /// </summary>
        protected override string[] Signatures { get; } =
        {
            "get_GroupName();System.String;Tekla.Technology.Akit.IAkitForm",
            "get_FormName();System.String;Tekla.Technology.Akit.IAkitForm",
            "get_FormHandle();System.IntPtr;Tekla.Technology.Akit.IAkitForm"
        };

        public IAkitFormRemotingHost(RemotingHostSetup setup) : base(setup)
        {
        }

        #region Invoke delegates

        private void Invoke_0001(IRemoteConnection c, Int32 memberToken)
        {
            String response;

            try
            {
                response = ((IAkitForm)RealObject).GroupName;
            }
            catch(Exception ex)
            {
                // The exception travels in the header, and the return skips the value, so on
                // failure the caller reads only the header.
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            // A null exception marks success, and the value follows the header.
            InvokeMemberResponse.SerializeHeader(c, memberToken, null);

            c.Serialize(response);
        }

        private void Invoke_0002(IRemoteConnection c, Int32 memberToken)
        {
            String response;

            try
            {
                response = ((IAkitForm)RealObject).FormName;
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);

            c.Serialize(response);
        }

        private void Invoke_0003(IRemoteConnection c, Int32 memberToken)
        {
            IntPtr response;

            try
            {
                response = ((IAkitForm)RealObject).FormHandle;
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);

            c.Serialize(response);
        }

#endregion

        protected override void InvokeMemberCore(IRemoteConnection c, Int32 memberToken)
        {
            switch (memberToken)
            {
                //System.String IAkitForm.get_GroupName()
                case 1:
                    Invoke_0001(c, memberToken);
                    break;
                //System.String IAkitForm.get_FormName()
                case 2:
                    Invoke_0002(c, memberToken);
                    break;
                //System.IntPtr IAkitForm.get_FormHandle()
                case 3:
                    Invoke_0003(c, memberToken);
                    break;
                default:
                    // Any other token throws instead of writing a response header.
                    throw new InvalidOperationException("Target member not found.");
            }
        }
    }

    internal sealed class IAkitFormRemotingHostFactory : IRemotingHostFactory
    {
        /// <summary>
        /// Each call gives a new host for the given setup.
        /// </summary>
        public IRemotingHost CreateProxy(RemotingHostSetup setup)
        {
            return new IAkitFormRemotingHost(setup);
        }
    }
}
