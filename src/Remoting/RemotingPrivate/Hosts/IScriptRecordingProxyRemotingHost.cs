/*
 * Receives remote calls meant for an IScript object and runs them on RealObject. InvokeMemberCore
 * maps tokens 1 to 19 to one Invoke method each, in the same order as Signatures. Each handler
 * reads its arguments from c in declared order and calls the member. It then writes a response
 * header whose exception is null on success, or the caught exception if reading or the call threw.
 * Only FormInvoke writes a value after the header. The factory below builds one host per setup.
 */
namespace Tekla.Technology.Akit.Remoting.RemotingPrivate.Hosts
{
    using System;
    using Trimble.Remoting;
    using Trimble.Remoting.Channels.Messages;
    using Trimble.Remoting.Proxies;

    internal class IScriptRecordingProxyRemotingHost : RemotingHost
    {
        /// <summary>
        /// Each entry gives the member name with its parameter types, the return type and the
        /// declaring interface, separated by semicolons. Entry N, counting from one, describes the
        /// member that token N runs in InvokeMemberCore, so this list, the Invoke methods and the
        /// switch have to change together.
        /// </summary>
        protected override string[] Signatures { get; } =
        {
            "MouseUp(System.String,System.String,System.Int32,System.Int32,System.Int32);void;Tekla.Technology.Akit.IScript",
            "MouseDown(System.String,System.String,System.Int32,System.Int32,System.Int32);void;Tekla.Technology.Akit.IScript",
            "PushButton(System.String,System.String);void;Tekla.Technology.Akit.IScript",
            "Callback(System.String,System.String,System.String);void;Tekla.Technology.Akit.IScript",
            "PopupCallback(System.String,System.String,System.String,System.String);void;Tekla.Technology.Akit.IScript",
            "CommandStart(System.String,System.String,System.String);void;Tekla.Technology.Akit.IScript",
            "CommandEnd();void;Tekla.Technology.Akit.IScript",
            "ListSelect(System.String,System.String,System.String[]);void;Tekla.Technology.Akit.IScript",
            "TableSelect(System.String,System.String,System.Int32[]);void;Tekla.Technology.Akit.IScript",
            "TableValueChange(System.String,System.String,System.String,System.String);void;Tekla.Technology.Akit.IScript",
            "TreeSelect(System.String,System.String,System.String);void;Tekla.Technology.Akit.IScript",
            "Activate(System.String,System.String);void;Tekla.Technology.Akit.IScript",
            "TabChange(System.String,System.String,System.String);void;Tekla.Technology.Akit.IScript",
            "ValueChange(System.String,System.String,System.String);void;Tekla.Technology.Akit.IScript",
            "ModalDialog(System.Int32);void;Tekla.Technology.Akit.IScript",
            "FileSelection(System.String[]);void;Tekla.Technology.Akit.IScript",
            "CheckValue(System.String,System.Int32);void;Tekla.Technology.Akit.IScript",
            "CustomLine(System.String);void;Tekla.Technology.Akit.IScript",
            "FormInvoke(System.String,System.String,System.String,Tekla.Technology.Akit.IFormCommand);System.Object;Tekla.Technology.Akit.IScript"
        };

        /// <summary>
        /// Passes setup straight to the base class; this host adds no state of its own.
        /// </summary>
        public IScriptRecordingProxyRemotingHost(RemotingHostSetup setup) : base(setup)
        {
        }

        #region Invoke delegates

        /// <summary>
        /// Token 1, MouseUp. Like every handler here, it writes exactly one response header,
        /// whether the call succeeds or throws.
        /// </summary>
        private void Invoke_0001(IRemoteConnection c, Int32 memberToken)
        {
            try
            {
                // Each c.Deserialize call takes the next value, so the reads must follow the
                // parameter order in the MouseUp entry. Swapping x and y, which are both Int32,
                // would raise no error and would pass the values to the wrong parameters.
                String frame;
                c.Deserialize(out frame);
                String subframe;
                c.Deserialize(out subframe);
                Int32 x;
                c.Deserialize(out x);
                Int32 y;
                c.Deserialize(out y);
                Int32 modifier;
                c.Deserialize(out modifier);

                ((IScript)RealObject).MouseUp(frame, subframe, x, y, modifier);
            }
            catch(Exception ex)
            {
                // A failure while reading arguments or inside MouseUp goes back to the caller in
                // the header instead of propagating out of the handler. The return stops a second,
                // success header from also being written.
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            // Reached only when nothing threw; a null exception marks success, and no value
            // follows because the member is void.
            InvokeMemberResponse.SerializeHeader(c, memberToken, null);
        }

        /// <summary>
        /// Token 2, MouseDown: the same five values in the same order as token 1, so the two
        /// handlers differ only in the member they call.
        /// </summary>
        private void Invoke_0002(IRemoteConnection c, Int32 memberToken)
        {
            try
            {
                String frame;
                c.Deserialize(out frame);
                String subframe;
                c.Deserialize(out subframe);
                Int32 x;
                c.Deserialize(out x);
                Int32 y;
                c.Deserialize(out y);
                Int32 modifier;
                c.Deserialize(out modifier);

                ((IScript)RealObject).MouseDown(frame, subframe, x, y, modifier);
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);
        }

        /// <summary>
        /// Token 3, PushButton: reads button first and frame second, matching the signature entry.
        /// </summary>
        private void Invoke_0003(IRemoteConnection c, Int32 memberToken)
        {
            try
            {
                String button;
                c.Deserialize(out button);
                String frame;
                c.Deserialize(out frame);

                ((IScript)RealObject).PushButton(button, frame);
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);
        }

        /// <summary>
        /// Token 4, Callback: reads callback, parameter and frame in that order; frame comes last
        /// here, unlike tokens 1 to 3.
        /// </summary>
        private void Invoke_0004(IRemoteConnection c, Int32 memberToken)
        {
            try
            {
                String callback;
                c.Deserialize(out callback);
                String parameter;
                c.Deserialize(out parameter);
                String frame;
                c.Deserialize(out frame);

                ((IScript)RealObject).Callback(callback, parameter, frame);
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);
        }

        /// <summary>
        /// Token 5, PopupCallback: the same first three values as token 4, followed by a fourth
        /// string, control.
        /// </summary>
        private void Invoke_0005(IRemoteConnection c, Int32 memberToken)
        {
            try
            {
                String callback;
                c.Deserialize(out callback);
                String parameter;
                c.Deserialize(out parameter);
                String frame;
                c.Deserialize(out frame);
                String control;
                c.Deserialize(out control);

                ((IScript)RealObject).PopupCallback(callback, parameter, frame, control);
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);
        }

        /// <summary>
        /// Token 6, CommandStart: reads command, parameter and frame.
        /// </summary>
        private void Invoke_0006(IRemoteConnection c, Int32 memberToken)
        {
            try
            {
                String command;
                c.Deserialize(out command);
                String parameter;
                c.Deserialize(out parameter);
                String frame;
                c.Deserialize(out frame);

                ((IScript)RealObject).CommandStart(command, parameter, frame);
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);
        }

        /// <summary>
        /// Token 7, CommandEnd takes no arguments, so nothing is read before the call; the try
        /// still sends an exception from CommandEnd back in the header.
        /// </summary>
        private void Invoke_0007(IRemoteConnection c, Int32 memberToken)
        {
            try
            {
                ((IScript)RealObject).CommandEnd();
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);
        }

        /// <summary>
        /// Token 8, ListSelect: dialog and field, then the selected items read as one String[]
        /// value.
        /// </summary>
        private void Invoke_0008(IRemoteConnection c, Int32 memberToken)
        {
            try
            {
                String dialog;
                c.Deserialize(out dialog);
                String field;
                c.Deserialize(out field);
                String[] items;
                c.Deserialize(out items);

                ((IScript)RealObject).ListSelect(dialog, field, items);
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);
        }

        /// <summary>
        /// Token 9, TableSelect: same layout as token 8, but the selection is read as an Int32[].
        /// </summary>
        private void Invoke_0009(IRemoteConnection c, Int32 memberToken)
        {
            try
            {
                String dialog;
                c.Deserialize(out dialog);
                String field;
                c.Deserialize(out field);
                Int32[] items;
                c.Deserialize(out items);

                ((IScript)RealObject).TableSelect(dialog, field, items);
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);
        }

        /// <summary>
        /// Token 10, TableValueChange: four strings in the order dialog, table, field, data.
        /// </summary>
        private void Invoke_0010(IRemoteConnection c, Int32 memberToken)
        {
            try
            {
                String dialog;
                c.Deserialize(out dialog);
                String table;
                c.Deserialize(out table);
                String field;
                c.Deserialize(out field);
                String data;
                c.Deserialize(out data);

                ((IScript)RealObject).TableValueChange(dialog, table, field, data);
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);
        }

        /// <summary>
        /// Token 11, TreeSelect: reads dialog, field and rowstring.
        /// </summary>
        private void Invoke_0011(IRemoteConnection c, Int32 memberToken)
        {
            try
            {
                String dialog;
                c.Deserialize(out dialog);
                String field;
                c.Deserialize(out field);
                String rowstring;
                c.Deserialize(out rowstring);

                ((IScript)RealObject).TreeSelect(dialog, field, rowstring);
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);
        }

        /// <summary>
        /// Token 12, Activate: two strings, dialog and field.
        /// </summary>
        private void Invoke_0012(IRemoteConnection c, Int32 memberToken)
        {
            try
            {
                String dialog;
                c.Deserialize(out dialog);
                String field;
                c.Deserialize(out field);

                ((IScript)RealObject).Activate(dialog, field);
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);
        }

        /// <summary>
        /// Token 13, TabChange: reads dialog, field and item.
        /// </summary>
        private void Invoke_0013(IRemoteConnection c, Int32 memberToken)
        {
            try
            {
                String dialog;
                c.Deserialize(out dialog);
                String field;
                c.Deserialize(out field);
                String item;
                c.Deserialize(out item);

                ((IScript)RealObject).TabChange(dialog, field, item);
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);
        }

        /// <summary>
        /// Token 14, ValueChange: reads dialog, field and data; it has the same three-string layout
        /// as tokens 11 and 13 and differs only in the member it calls.
        /// </summary>
        private void Invoke_0014(IRemoteConnection c, Int32 memberToken)
        {
            try
            {
                String dialog;
                c.Deserialize(out dialog);
                String field;
                c.Deserialize(out field);
                String data;
                c.Deserialize(out data);

                ((IScript)RealObject).ValueChange(dialog, field, data);
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);
        }

        /// <summary>
        /// Token 15, ModalDialog: a single Int32.
        /// </summary>
        private void Invoke_0015(IRemoteConnection c, Int32 memberToken)
        {
            try
            {
                Int32 value;
                c.Deserialize(out value);

                ((IScript)RealObject).ModalDialog(value);
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);
        }

        /// <summary>
        /// Token 16, FileSelection: a String[] as the only argument.
        /// </summary>
        private void Invoke_0016(IRemoteConnection c, Int32 memberToken)
        {
            try
            {
                String[] items;
                c.Deserialize(out items);

                ((IScript)RealObject).FileSelection(items);
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);
        }

        /// <summary>
        /// Token 17, CheckValue: a string followed by an Int32.
        /// </summary>
        private void Invoke_0017(IRemoteConnection c, Int32 memberToken)
        {
            try
            {
                String name;
                c.Deserialize(out name);
                Int32 value;
                c.Deserialize(out value);

                ((IScript)RealObject).CheckValue(name, value);
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);
        }

        /// <summary>
        /// Token 18, CustomLine: one string, codeline.
        /// </summary>
        private void Invoke_0018(IRemoteConnection c, Int32 memberToken)
        {
            try
            {
                String codeline;
                c.Deserialize(out codeline);

                ((IScript)RealObject).CustomLine(codeline);
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);
        }

        /// <summary>
        /// Token 19, FormInvoke, is the only member on this host that returns a value. response is
        /// declared outside the try so that it is still in scope, and definitely assigned, when it
        /// is written after the success header.
        /// </summary>
        private void Invoke_0019(IRemoteConnection c, Int32 memberToken)
        {
            Object response;

            try
            {
                String groupName;
                c.Deserialize(out groupName);
                String formName;
                c.Deserialize(out formName);
                String controlName;
                c.Deserialize(out controlName);
                IFormCommand formCommand;
                c.Deserialize(out formCommand);

                response = ((IScript)RealObject).FormInvoke(groupName, formName, controlName, formCommand);
            }
            catch(Exception ex)
            {
                // On failure only the header is written, so the reply carries no result value.
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            // The header comes first and the result second, and a reader of this reply has to
            // follow that order.
            InvokeMemberResponse.SerializeHeader(c, memberToken, null);

            // Written even when FormInvoke returns null.
            c.Serialize(response);
        }

#endregion

        /// <summary>
        /// memberToken selects the handler and is also passed on so the handler can put it in the
        /// response header. Tokens outside 1 to 19 throw here, before any argument is read or any
        /// header is written.
        /// </summary>
        protected override void InvokeMemberCore(IRemoteConnection c, Int32 memberToken)
        {
            switch (memberToken)
            {
                case 1:
                    Invoke_0001(c, memberToken);
                    break;
                case 2:
                    Invoke_0002(c, memberToken);
                    break;
                case 3:
                    Invoke_0003(c, memberToken);
                    break;
                case 4:
                    Invoke_0004(c, memberToken);
                    break;
                case 5:
                    Invoke_0005(c, memberToken);
                    break;
                case 6:
                    Invoke_0006(c, memberToken);
                    break;
                case 7:
                    Invoke_0007(c, memberToken);
                    break;
                case 8:
                    Invoke_0008(c, memberToken);
                    break;
                case 9:
                    Invoke_0009(c, memberToken);
                    break;
                case 10:
                    Invoke_0010(c, memberToken);
                    break;
                case 11:
                    Invoke_0011(c, memberToken);
                    break;
                case 12:
                    Invoke_0012(c, memberToken);
                    break;
                case 13:
                    Invoke_0013(c, memberToken);
                    break;
                case 14:
                    Invoke_0014(c, memberToken);
                    break;
                case 15:
                    Invoke_0015(c, memberToken);
                    break;
                case 16:
                    Invoke_0016(c, memberToken);
                    break;
                case 17:
                    Invoke_0017(c, memberToken);
                    break;
                case 18:
                    Invoke_0018(c, memberToken);
                    break;
                case 19:
                    Invoke_0019(c, memberToken);
                    break;
                default:
                    throw new InvalidOperationException("Target member not found.");
            }
        }
    }

    /// <summary>
    /// Returns a new IScriptRecordingProxyRemotingHost for every setup passed in and keeps no
    /// reference to it.
    /// </summary>
    internal sealed class IScriptRecordingProxyRemotingHostFactory : IRemotingHostFactory
    {
        public IRemotingHost CreateProxy(RemotingHostSetup setup)
        {
            return new IScriptRecordingProxyRemotingHost(setup);
        }
    }
}
