namespace Tekla.Technology.Akit.Remoting.RemotingPrivate.Hosts
{
    using System;
    using Trimble.Remoting;
    using Trimble.Remoting.Channels.Messages;
    using Trimble.Remoting.Proxies;

    internal class IScriptRecordingProxyRemotingHost : RemotingHost
    {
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

        public IScriptRecordingProxyRemotingHost(RemotingHostSetup setup) : base(setup)
        {
        }

        #region Invoke delegates

        private void Invoke_0001(IRemoteConnection c, Int32 memberToken)
        {
            try
            {
                String formName;
                c.Deserialize(out formName);
                String localization;
                c.Deserialize(out localization);
                Int32 result;
                c.Deserialize(out result);
                Int32 result1;
                c.Deserialize(out result1);
                Int32 result2;
                c.Deserialize(out result2);

                ((IScript)RealObject).MouseUp(formName, localization, result, result1, result2);
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);
        }

        private void Invoke_0002(IRemoteConnection c, Int32 memberToken)
        {
            try
            {
                String formName;
                c.Deserialize(out formName);
                String localization;
                c.Deserialize(out localization);
                Int32 result;
                c.Deserialize(out result);
                Int32 result1;
                c.Deserialize(out result1);
                Int32 result2;
                c.Deserialize(out result2);

                ((IScript)RealObject).MouseDown(formName, localization, result, result1, result2);
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);
        }

        private void Invoke_0003(IRemoteConnection c, Int32 memberToken)
        {
            try
            {
                String formName;
                c.Deserialize(out formName);
                String localization;
                c.Deserialize(out localization);

                ((IScript)RealObject).PushButton(formName, localization);
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);
        }

        private void Invoke_0004(IRemoteConnection c, Int32 memberToken)
        {
            try
            {
                String formName;
                c.Deserialize(out formName);
                String localization;
                c.Deserialize(out localization);
                String result;
                c.Deserialize(out result);

                ((IScript)RealObject).Callback(formName, localization, result);
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);
        }

        private void Invoke_0005(IRemoteConnection c, Int32 memberToken)
        {
            try
            {
                String formName;
                c.Deserialize(out formName);
                String localization;
                c.Deserialize(out localization);
                String result;
                c.Deserialize(out result);
                String result1;
                c.Deserialize(out result1);

                ((IScript)RealObject).PopupCallback(formName, localization, result, result1);
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);
        }

        private void Invoke_0006(IRemoteConnection c, Int32 memberToken)
        {
            try
            {
                String textcommand;
                c.Deserialize(out textcommand);
                String subcommand;
                c.Deserialize(out subcommand);
                String dialogname;
                c.Deserialize(out dialogname);

                ((IScript)RealObject).CommandStart(textcommand, subcommand, dialogname);
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);
        }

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

        private void Invoke_0008(IRemoteConnection c, Int32 memberToken)
        {
            try
            {
                String formName;
                c.Deserialize(out formName);
                String localization;
                c.Deserialize(out localization);
                String[] selection;
                c.Deserialize(out selection);

                ((IScript)RealObject).ListSelect(formName, localization, selection);
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);
        }

        private void Invoke_0009(IRemoteConnection c, Int32 memberToken)
        {
            try
            {
                String formName;
                c.Deserialize(out formName);
                String localization;
                c.Deserialize(out localization);
                Int32[] selection;
                c.Deserialize(out selection);

                ((IScript)RealObject).TableSelect(formName, localization, selection);
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);
        }

        private void Invoke_0010(IRemoteConnection c, Int32 memberToken)
        {
            try
            {
                String formName;
                c.Deserialize(out formName);
                String localization;
                c.Deserialize(out localization);
                String value;
                c.Deserialize(out value);
                String result;
                c.Deserialize(out result);

                ((IScript)RealObject).TableValueChange(formName, localization, value, result);
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);
        }

        private void Invoke_0011(IRemoteConnection c, Int32 memberToken)
        {
            try
            {
                String formName;
                c.Deserialize(out formName);
                String localization;
                c.Deserialize(out localization);
                String value;
                c.Deserialize(out value);

                ((IScript)RealObject).TreeSelect(formName, localization, value);
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);
        }

        private void Invoke_0012(IRemoteConnection c, Int32 memberToken)
        {
            try
            {
                String formName;
                c.Deserialize(out formName);
                String localization;
                c.Deserialize(out localization);

                ((IScript)RealObject).Activate(formName, localization);
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);
        }

        private void Invoke_0013(IRemoteConnection c, Int32 memberToken)
        {
            try
            {
                String formName;
                c.Deserialize(out formName);
                String localization;
                c.Deserialize(out localization);
                String selectedTab;
                c.Deserialize(out selectedTab);

                ((IScript)RealObject).TabChange(formName, localization, selectedTab);
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);
        }

        private void Invoke_0014(IRemoteConnection c, Int32 memberToken)
        {
            try
            {
                String formName;
                c.Deserialize(out formName);
                String localization;
                c.Deserialize(out localization);
                String value;
                c.Deserialize(out value);

                ((IScript)RealObject).ValueChange(formName, localization, value);
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);
        }

        private void Invoke_0015(IRemoteConnection c, Int32 memberToken)
        {
            try
            {
                Int32 dialogResult;
                c.Deserialize(out dialogResult);

                ((IScript)RealObject).ModalDialog(dialogResult);
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);
        }

        private void Invoke_0016(IRemoteConnection c, Int32 memberToken)
        {
            try
            {
                String[] results;
                c.Deserialize(out results);

                ((IScript)RealObject).FileSelection(results);
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);
        }

        private void Invoke_0017(IRemoteConnection c, Int32 memberToken)
        {
            try
            {
                String word;
                c.Deserialize(out word);
                Int32 result;
                c.Deserialize(out result);

                ((IScript)RealObject).CheckValue(word, result);
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);
        }

        private void Invoke_0018(IRemoteConnection c, Int32 memberToken)
        {
            try
            {
                String input;
                c.Deserialize(out input);

                ((IScript)RealObject).CustomLine(input);
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);
        }

        private void Invoke_0019(IRemoteConnection c, Int32 memberToken)
        {
            Object response;

            try
            {
                String formName;
                c.Deserialize(out formName);
                String localization;
                c.Deserialize(out localization);
                String methodName;
                c.Deserialize(out methodName);
                IFormCommand command;
                c.Deserialize(out command);

                response = ((IScript)RealObject).FormInvoke(formName, localization, methodName, command);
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

    internal sealed class IScriptRecordingProxyRemotingHostFactory : IRemotingHostFactory
    {
        public IRemotingHost CreateProxy(RemotingHostSetup setup)
        {
            return new IScriptRecordingProxyRemotingHost(setup);
        }
    }
}
