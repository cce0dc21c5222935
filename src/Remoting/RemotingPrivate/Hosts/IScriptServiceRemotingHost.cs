/*
 * Receives remote calls meant for an IScriptService object and runs them on RealObject.
 * InvokeMemberCore maps tokens 1 to 9 to Invoke methods in the order of Signatures. Tokens 1 to 7
 * take no arguments and write a response header followed by the returned value. Tokens 8 and 9
 * read one IScriptRecordingProxy from c, pass it to register or unregister, and write only the
 * header. An exception from reading or from the call is caught and sent in the header in place of
 * a result.
 */
namespace Tekla.Technology.Akit.Remoting.RemotingPrivate.Hosts
{
    using System;
    using Trimble.Remoting;
    using Trimble.Remoting.Channels.Messages;
    using Trimble.Remoting.Proxies;

    internal class IScriptServiceRemotingHost : RemotingHost
    {
        /// <summary>
        /// Entry N, counting from one, matches case N of the switch below, so the entries and the
        /// cases have to be changed together.
        /// </summary>
        protected override string[] Signatures { get; } =
        {
            "GetVersion();System.Int32;Tekla.Technology.Akit.Remoting.IScriptService",
            "GetProcessId();System.Int32;Tekla.Technology.Akit.Remoting.IScriptService",
            "GetBaseDirectory();System.String;Tekla.Technology.Akit.Remoting.IScriptService",
            "GetAkit5Location();System.String;Tekla.Technology.Akit.Remoting.IScriptService",
            "GetScriptRecordingProxyFactoryTypeName();System.String;Tekla.Technology.Akit.Remoting.IScriptService",
            "GetScriptCommand();Tekla.Technology.Akit.IScript;Tekla.Technology.Akit.Remoting.IScriptService",
            "GetScriptRecordingProxyFactory();Tekla.Technology.Akit.Remoting.IScriptRecordingProxyFactory;Tekla.Technology.Akit.Remoting.IScriptService",
            "RegisterScriptRecordingProxy(Tekla.Technology.Akit.Remoting.IScriptRecordingProxy);void;Tekla.Technology.Akit.Remoting.IScriptService",
            "UnregisterScriptRecordingProxy(Tekla.Technology.Akit.Remoting.IScriptRecordingProxy);void;Tekla.Technology.Akit.Remoting.IScriptService"
        };

        /// <summary>
        /// All state comes from setup through the base class; RealObject is inherited, not declared
        /// here.
        /// </summary>
        public IScriptServiceRemotingHost(RemotingHostSetup setup) : base(setup)
        {
        }

        #region Invoke delegates

        /// <summary>
        /// Token 1, GetVersion: no arguments. The Int32 result is held outside the try so it can be
        /// written after the success header.
        /// </summary>
        private void Invoke_0001(IRemoteConnection c, Int32 memberToken)
        {
            Int32 response;

            try
            {
                response = ((IScriptService)RealObject).GetVersion();
            }
            catch(Exception ex)
            {
                // Returning here limits the reply to a header carrying the exception, with no
                // value after it.
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);

            // Written only after a header with a null exception, so a successful reply is the
            // header followed by the value.
            c.Serialize(response);
        }

        /// <summary>
        /// Token 2, GetProcessId: same flow as token 1, with an Int32 result.
        /// </summary>
        private void Invoke_0002(IRemoteConnection c, Int32 memberToken)
        {
            Int32 response;

            try
            {
                response = ((IScriptService)RealObject).GetProcessId();
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);

            c.Serialize(response);
        }

        /// <summary>
        /// Token 3, GetBaseDirectory: a String result; a null string is still passed to
        /// c.Serialize.
        /// </summary>
        private void Invoke_0003(IRemoteConnection c, Int32 memberToken)
        {
            String response;

            try
            {
                response = ((IScriptService)RealObject).GetBaseDirectory();
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);

            c.Serialize(response);
        }

        /// <summary>
        /// Token 4: a string result, same flow as token 3.
        /// </summary>
        private void Invoke_0004(IRemoteConnection c, Int32 memberToken)
        {
            String response;

            try
            {
                response = ((IScriptService)RealObject).GetAkit5Location();
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);

            c.Serialize(response);
        }

        /// <summary>
        /// Token 5: a string result, the type name returned by
        /// GetScriptRecordingProxyFactoryTypeName.
        /// </summary>
        private void Invoke_0005(IRemoteConnection c, Int32 memberToken)
        {
            String response;

            try
            {
                response = ((IScriptService)RealObject).GetScriptRecordingProxyFactoryTypeName();
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);

            c.Serialize(response);
        }

        /// <summary>
        /// Token 6: the result is an IScript reference, the same interface whose calls
        /// IScriptRecordingProxyRemotingHost dispatches; it is written after the header like the
        /// other results.
        /// </summary>
        private void Invoke_0006(IRemoteConnection c, Int32 memberToken)
        {
            IScript response;

            try
            {
                response = ((IScriptService)RealObject).GetScriptCommand();
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);

            c.Serialize(response);
        }

        /// <summary>
        /// Token 7: the result is an IScriptRecordingProxyFactory reference, written after the
        /// success header.
        /// </summary>
        private void Invoke_0007(IRemoteConnection c, Int32 memberToken)
        {
            IScriptRecordingProxyFactory response;

            try
            {
                response = ((IScriptService)RealObject).GetScriptRecordingProxyFactory();
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);

            c.Serialize(response);
        }

        /// <summary>
        /// Token 8: reads one IScriptRecordingProxy and passes it to RegisterScriptRecordingProxy;
        /// because the member is void, the reply is the header alone.
        /// </summary>
        private void Invoke_0008(IRemoteConnection c, Int32 memberToken)
        {
            try
            {
                IScriptRecordingProxy proxy;
                c.Deserialize(out proxy);

                ((IScriptService)RealObject).RegisterScriptRecordingProxy(proxy);
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);
        }

        /// <summary>
        /// Token 9 mirrors token 8 but calls UnregisterScriptRecordingProxy; a failure, including
        /// one while reading the proxy, is reported in the header.
        /// </summary>
        private void Invoke_0009(IRemoteConnection c, Int32 memberToken)
        {
            try
            {
                IScriptRecordingProxy proxy;
                c.Deserialize(out proxy);

                ((IScriptService)RealObject).UnregisterScriptRecordingProxy(proxy);
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);
        }

#endregion

        /// <summary>
        /// Only tokens 1 to 9 are handled; any other value throws before anything is read from c or
        /// written to it.
        /// </summary>
        protected override void InvokeMemberCore(IRemoteConnection c, Int32 memberToken)
        {
            switch (memberToken)
            {
                //System.Int32 IScriptService.GetVersion()
                case 1:
                    Invoke_0001(c, memberToken);
                    break;
                //System.Int32 IScriptService.GetProcessId()
                case 2:
                    Invoke_0002(c, memberToken);
                    break;
                //System.String IScriptService.GetBaseDirectory()
                case 3:
                    Invoke_0003(c, memberToken);
                    break;
                //System.String IScriptService.GetAkit5Location()
                case 4:
                    Invoke_0004(c, memberToken);
                    break;
                //System.String IScriptService.GetScriptRecordingProxyFactoryTypeName()
                case 5:
                    Invoke_0005(c, memberToken);
                    break;
                //Tekla.Technology.Akit.IScript IScriptService.GetScriptCommand()
                case 6:
                    Invoke_0006(c, memberToken);
                    break;
                //Tekla.Technology.Akit.Remoting.IScriptRecordingProxyFactory IScriptService.GetScriptRecordingProxyFactory()
                case 7:
                    Invoke_0007(c, memberToken);
                    break;
                //void IScriptService.RegisterScriptRecordingProxy(Tekla.Technology.Akit.Remoting.IScriptRecordingProxy proxy)
                case 8:
                    Invoke_0008(c, memberToken);
                    break;
                //void IScriptService.UnregisterScriptRecordingProxy(Tekla.Technology.Akit.Remoting.IScriptRecordingProxy proxy)
                case 9:
                    Invoke_0009(c, memberToken);
                    break;
                default:
                    throw new InvalidOperationException("Target member not found.");
            }
        }
    }

    /// <summary>
    /// Returns a new IScriptServiceRemotingHost for each setup and keeps no reference to it.
    /// </summary>
    internal sealed class IScriptServiceRemotingHostFactory : IRemotingHostFactory
    {
        public IRemotingHost CreateProxy(RemotingHostSetup setup)
        {
            return new IScriptServiceRemotingHost(setup);
        }
    }
}
