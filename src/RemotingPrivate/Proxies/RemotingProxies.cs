/*
 * Client-side proxies that turn reads of IAkitForm's three properties into remote calls, plus
 * factories that build a proxy from a RemotingProxySetup. Each getter opens a CallWriteResponse
 * command and writes a request header: the proxy's ObjectId, its cached member token and a fixed
 * signature string. It then reads the response header and the return value on the same connection.
 * The response header overwrites the cached token and rethrows any exception the host reported, so
 * a failed call never reaches the return read. The connection is disposed when the getter ends, so
 * each property read is its own round trip.
 */
#pragma warning disable

using System;
using System.Runtime.CompilerServices;
using Trimble.Remoting.Channels;
using Trimble.Remoting.Channels.Messages;

using global::System;
using global::System.Collections.Generic;
using global::System.Text;
using global::System.Diagnostics;
using global::System.IO;
using global::Trimble.Remoting;
using global::Trimble.Remoting.Channels;

namespace Tekla.Technology.Akit.RemotingPrivate.Proxies
{
	#region Proxy classes

	/// <summary>
	/// IScriptRecordingProxy adds no member to IScript, so its generated proxy sends exactly the
	/// IScript signatures and is the proxy of a plain IScript as well.
	/// </summary>
	internal sealed class IScriptRemotingProxyFactory : global::Trimble.Remoting.Proxies.IRemotingProxyFactory
	{
		public global::System.Object CreateProxy(global::Trimble.Remoting.Proxies.RemotingProxySetup setup)
		{
			return new global::Tekla.Technology.Akit.Remoting.RemotingPrivate.Proxies.IScriptRecordingProxyRemotingProxy(setup);
		}
	}
	
	internal class IAkitFormRemotingProxy : global::Trimble.Remoting.Proxies.RemotingProxy, global::Tekla.Technology.Akit.IAkitForm
	{
		public IAkitFormRemotingProxy(global::Trimble.Remoting.Proxies.RemotingProxySetup setup)
			: base(setup)
		{
		}

		global::System.String global::Tekla.Technology.Akit.IAkitForm.GroupName
		{
			get
			{
				// The request header must be written before the first read, because the reads take
				// the answer. The using block disposes the command even when the header read
				// throws.
				using (global::Trimble.Remoting.IRemoteConnection connection = this.NewCommand(global::Trimble.Remoting.Channels.CommandType.CallWriteResponse))
				{
					global::Trimble.Remoting.Channels.Messages.InvokeMemberRequest.SerializeHeader(connection, this.ObjectId, _memberToken0001, _signature0001);
					global::Trimble.Remoting.Channels.Messages.InvokeMemberResponse.DeserializeHeader(connection, out this._memberToken0001);
					global::System.String __return;
					connection.Deserialize(out __return);
					return __return;
				}
				
			}
		}
		
		/// <summary>
		/// Starts at zero, the value sent before any answer. After each call it holds the token the
		/// host returned, which the next GroupName request sends back.
		/// </summary>
		private int _memberToken0001;
		/// <summary>
		/// The signature holds the member name with its parameter list, then the return type, then
		/// the declaring interface. FormName and FormHandle use the same layout.
		/// </summary>
		private static string _signature0001 = @"get_GroupName();System.String;Tekla.Technology.Akit.IAkitForm";
		
		global::System.String global::Tekla.Technology.Akit.IAkitForm.FormName
		{
			get
			{
				using (global::Trimble.Remoting.IRemoteConnection connection = this.NewCommand(global::Trimble.Remoting.Channels.CommandType.CallWriteResponse))
				{
					global::Trimble.Remoting.Channels.Messages.InvokeMemberRequest.SerializeHeader(connection, this.ObjectId, _memberToken0002, _signature0002);
					global::Trimble.Remoting.Channels.Messages.InvokeMemberResponse.DeserializeHeader(connection, out this._memberToken0002);
					global::System.String __return;
					connection.Deserialize(out __return);
					return __return;
				}
				
			}
		}
		
		private int _memberToken0002;
		private static string _signature0002 = @"get_FormName();System.String;Tekla.Technology.Akit.IAkitForm";
		
		global::System.IntPtr global::Tekla.Technology.Akit.IAkitForm.FormHandle
		{
			get
			{
				using (global::Trimble.Remoting.IRemoteConnection connection = this.NewCommand(global::Trimble.Remoting.Channels.CommandType.CallWriteResponse))
				{
					global::Trimble.Remoting.Channels.Messages.InvokeMemberRequest.SerializeHeader(connection, this.ObjectId, _memberToken0003, _signature0003);
					global::Trimble.Remoting.Channels.Messages.InvokeMemberResponse.DeserializeHeader(connection, out this._memberToken0003);
					global::System.IntPtr __return;
					connection.Deserialize(out __return);
					return __return;
				}
				
			}
		}
		
		private int _memberToken0003;
		private static string _signature0003 = @"get_FormHandle();System.IntPtr;Tekla.Technology.Akit.IAkitForm";
	}
	
	/// <summary>
	/// Called with a setup that carries the channel and object id, as RemotingChannel.Import does
	/// when an IAkitForm arrives by reference.
	/// </summary>
	internal sealed class IAkitFormRemotingProxyFactory : global::Trimble.Remoting.Proxies.IRemotingProxyFactory
	{
		public global::System.Object CreateProxy(global::Trimble.Remoting.Proxies.RemotingProxySetup setup)
		{
			return new global::Tekla.Technology.Akit.RemotingPrivate.Proxies.IAkitFormRemotingProxy(setup);
		}
	}
	#endregion
}
