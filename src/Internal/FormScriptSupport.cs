/*
 * Loads an optional form script assembly once and uses reflection to get a form manager singleton
 * for the host side and form wrappers for the client side. The outer static constructor attempts
 * the load and leaves the assembly null on any failure. Host and Client check for that null and
 * catch any reflection error. When the assembly, type or member cannot be used, they write traces
 * and return inert dummy implementations instead, so neither hands back null.
 */
using Tekla.Technology.Akit.IO;
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;

namespace Tekla.Technology.Akit.Internal
{
    static class FormScriptSupport
    {
        internal const string FormScriptAssemblyName = "Tekla.Technology.Akit.Forms, Version=2.3.0.0, Culture=neutral, PublicKeyToken=a70cba4ef557ee03";
        /// <summary>
        /// Stays null when the load fails, and both nested classes treat null as the feature being
        /// unavailable.
        /// </summary>
        static Assembly _formScriptAssembly = null;

        static FormScriptSupport()
        {
            // Load failures are swallowed without a trace, unlike the nested classes, which trace
            // their own errors.
            try
            {
                _formScriptAssembly = Assembly.Load(FormScriptAssemblyName);
                Trace.WriteLine("Akit.FormScriptSupport is enabled.");
            }
            catch
            {
            }
        }

        internal static Assembly FormScriptAssembly => _formScriptAssembly;

        internal static class Host
        {
            static IFormManager _formManager = null;

            /// <summary>
            /// Runs once, on first access to FormManager; reading FormScriptAssembly here first
            /// makes the outer static constructor attempt the load.
            /// </summary>
            static Host()
            {
                var assembly = FormScriptSupport.FormScriptAssembly;

                if (assembly != null)
                {
                    try
                    {
                        var type = assembly.GetType("Tekla.Technology.Akit.Internal.FormManager");

                        if (type != null)
                        {
                            var bindingFlags = BindingFlags.Static | BindingFlags.Public;
                            // If the Singleton property is missing, GetProperty returns null and
                            // the call throws, which the catch turns into a trace and the dummy
                            // fallback; a value that is not an IFormManager becomes null through
                            // as.
                            _formManager = type.GetProperty("Singleton", bindingFlags).GetValue(null, null) as IFormManager;
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine($"Akit.FormScriptSupport exception: {ex}");
                    }

                    if (_formManager == null)
                    {
                        Trace.WriteLine("Akit.FormScriptSupport failed to create FormManager instance.");
                    }
                }

                if (_formManager == null)
                {
                    _formManager = new DummyFormManager();
                }
            }

            public static IFormManager FormManager => _formManager;

            /// <summary>
            /// Accepts every call and does nothing, and its Invoke returns null.
            /// </summary>
            sealed class DummyFormManager : IFormManager
            {
                void IFormManager.RegisterAkitForm(IAkitForm akitForm)
                {
                }

                void IFormManager.UnregisterAkitForm(IAkitForm akitForm)
                {
                }

                object IFormManager.Invoke(string groupName, string formName, string controlName, IFormCommand formCommand)
                {
                    return null;
                }

                void IFormManager.SubscribeNewFormScriptSnippetEvent(INewFormScriptSnippetEventHandler handler)
                {
                }

                void IFormManager.UnsubscribeNewFormScriptSnippetEvent(INewFormScriptSnippetEventHandler handler)
                {
                }
            }
        }

        internal static class Client
        {
            /// <summary>
            /// Nothing is cached here, so every call repeats the reflection lookup.
            /// </summary>
            internal static IAkitForm CreateAkitForm(string groupName, System.Windows.Forms.Form form)
            {
                IAkitForm akitForm = null;
                var assembly = FormScriptSupport.FormScriptAssembly;

                if (assembly != null)
                {
                    try
                    {
                        var type = assembly.GetType("Tekla.Technology.Akit.Internal.AkitFormContainer");
                        if (type != null)
                        {
                            var bindingFlags = BindingFlags.Static | BindingFlags.NonPublic;
                            var method = type.GetMethod("Create", bindingFlags);

                            var arguments = new object[] { groupName, form };
                            // The static non-public Create method receives the group name and then
                            // the form; a missing method or a failed cast throws into the catch
                            // below.
                            akitForm = (IAkitFormContainer)method.Invoke(null, arguments);
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine($"Akit.FormScriptSupport exception: {ex}");
                    }

                    if (akitForm == null)
                    {
                        Trace.WriteLine("Akit.FormScriptSupport failed to create AkitForm instance.");
                    }
                }

                if (akitForm == null)
                {
                    return new DummyAkitForm(groupName, form);
                }

                return akitForm;
            }

            [Serializable]
            private sealed class DummyAkitForm : IAkitForm
            {
                private string _groupName;
                private string _formName;
                private IntPtr _formHandle;

                /// <summary>
                /// Copies the form's name and handle at construction, so later renames are not
                /// seen; a null form throws here.
                /// </summary>
                internal DummyAkitForm(string groupName, Form form)
                {
                    _groupName = groupName;
                    _formName = form.Name;
                    _formHandle = form.Handle;
                }

                string IAkitForm.GroupName => _groupName;
                string IAkitForm.FormName => _formName;
                IntPtr IAkitForm.FormHandle => _formHandle;
            }
        }
    }
}
