/*
 * Provides the calling side of the remoting link for IFormManager and
 * INewFormScriptSnippetEventHandler. Each interface method opens a command, writes a request
 * header with its member token and signature, serializes the arguments in parameter order, then
 * reads the response header and, for IFormManager.Invoke, the returned object. The hosts read the
 * same sequence, so argument order and signature strings must stay identical on both sides. The
 * factories build a proxy from each setup the remoting layer supplies.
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

namespace Tekla.Technology.Akit.Internal.RemotingPrivate.Proxies
{
	#region Proxy classes

	/// <summary>
	/// Lets code in this process call a form manager that lives in another, through the
	/// IFormManager interface.
	/// </summary>
	internal class IFormManagerRemotingProxy : global::Trimble.Remoting.Proxies.RemotingProxy, global::Tekla.Technology.Akit.Internal.IFormManager
	{
		public IFormManagerRemotingProxy(global::Trimble.Remoting.Proxies.RemotingProxySetup setup)
			: base(setup)
		{
		}

		void global::Tekla.Technology.Akit.Internal.IFormManager.RegisterAkitForm(global::Tekla.Technology.Akit.IAkitForm arg0)
		{
			// Each call gets its own command, disposed once the response header and any return
			// value have been read.
			using (global::Trimble.Remoting.IRemoteConnection connection = this.NewCommand(global::Trimble.Remoting.Channels.CommandType.CallWriteResponse))
			{
				// The token and the signature are sent together; on the first call the token field
				// still holds its default of zero.
				global::Trimble.Remoting.Channels.Messages.InvokeMemberRequest.SerializeHeader(connection, this.ObjectId, _memberToken0001, _signature0001);
				connection.Serialize<global::Tekla.Technology.Akit.IAkitForm>(arg0);
				// The token from the response header is stored back into the field, so later calls
				// of this member send whatever the host returned.
				global::Trimble.Remoting.Channels.Messages.InvokeMemberResponse.DeserializeHeader(connection, out this._memberToken0001);
			}
			
		}
		
		/// <summary>
		/// One token field per member, so each member keeps its own value independently of the
		/// others.
		/// </summary>
		private int _memberToken0001;
		private static string _signature0001 = @"RegisterAkitForm(Tekla.Technology.Akit.IAkitForm);void;Tekla.Technology.Akit.Internal.IFormManager";
		
		void global::Tekla.Technology.Akit.Internal.IFormManager.UnregisterAkitForm(global::Tekla.Technology.Akit.IAkitForm arg0)
		{
			using (global::Trimble.Remoting.IRemoteConnection connection = this.NewCommand(global::Trimble.Remoting.Channels.CommandType.CallWriteResponse))
			{
				global::Trimble.Remoting.Channels.Messages.InvokeMemberRequest.SerializeHeader(connection, this.ObjectId, _memberToken0002, _signature0002);
				connection.Serialize<global::Tekla.Technology.Akit.IAkitForm>(arg0);
				global::Trimble.Remoting.Channels.Messages.InvokeMemberResponse.DeserializeHeader(connection, out this._memberToken0002);
			}
			
		}
		
		private int _memberToken0002;
		private static string _signature0002 = @"UnregisterAkitForm(Tekla.Technology.Akit.IAkitForm);void;Tekla.Technology.Akit.Internal.IFormManager";
		
		global::System.Object global::Tekla.Technology.Akit.Internal.IFormManager.Invoke(global::System.String arg0, global::System.String arg1, global::System.String arg2, global::Tekla.Technology.Akit.IFormCommand arg3)
		{
			using (global::Trimble.Remoting.IRemoteConnection connection = this.NewCommand(global::Trimble.Remoting.Channels.CommandType.CallWriteResponse))
			{
				global::Trimble.Remoting.Channels.Messages.InvokeMemberRequest.SerializeHeader(connection, this.ObjectId, _memberToken0003, _signature0003);
				// The three strings go out in parameter order, followed by the form command,
				// matching the order the host reads them.
				connection.Serialize(arg0);
				connection.Serialize(arg1);
				connection.Serialize(arg2);
				connection.Serialize<global::Tekla.Technology.Akit.IFormCommand>(arg3);
				// The response header is read before the return value, in the order the host
				// writes them.
				global::Trimble.Remoting.Channels.Messages.InvokeMemberResponse.DeserializeHeader(connection, out this._memberToken0003);
				global::System.Object __return;
				connection.Deserialize<global::System.Object>(out __return);
				return __return;
			}
			
		}
		
		private int _memberToken0003;
		private static string _signature0003 = @"Invoke(System.String,System.String,System.String,Tekla.Technology.Akit.IFormCommand);System.Object;Tekla.Technology.Akit.Internal.IFormManager";
		
		void global::Tekla.Technology.Akit.Internal.IFormManager.SubscribeNewFormScriptSnippetEvent(global::Tekla.Technology.Akit.Internal.INewFormScriptSnippetEventHandler arg0)
		{
			using (global::Trimble.Remoting.IRemoteConnection connection = this.NewCommand(global::Trimble.Remoting.Channels.CommandType.CallWriteResponse))
			{
				global::Trimble.Remoting.Channels.Messages.InvokeMemberRequest.SerializeHeader(connection, this.ObjectId, _memberToken0004, _signature0004);
				connection.Serialize<global::Tekla.Technology.Akit.Internal.INewFormScriptSnippetEventHandler>(arg0);
				global::Trimble.Remoting.Channels.Messages.InvokeMemberResponse.DeserializeHeader(connection, out this._memberToken0004);
			}
			
		}
		
		private int _memberToken0004;
		private static string _signature0004 = @"SubscribeNewFormScriptSnippetEvent(Tekla.Technology.Akit.Internal.INewFormScriptSnippetEventHandler);void;Tekla.Technology.Akit.Internal.IFormManager";
		
		void global::Tekla.Technology.Akit.Internal.IFormManager.UnsubscribeNewFormScriptSnippetEvent(global::Tekla.Technology.Akit.Internal.INewFormScriptSnippetEventHandler arg0)
		{
			using (global::Trimble.Remoting.IRemoteConnection connection = this.NewCommand(global::Trimble.Remoting.Channels.CommandType.CallWriteResponse))
			{
				global::Trimble.Remoting.Channels.Messages.InvokeMemberRequest.SerializeHeader(connection, this.ObjectId, _memberToken0005, _signature0005);
				connection.Serialize<global::Tekla.Technology.Akit.Internal.INewFormScriptSnippetEventHandler>(arg0);
				global::Trimble.Remoting.Channels.Messages.InvokeMemberResponse.DeserializeHeader(connection, out this._memberToken0005);
			}
			
		}
		
		private int _memberToken0005;
		private static string _signature0005 = @"UnsubscribeNewFormScriptSnippetEvent(Tekla.Technology.Akit.Internal.INewFormScriptSnippetEventHandler);void;Tekla.Technology.Akit.Internal.IFormManager";
	}
	
	/// <summary>
	/// Creates one IFormManager proxy for each setup.
	/// </summary>
	internal sealed class IFormManagerRemotingProxyFactory : global::Trimble.Remoting.Proxies.IRemotingProxyFactory
	{
		public global::System.Object CreateProxy(global::Trimble.Remoting.Proxies.RemotingProxySetup setup)
		{
			return new global::Tekla.Technology.Akit.Internal.RemotingPrivate.Proxies.IFormManagerRemotingProxy(setup);
		}
	}
	
	/// <summary>
	/// Presents a snippet handler living in another process as a local
	/// INewFormScriptSnippetEventHandler, so calling Invoke on it sends the sender and event
	/// arguments across the link.
	/// </summary>
	internal class INewFormScriptSnippetEventHandlerRemotingProxy : global::Trimble.Remoting.Proxies.RemotingProxy, global::Tekla.Technology.Akit.Internal.INewFormScriptSnippetEventHandler
	{
		public INewFormScriptSnippetEventHandlerRemotingProxy(global::Trimble.Remoting.Proxies.RemotingProxySetup setup)
			: base(setup)
		{
		}

		void global::Tekla.Technology.Akit.Internal.INewFormScriptSnippetEventHandler.Invoke(global::System.Object arg0, global::Tekla.Technology.Akit.Internal.INewFormScriptSnippetEventArgs arg1)
		{
			using (global::Trimble.Remoting.IRemoteConnection connection = this.NewCommand(global::Trimble.Remoting.Channels.CommandType.CallWriteResponse))
			{
				global::Trimble.Remoting.Channels.Messages.InvokeMemberRequest.SerializeHeader(connection, this.ObjectId, _memberToken0001, _signature0001);
				connection.Serialize<global::System.Object>(arg0);
				connection.Serialize<global::Tekla.Technology.Akit.Internal.INewFormScriptSnippetEventArgs>(arg1);
				// Invoke returns nothing, so only the response header is read.
				global::Trimble.Remoting.Channels.Messages.InvokeMemberResponse.DeserializeHeader(connection, out this._memberToken0001);
			}
			
		}
		
		private int _memberToken0001;
		private static string _signature0001 = @"Invoke(System.Object,Tekla.Technology.Akit.Internal.INewFormScriptSnippetEventArgs);void;Tekla.Technology.Akit.Internal.INewFormScriptSnippetEventHandler";
	}
	
	internal sealed class INewFormScriptSnippetEventHandlerRemotingProxyFactory : global::Trimble.Remoting.Proxies.IRemotingProxyFactory
	{
		public global::System.Object CreateProxy(global::Trimble.Remoting.Proxies.RemotingProxySetup setup)
		{
			return new global::Tekla.Technology.Akit.Internal.RemotingPrivate.Proxies.INewFormScriptSnippetEventHandlerRemotingProxy(setup);
		}
	}
	#endregion
}
