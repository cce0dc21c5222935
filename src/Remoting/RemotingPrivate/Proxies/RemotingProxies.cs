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

namespace Tekla.Technology.Akit.Remoting.RemotingPrivate.Proxies
{
	#region Proxy classes

	/// <summary>
	/// Forwards IScript calls to a remote object. Every member here is an explicit interface
	/// implementation, so callers reach it only through an IScript reference. Each member has an
	/// instance token field and a static signature string beside it, numbered 0001 to 0019 within
	/// this class.
	/// </summary>
	internal class IScriptRecordingProxyRemotingProxy : global::Trimble.Remoting.Proxies.RemotingProxy, global::Tekla.Technology.Akit.Remoting.IScriptRecordingProxy, global::Tekla.Technology.Akit.IScript
	{
		/// <summary>
		/// All connection and object identity state lives in the base class; this constructor only
		/// passes the setup on, and the ObjectId used in every request comes from there.
		/// </summary>
		public IScriptRecordingProxyRemotingProxy(global::Trimble.Remoting.Proxies.RemotingProxySetup setup)
			: base(setup)
		{
		}

		/// <summary>
		/// Five values go on the wire in this order: two strings, then three integers. There is no
		/// return value, but the response header is still read before the connection is disposed,
		/// so the call waits for the reply.
		/// </summary>
		void global::Tekla.Technology.Akit.IScript.MouseUp(global::System.String arg0, global::System.String arg1, global::System.Int32 arg2, global::System.Int32 arg3, global::System.Int32 arg4)
		{
			// The using block disposes the connection even when serializing or reading the reply
			// throws; in that case the token field keeps its previous value.
			using (global::Trimble.Remoting.IRemoteConnection connection = this.NewCommand(global::Trimble.Remoting.Channels.CommandType.CallWriteResponse))
			{
				// The header carries the current token together with the full signature text. On
				// the first call the token is still 0, the default for an int field.
				global::Trimble.Remoting.Channels.Messages.InvokeMemberRequest.SerializeHeader(connection, this.ObjectId, _memberToken0001, _signature0001);
				// The write order must match the parameter order in the signature string; keep the
				// two in step when editing.
				connection.Serialize(arg0);
				connection.Serialize(arg1);
				connection.Serialize(arg2);
				connection.Serialize(arg3);
				connection.Serialize(arg4);
				// The token read from the reply overwrites the field, and the new value goes into
				// the next MouseUp request on this proxy instance.
				global::Trimble.Remoting.Channels.Messages.InvokeMemberResponse.DeserializeHeader(connection, out this._memberToken0001);
			}
			
		}
		
		/// <summary>
		/// Instance state, so each proxy keeps its own token per member; it starts at 0 and changes
		/// only when a reply header is read.
		/// </summary>
		private int _memberToken0001;
		/// <summary>
		/// The format is member name with parameter type list, then the return type, then the
		/// declaring interface, separated by semicolons. It is static and shared by all instances.
		/// </summary>
		private static string _signature0001 = @"MouseUp(System.String,System.String,System.Int32,System.Int32,System.Int32);void;Tekla.Technology.Akit.IScript";
		
		/// <summary>
		/// Has the same five-argument layout as MouseUp, but a separate token field and signature,
		/// so the two members never share a token.
		/// </summary>
		void global::Tekla.Technology.Akit.IScript.MouseDown(global::System.String arg0, global::System.String arg1, global::System.Int32 arg2, global::System.Int32 arg3, global::System.Int32 arg4)
		{
			using (global::Trimble.Remoting.IRemoteConnection connection = this.NewCommand(global::Trimble.Remoting.Channels.CommandType.CallWriteResponse))
			{
				global::Trimble.Remoting.Channels.Messages.InvokeMemberRequest.SerializeHeader(connection, this.ObjectId, _memberToken0002, _signature0002);
				connection.Serialize(arg0);
				connection.Serialize(arg1);
				connection.Serialize(arg2);
				connection.Serialize(arg3);
				connection.Serialize(arg4);
				global::Trimble.Remoting.Channels.Messages.InvokeMemberResponse.DeserializeHeader(connection, out this._memberToken0002);
			}
			
		}
		
		private int _memberToken0002;
		private static string _signature0002 = @"MouseDown(System.String,System.String,System.Int32,System.Int32,System.Int32);void;Tekla.Technology.Akit.IScript";
		
		/// <summary>
		/// Two strings, written in order; has no return value.
		/// </summary>
		void global::Tekla.Technology.Akit.IScript.PushButton(global::System.String arg0, global::System.String arg1)
		{
			using (global::Trimble.Remoting.IRemoteConnection connection = this.NewCommand(global::Trimble.Remoting.Channels.CommandType.CallWriteResponse))
			{
				global::Trimble.Remoting.Channels.Messages.InvokeMemberRequest.SerializeHeader(connection, this.ObjectId, _memberToken0003, _signature0003);
				connection.Serialize(arg0);
				connection.Serialize(arg1);
				global::Trimble.Remoting.Channels.Messages.InvokeMemberResponse.DeserializeHeader(connection, out this._memberToken0003);
			}
			
		}
		
		private int _memberToken0003;
		private static string _signature0003 = @"PushButton(System.String,System.String);void;Tekla.Technology.Akit.IScript";
		
		/// <summary>
		/// Three strings, written in order; has no return value.
		/// </summary>
		void global::Tekla.Technology.Akit.IScript.Callback(global::System.String arg0, global::System.String arg1, global::System.String arg2)
		{
			using (global::Trimble.Remoting.IRemoteConnection connection = this.NewCommand(global::Trimble.Remoting.Channels.CommandType.CallWriteResponse))
			{
				global::Trimble.Remoting.Channels.Messages.InvokeMemberRequest.SerializeHeader(connection, this.ObjectId, _memberToken0004, _signature0004);
				connection.Serialize(arg0);
				connection.Serialize(arg1);
				connection.Serialize(arg2);
				global::Trimble.Remoting.Channels.Messages.InvokeMemberResponse.DeserializeHeader(connection, out this._memberToken0004);
			}
			
		}
		
		private int _memberToken0004;
		private static string _signature0004 = @"Callback(System.String,System.String,System.String);void;Tekla.Technology.Akit.IScript";
		
		/// <summary>
		/// Four strings, written in order; has no return value.
		/// </summary>
		void global::Tekla.Technology.Akit.IScript.PopupCallback(global::System.String arg0, global::System.String arg1, global::System.String arg2, global::System.String arg3)
		{
			using (global::Trimble.Remoting.IRemoteConnection connection = this.NewCommand(global::Trimble.Remoting.Channels.CommandType.CallWriteResponse))
			{
				global::Trimble.Remoting.Channels.Messages.InvokeMemberRequest.SerializeHeader(connection, this.ObjectId, _memberToken0005, _signature0005);
				connection.Serialize(arg0);
				connection.Serialize(arg1);
				connection.Serialize(arg2);
				connection.Serialize(arg3);
				global::Trimble.Remoting.Channels.Messages.InvokeMemberResponse.DeserializeHeader(connection, out this._memberToken0005);
			}
			
		}
		
		private int _memberToken0005;
		private static string _signature0005 = @"PopupCallback(System.String,System.String,System.String,System.String);void;Tekla.Technology.Akit.IScript";
		
		/// <summary>
		/// Three strings, written in order; has no return value.
		/// </summary>
		void global::Tekla.Technology.Akit.IScript.CommandStart(global::System.String arg0, global::System.String arg1, global::System.String arg2)
		{
			using (global::Trimble.Remoting.IRemoteConnection connection = this.NewCommand(global::Trimble.Remoting.Channels.CommandType.CallWriteResponse))
			{
				global::Trimble.Remoting.Channels.Messages.InvokeMemberRequest.SerializeHeader(connection, this.ObjectId, _memberToken0006, _signature0006);
				connection.Serialize(arg0);
				connection.Serialize(arg1);
				connection.Serialize(arg2);
				global::Trimble.Remoting.Channels.Messages.InvokeMemberResponse.DeserializeHeader(connection, out this._memberToken0006);
			}
			
		}
		
		private int _memberToken0006;
		private static string _signature0006 = @"CommandStart(System.String,System.String,System.String);void;Tekla.Technology.Akit.IScript";
		
		/// <summary>
		/// Has no arguments, so the request holds only the header, and the call still waits on the
		/// reply header to update its token.
		/// </summary>
		void global::Tekla.Technology.Akit.IScript.CommandEnd()
		{
			using (global::Trimble.Remoting.IRemoteConnection connection = this.NewCommand(global::Trimble.Remoting.Channels.CommandType.CallWriteResponse))
			{
				global::Trimble.Remoting.Channels.Messages.InvokeMemberRequest.SerializeHeader(connection, this.ObjectId, _memberToken0007, _signature0007);
				global::Trimble.Remoting.Channels.Messages.InvokeMemberResponse.DeserializeHeader(connection, out this._memberToken0007);
			}
			
		}
		
		private int _memberToken0007;
		private static string _signature0007 = @"CommandEnd();void;Tekla.Technology.Akit.IScript";
		
		/// <summary>
		/// Two strings followed by a string array.
		/// </summary>
		void global::Tekla.Technology.Akit.IScript.ListSelect(global::System.String arg0, global::System.String arg1, global::System.String[] arg2)
		{
			using (global::Trimble.Remoting.IRemoteConnection connection = this.NewCommand(global::Trimble.Remoting.Channels.CommandType.CallWriteResponse))
			{
				global::Trimble.Remoting.Channels.Messages.InvokeMemberRequest.SerializeHeader(connection, this.ObjectId, _memberToken0008, _signature0008);
				connection.Serialize(arg0);
				connection.Serialize(arg1);
				// The array goes through the generic Serialize overload with its exact type named,
				// unlike the single strings and ints above, which use the non-generic calls.
				connection.Serialize<global::System.String[]>(arg2);
				global::Trimble.Remoting.Channels.Messages.InvokeMemberResponse.DeserializeHeader(connection, out this._memberToken0008);
			}
			
		}
		
		private int _memberToken0008;
		private static string _signature0008 = @"ListSelect(System.String,System.String,System.String[]);void;Tekla.Technology.Akit.IScript";
		
		/// <summary>
		/// Two strings followed by an integer array.
		/// </summary>
		void global::Tekla.Technology.Akit.IScript.TableSelect(global::System.String arg0, global::System.String arg1, global::System.Int32[] arg2)
		{
			using (global::Trimble.Remoting.IRemoteConnection connection = this.NewCommand(global::Trimble.Remoting.Channels.CommandType.CallWriteResponse))
			{
				global::Trimble.Remoting.Channels.Messages.InvokeMemberRequest.SerializeHeader(connection, this.ObjectId, _memberToken0009, _signature0009);
				connection.Serialize(arg0);
				connection.Serialize(arg1);
				// The Int32[] type argument must stay in step with the Int32[] in the signature
				// string.
				connection.Serialize<global::System.Int32[]>(arg2);
				global::Trimble.Remoting.Channels.Messages.InvokeMemberResponse.DeserializeHeader(connection, out this._memberToken0009);
			}
			
		}
		
		private int _memberToken0009;
		private static string _signature0009 = @"TableSelect(System.String,System.String,System.Int32[]);void;Tekla.Technology.Akit.IScript";
		
		/// <summary>
		/// Four strings, written in order; has no return value.
		/// </summary>
		void global::Tekla.Technology.Akit.IScript.TableValueChange(global::System.String arg0, global::System.String arg1, global::System.String arg2, global::System.String arg3)
		{
			using (global::Trimble.Remoting.IRemoteConnection connection = this.NewCommand(global::Trimble.Remoting.Channels.CommandType.CallWriteResponse))
			{
				global::Trimble.Remoting.Channels.Messages.InvokeMemberRequest.SerializeHeader(connection, this.ObjectId, _memberToken0010, _signature0010);
				connection.Serialize(arg0);
				connection.Serialize(arg1);
				connection.Serialize(arg2);
				connection.Serialize(arg3);
				global::Trimble.Remoting.Channels.Messages.InvokeMemberResponse.DeserializeHeader(connection, out this._memberToken0010);
			}
			
		}
		
		private int _memberToken0010;
		private static string _signature0010 = @"TableValueChange(System.String,System.String,System.String,System.String);void;Tekla.Technology.Akit.IScript";
		
		/// <summary>
		/// Three strings, written in order; has no return value.
		/// </summary>
		void global::Tekla.Technology.Akit.IScript.TreeSelect(global::System.String arg0, global::System.String arg1, global::System.String arg2)
		{
			using (global::Trimble.Remoting.IRemoteConnection connection = this.NewCommand(global::Trimble.Remoting.Channels.CommandType.CallWriteResponse))
			{
				global::Trimble.Remoting.Channels.Messages.InvokeMemberRequest.SerializeHeader(connection, this.ObjectId, _memberToken0011, _signature0011);
				connection.Serialize(arg0);
				connection.Serialize(arg1);
				connection.Serialize(arg2);
				global::Trimble.Remoting.Channels.Messages.InvokeMemberResponse.DeserializeHeader(connection, out this._memberToken0011);
			}
			
		}
		
		private int _memberToken0011;
		private static string _signature0011 = @"TreeSelect(System.String,System.String,System.String);void;Tekla.Technology.Akit.IScript";
		
		/// <summary>
		/// Two strings, written in order; has no return value.
		/// </summary>
		void global::Tekla.Technology.Akit.IScript.Activate(global::System.String arg0, global::System.String arg1)
		{
			using (global::Trimble.Remoting.IRemoteConnection connection = this.NewCommand(global::Trimble.Remoting.Channels.CommandType.CallWriteResponse))
			{
				global::Trimble.Remoting.Channels.Messages.InvokeMemberRequest.SerializeHeader(connection, this.ObjectId, _memberToken0012, _signature0012);
				connection.Serialize(arg0);
				connection.Serialize(arg1);
				global::Trimble.Remoting.Channels.Messages.InvokeMemberResponse.DeserializeHeader(connection, out this._memberToken0012);
			}
			
		}
		
		private int _memberToken0012;
		private static string _signature0012 = @"Activate(System.String,System.String);void;Tekla.Technology.Akit.IScript";
		
		/// <summary>
		/// Three strings, written in order; has no return value.
		/// </summary>
		void global::Tekla.Technology.Akit.IScript.TabChange(global::System.String arg0, global::System.String arg1, global::System.String arg2)
		{
			using (global::Trimble.Remoting.IRemoteConnection connection = this.NewCommand(global::Trimble.Remoting.Channels.CommandType.CallWriteResponse))
			{
				global::Trimble.Remoting.Channels.Messages.InvokeMemberRequest.SerializeHeader(connection, this.ObjectId, _memberToken0013, _signature0013);
				connection.Serialize(arg0);
				connection.Serialize(arg1);
				connection.Serialize(arg2);
				global::Trimble.Remoting.Channels.Messages.InvokeMemberResponse.DeserializeHeader(connection, out this._memberToken0013);
			}
			
		}
		
		private int _memberToken0013;
		private static string _signature0013 = @"TabChange(System.String,System.String,System.String);void;Tekla.Technology.Akit.IScript";
		
		/// <summary>
		/// Three strings, written in order; has no return value.
		/// </summary>
		void global::Tekla.Technology.Akit.IScript.ValueChange(global::System.String arg0, global::System.String arg1, global::System.String arg2)
		{
			using (global::Trimble.Remoting.IRemoteConnection connection = this.NewCommand(global::Trimble.Remoting.Channels.CommandType.CallWriteResponse))
			{
				global::Trimble.Remoting.Channels.Messages.InvokeMemberRequest.SerializeHeader(connection, this.ObjectId, _memberToken0014, _signature0014);
				connection.Serialize(arg0);
				connection.Serialize(arg1);
				connection.Serialize(arg2);
				global::Trimble.Remoting.Channels.Messages.InvokeMemberResponse.DeserializeHeader(connection, out this._memberToken0014);
			}
			
		}
		
		private int _memberToken0014;
		private static string _signature0014 = @"ValueChange(System.String,System.String,System.String);void;Tekla.Technology.Akit.IScript";
		
		/// <summary>
		/// A single integer is the only argument after the header.
		/// </summary>
		void global::Tekla.Technology.Akit.IScript.ModalDialog(global::System.Int32 arg0)
		{
			using (global::Trimble.Remoting.IRemoteConnection connection = this.NewCommand(global::Trimble.Remoting.Channels.CommandType.CallWriteResponse))
			{
				global::Trimble.Remoting.Channels.Messages.InvokeMemberRequest.SerializeHeader(connection, this.ObjectId, _memberToken0015, _signature0015);
				connection.Serialize(arg0);
				global::Trimble.Remoting.Channels.Messages.InvokeMemberResponse.DeserializeHeader(connection, out this._memberToken0015);
			}
			
		}
		
		private int _memberToken0015;
		private static string _signature0015 = @"ModalDialog(System.Int32);void;Tekla.Technology.Akit.IScript";
		
		/// <summary>
		/// The only argument is a string array, written with the generic Serialize overload.
		/// </summary>
		void global::Tekla.Technology.Akit.IScript.FileSelection(global::System.String[] arg0)
		{
			using (global::Trimble.Remoting.IRemoteConnection connection = this.NewCommand(global::Trimble.Remoting.Channels.CommandType.CallWriteResponse))
			{
				global::Trimble.Remoting.Channels.Messages.InvokeMemberRequest.SerializeHeader(connection, this.ObjectId, _memberToken0016, _signature0016);
				connection.Serialize<global::System.String[]>(arg0);
				global::Trimble.Remoting.Channels.Messages.InvokeMemberResponse.DeserializeHeader(connection, out this._memberToken0016);
			}
			
		}
		
		private int _memberToken0016;
		private static string _signature0016 = @"FileSelection(System.String[]);void;Tekla.Technology.Akit.IScript";
		
		/// <summary>
		/// A string then an integer, written in that order.
		/// </summary>
		void global::Tekla.Technology.Akit.IScript.CheckValue(global::System.String arg0, global::System.Int32 arg1)
		{
			using (global::Trimble.Remoting.IRemoteConnection connection = this.NewCommand(global::Trimble.Remoting.Channels.CommandType.CallWriteResponse))
			{
				global::Trimble.Remoting.Channels.Messages.InvokeMemberRequest.SerializeHeader(connection, this.ObjectId, _memberToken0017, _signature0017);
				connection.Serialize(arg0);
				connection.Serialize(arg1);
				global::Trimble.Remoting.Channels.Messages.InvokeMemberResponse.DeserializeHeader(connection, out this._memberToken0017);
			}
			
		}
		
		private int _memberToken0017;
		private static string _signature0017 = @"CheckValue(System.String,System.Int32);void;Tekla.Technology.Akit.IScript";
		
		/// <summary>
		/// A single string is the only argument after the header.
		/// </summary>
		void global::Tekla.Technology.Akit.IScript.CustomLine(global::System.String arg0)
		{
			using (global::Trimble.Remoting.IRemoteConnection connection = this.NewCommand(global::Trimble.Remoting.Channels.CommandType.CallWriteResponse))
			{
				global::Trimble.Remoting.Channels.Messages.InvokeMemberRequest.SerializeHeader(connection, this.ObjectId, _memberToken0018, _signature0018);
				connection.Serialize(arg0);
				global::Trimble.Remoting.Channels.Messages.InvokeMemberResponse.DeserializeHeader(connection, out this._memberToken0018);
			}
			
		}
		
		private int _memberToken0018;
		private static string _signature0018 = @"CustomLine(System.String);void;Tekla.Technology.Akit.IScript";
		
		/// <summary>
		/// This is the only IScript member here that returns a value. It sends three strings and an
		/// IFormCommand and gives back whatever object the reply carries.
		/// </summary>
		global::System.Object global::Tekla.Technology.Akit.IScript.FormInvoke(global::System.String arg0, global::System.String arg1, global::System.String arg2, global::Tekla.Technology.Akit.IFormCommand arg3)
		{
			using (global::Trimble.Remoting.IRemoteConnection connection = this.NewCommand(global::Trimble.Remoting.Channels.CommandType.CallWriteResponse))
			{
				global::Trimble.Remoting.Channels.Messages.InvokeMemberRequest.SerializeHeader(connection, this.ObjectId, _memberToken0019, _signature0019);
				connection.Serialize(arg0);
				connection.Serialize(arg1);
				connection.Serialize(arg2);
				// The IFormCommand is written through the generic overload with its interface type
				// named, the same way the service proxy passes IScriptRecordingProxy arguments.
				connection.Serialize<global::Tekla.Technology.Akit.IFormCommand>(arg3);
				global::Trimble.Remoting.Channels.Messages.InvokeMemberResponse.DeserializeHeader(connection, out this._memberToken0019);
				// The return value follows the response header in the reply stream, so it is read
				// only after DeserializeHeader and before the connection is disposed.
				global::System.Object __return;
				// It is read as a plain Object through the generic Deserialize, matching
				// System.Object in the signature string.
				connection.Deserialize<global::System.Object>(out __return);
				return __return;
			}
			
		}
		
		private int _memberToken0019;
		private static string _signature0019 = @"FormInvoke(System.String,System.String,System.String,Tekla.Technology.Akit.IFormCommand);System.Object;Tekla.Technology.Akit.IScript";
	}
	
	/// <summary>
	/// Lets the remoting layer obtain IScriptRecordingProxyRemotingProxy instances without naming
	/// the class directly.
	/// </summary>
	internal sealed class IScriptRecordingProxyRemotingProxyFactory : global::Trimble.Remoting.Proxies.IRemotingProxyFactory
	{
		/// <summary>
		/// Each call builds a new proxy from the given setup and returns it typed as Object;
		/// nothing is cached, so two calls give two proxies with independent token fields.
		/// </summary>
		public global::System.Object CreateProxy(global::Trimble.Remoting.Proxies.RemotingProxySetup setup)
		{
			return new global::Tekla.Technology.Akit.Remoting.RemotingPrivate.Proxies.IScriptRecordingProxyRemotingProxy(setup);
		}
	}
	
	/// <summary>
	/// Forwards IScriptService calls to a remote object, using the same request, reply header and
	/// token sequence as the IScript proxy. Its token and signature fields are numbered from 0001
	/// again and are unrelated to the IScript proxy's fields.
	/// </summary>
	internal class IScriptServiceRemotingProxy : global::Trimble.Remoting.Proxies.RemotingProxy, global::Tekla.Technology.Akit.Remoting.IScriptService
	{
		/// <summary>
		/// Only passes the setup to the base class, which supplies ObjectId and NewCommand.
		/// </summary>
		public IScriptServiceRemotingProxy(global::Trimble.Remoting.Proxies.RemotingProxySetup setup)
			: base(setup)
		{
		}

		/// <summary>
		/// Sends a header with no arguments, then reads the integer result after the reply header.
		/// </summary>
		global::System.Int32 global::Tekla.Technology.Akit.Remoting.IScriptService.GetVersion()
		{
			using (global::Trimble.Remoting.IRemoteConnection connection = this.NewCommand(global::Trimble.Remoting.Channels.CommandType.CallWriteResponse))
			{
				global::Trimble.Remoting.Channels.Messages.InvokeMemberRequest.SerializeHeader(connection, this.ObjectId, _memberToken0001, _signature0001);
				global::Trimble.Remoting.Channels.Messages.InvokeMemberResponse.DeserializeHeader(connection, out this._memberToken0001);
				global::System.Int32 __return;
				// The non-generic Deserialize overload is used for Int32 and String results, and
				// the generic one for interface-typed results further down.
				connection.Deserialize(out __return);
				return __return;
			}
			
		}
		
		private int _memberToken0001;
		private static string _signature0001 = @"GetVersion();System.Int32;Tekla.Technology.Akit.Remoting.IScriptService";
		
		/// <summary>
		/// Same shape as GetVersion: there are no arguments, and an integer is read from the reply.
		/// </summary>
		global::System.Int32 global::Tekla.Technology.Akit.Remoting.IScriptService.GetProcessId()
		{
			using (global::Trimble.Remoting.IRemoteConnection connection = this.NewCommand(global::Trimble.Remoting.Channels.CommandType.CallWriteResponse))
			{
				global::Trimble.Remoting.Channels.Messages.InvokeMemberRequest.SerializeHeader(connection, this.ObjectId, _memberToken0002, _signature0002);
				global::Trimble.Remoting.Channels.Messages.InvokeMemberResponse.DeserializeHeader(connection, out this._memberToken0002);
				global::System.Int32 __return;
				connection.Deserialize(out __return);
				return __return;
			}
			
		}
		
		private int _memberToken0002;
		private static string _signature0002 = @"GetProcessId();System.Int32;Tekla.Technology.Akit.Remoting.IScriptService";
		
		/// <summary>
		/// There are no arguments, and a string is read from the reply after its header.
		/// </summary>
		global::System.String global::Tekla.Technology.Akit.Remoting.IScriptService.GetBaseDirectory()
		{
			using (global::Trimble.Remoting.IRemoteConnection connection = this.NewCommand(global::Trimble.Remoting.Channels.CommandType.CallWriteResponse))
			{
				global::Trimble.Remoting.Channels.Messages.InvokeMemberRequest.SerializeHeader(connection, this.ObjectId, _memberToken0003, _signature0003);
				global::Trimble.Remoting.Channels.Messages.InvokeMemberResponse.DeserializeHeader(connection, out this._memberToken0003);
				global::System.String __return;
				connection.Deserialize(out __return);
				return __return;
			}
			
		}
		
		private int _memberToken0003;
		private static string _signature0003 = @"GetBaseDirectory();System.String;Tekla.Technology.Akit.Remoting.IScriptService";
		
		/// <summary>
		/// There are no arguments, and a string is read from the reply after its header.
		/// </summary>
		global::System.String global::Tekla.Technology.Akit.Remoting.IScriptService.GetAkit5Location()
		{
			using (global::Trimble.Remoting.IRemoteConnection connection = this.NewCommand(global::Trimble.Remoting.Channels.CommandType.CallWriteResponse))
			{
				global::Trimble.Remoting.Channels.Messages.InvokeMemberRequest.SerializeHeader(connection, this.ObjectId, _memberToken0004, _signature0004);
				global::Trimble.Remoting.Channels.Messages.InvokeMemberResponse.DeserializeHeader(connection, out this._memberToken0004);
				global::System.String __return;
				connection.Deserialize(out __return);
				return __return;
			}
			
		}
		
		private int _memberToken0004;
		private static string _signature0004 = @"GetAkit5Location();System.String;Tekla.Technology.Akit.Remoting.IScriptService";
		
		/// <summary>
		/// Returns a type name as a string; there are no arguments.
		/// </summary>
		global::System.String global::Tekla.Technology.Akit.Remoting.IScriptService.GetScriptRecordingProxyFactoryTypeName()
		{
			using (global::Trimble.Remoting.IRemoteConnection connection = this.NewCommand(global::Trimble.Remoting.Channels.CommandType.CallWriteResponse))
			{
				global::Trimble.Remoting.Channels.Messages.InvokeMemberRequest.SerializeHeader(connection, this.ObjectId, _memberToken0005, _signature0005);
				global::Trimble.Remoting.Channels.Messages.InvokeMemberResponse.DeserializeHeader(connection, out this._memberToken0005);
				global::System.String __return;
				connection.Deserialize(out __return);
				return __return;
			}
			
		}
		
		private int _memberToken0005;
		private static string _signature0005 = @"GetScriptRecordingProxyFactoryTypeName();System.String;Tekla.Technology.Akit.Remoting.IScriptService";
		
		/// <summary>
		/// The result is read as an IScript through the generic Deserialize, so what comes back is
		/// whatever object the connection produces for that interface type.
		/// </summary>
		global::Tekla.Technology.Akit.IScript global::Tekla.Technology.Akit.Remoting.IScriptService.GetScriptCommand()
		{
			using (global::Trimble.Remoting.IRemoteConnection connection = this.NewCommand(global::Trimble.Remoting.Channels.CommandType.CallWriteResponse))
			{
				global::Trimble.Remoting.Channels.Messages.InvokeMemberRequest.SerializeHeader(connection, this.ObjectId, _memberToken0006, _signature0006);
				global::Trimble.Remoting.Channels.Messages.InvokeMemberResponse.DeserializeHeader(connection, out this._memberToken0006);
				global::Tekla.Technology.Akit.IScript __return;
				connection.Deserialize<global::Tekla.Technology.Akit.IScript>(out __return);
				return __return;
			}
			
		}
		
		private int _memberToken0006;
		private static string _signature0006 = @"GetScriptCommand();Tekla.Technology.Akit.IScript;Tekla.Technology.Akit.Remoting.IScriptService";
		
		/// <summary>
		/// Reads an IScriptRecordingProxyFactory from the reply the same way GetScriptCommand reads
		/// its IScript.
		/// </summary>
		global::Tekla.Technology.Akit.Remoting.IScriptRecordingProxyFactory global::Tekla.Technology.Akit.Remoting.IScriptService.GetScriptRecordingProxyFactory()
		{
			using (global::Trimble.Remoting.IRemoteConnection connection = this.NewCommand(global::Trimble.Remoting.Channels.CommandType.CallWriteResponse))
			{
				global::Trimble.Remoting.Channels.Messages.InvokeMemberRequest.SerializeHeader(connection, this.ObjectId, _memberToken0007, _signature0007);
				global::Trimble.Remoting.Channels.Messages.InvokeMemberResponse.DeserializeHeader(connection, out this._memberToken0007);
				global::Tekla.Technology.Akit.Remoting.IScriptRecordingProxyFactory __return;
				connection.Deserialize<global::Tekla.Technology.Akit.Remoting.IScriptRecordingProxyFactory>(out __return);
				return __return;
			}
			
		}
		
		private int _memberToken0007;
		private static string _signature0007 = @"GetScriptRecordingProxyFactory();Tekla.Technology.Akit.Remoting.IScriptRecordingProxyFactory;Tekla.Technology.Akit.Remoting.IScriptService";
		
		/// <summary>
		/// Sends one IScriptRecordingProxy argument and reads only the reply header, since there is
		/// no return value.
		/// </summary>
		void global::Tekla.Technology.Akit.Remoting.IScriptService.RegisterScriptRecordingProxy(global::Tekla.Technology.Akit.Remoting.IScriptRecordingProxy arg0)
		{
			using (global::Trimble.Remoting.IRemoteConnection connection = this.NewCommand(global::Trimble.Remoting.Channels.CommandType.CallWriteResponse))
			{
				global::Trimble.Remoting.Channels.Messages.InvokeMemberRequest.SerializeHeader(connection, this.ObjectId, _memberToken0008, _signature0008);
				// The proxy argument is written through the generic overload with the interface
				// type named, matching the parameter type in the signature string.
				connection.Serialize<global::Tekla.Technology.Akit.Remoting.IScriptRecordingProxy>(arg0);
				global::Trimble.Remoting.Channels.Messages.InvokeMemberResponse.DeserializeHeader(connection, out this._memberToken0008);
			}
			
		}
		
		private int _memberToken0008;
		private static string _signature0008 = @"RegisterScriptRecordingProxy(Tekla.Technology.Akit.Remoting.IScriptRecordingProxy);void;Tekla.Technology.Akit.Remoting.IScriptService";
		
		/// <summary>
		/// Same wire layout as RegisterScriptRecordingProxy, with its own token field and
		/// signature.
		/// </summary>
		void global::Tekla.Technology.Akit.Remoting.IScriptService.UnregisterScriptRecordingProxy(global::Tekla.Technology.Akit.Remoting.IScriptRecordingProxy arg0)
		{
			using (global::Trimble.Remoting.IRemoteConnection connection = this.NewCommand(global::Trimble.Remoting.Channels.CommandType.CallWriteResponse))
			{
				global::Trimble.Remoting.Channels.Messages.InvokeMemberRequest.SerializeHeader(connection, this.ObjectId, _memberToken0009, _signature0009);
				connection.Serialize<global::Tekla.Technology.Akit.Remoting.IScriptRecordingProxy>(arg0);
				global::Trimble.Remoting.Channels.Messages.InvokeMemberResponse.DeserializeHeader(connection, out this._memberToken0009);
			}
			
		}
		
		private int _memberToken0009;
		private static string _signature0009 = @"UnregisterScriptRecordingProxy(Tekla.Technology.Akit.Remoting.IScriptRecordingProxy);void;Tekla.Technology.Akit.Remoting.IScriptService";
	}
	
	/// <summary>
	/// Factory for IScriptServiceRemotingProxy, with the same shape as the IScript factory above.
	/// </summary>
	internal sealed class IScriptServiceRemotingProxyFactory : global::Trimble.Remoting.Proxies.IRemotingProxyFactory
	{
		/// <summary>
		/// Returns a new service proxy for every call, wrapping the given setup.
		/// </summary>
		public global::System.Object CreateProxy(global::Trimble.Remoting.Proxies.RemotingProxySetup setup)
		{
			return new global::Tekla.Technology.Akit.Remoting.RemotingPrivate.Proxies.IScriptServiceRemotingProxy(setup);
		}
	}
	#endregion
}
