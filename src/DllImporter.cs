/*
 * Finds native entry points in loaded modules and binds them to managed delegates.
 * QueryDakitInterface looks up an initializer export in the process's main executable and calls it
 * with a callback. The callback copies the interface structure it is given into a managed object,
 * after checking its size and that every field was filled. Resolve fills each field of a new T
 * with a delegate, trying several export names per field that GetEntryPointCandidates builds from
 * the delegate's calling convention and character set. A failed query is traced and yields null,
 * while Resolve throws.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Tekla.Technology.Akit
{
    internal static class DllImporter
    {
        /// <summary>
        /// Returns null when the main module handle cannot be obtained, when it has no initializer
        /// export, or when the initializer reports a nonzero status.
        /// </summary>
        public static IDakit QueryDakitInterface()
        {
            var currentModule = Kernel32.GetModuleHandle(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName);
            if (currentModule == null)
            {
                return null;
            }

            // The export is looked up under the delegate type's own name; suppressErrors lets a
            // process without that export return null without a warning.
            var delegateInstance = currentModule.GetDelegate<InitializeDakbindDakitInterface>(suppressErrors: true);
            if (delegateInstance == null)
            {
                // Not a dak interface
                return null;
            }

            IDakit result = null;
            string errorMessage = null;

            // The callback records its outcome in the captured result and errorMessage variables,
            // which are read after the initializer returns; its return codes 1 to 3 identify which
            // check failed.
            var callback = new InitializeDakbindDakitInterfaceCallback((dakitInterface, size) =>
            {
                if (dakitInterface == IntPtr.Zero)
                {
                    errorMessage = "Dakit interface query failed because of invalid interface pointer.";
                    return 1;
                }

                result = new DakitA();
                // The size reported by native code must equal the marshaled size of the managed
                // layout, or the copy would read past or short of the native data.
                var originalSize = Marshal.SizeOf(result);

                if (originalSize != size)
                {
                    errorMessage = string.Format(
                        "Dakit interface query failed because of incompatible versions (get: {0}, expected: {1}).",
                        size, originalSize);
                    return 2;
                }

                Marshal.PtrToStructure(dakitInterface, result);

                // Every field of the copied structure must be non-null, so a function pointer left
                // empty by native code is rejected instead of being used.
                if (!IsProperlyInitialized(result))
                {
                    result = null;
                    errorMessage = "Dakit interface query failed because the interface was not properly initialized.";
                    return 3;
                }

                return 0;
            });

            var status = delegateInstance(callback);

            if (status != 0)
            {
                // A message set inside the callback takes precedence; otherwise the initializer's
                // own status code is reported.
                if (errorMessage == null)
                {
                    errorMessage = string.Format(
                        "Dakit interface query failed because the initializer function returned error code {0}.",
                        status);
                }

                Trace.TraceWarning(errorMessage);
                return null;
            }

            return result;
        }

        /// <summary>
        /// Throws Win32Exception when the module is not loaded or when any field has no matching
        /// export, so a returned T has every instance field set.
        /// </summary>
        public static T Resolve<T>(string moduleName) where T: new()
        {
            var module = Kernel32.GetModuleHandle(moduleName);
            if (module == null)
            {
                int error = Marshal.GetLastWin32Error();
                string message = string.Format("Cannot get module '{0}' (error = {1}).", moduleName, error);
                throw new Win32Exception(error, message);
            }

            // T is built with its parameterless constructor and then filled by reflection,
            // including non-public fields.
            var result = new T();
            var bindingFlags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

            foreach (var field in typeof(T).GetFields(bindingFlags))
            {
                var candidates = GetEntryPointCandidates(field);
                // Candidates are tried lazily in order and the first export found wins, so a
                // suffixed name shadows the plain one when both exist.
                var actual = candidates.Select(candidate => module.GetDelegate(candidate, field.FieldType, suppressErrors: true)).FirstOrDefault(item => item != null);
                if (actual == null)
                {
                    // This error code comes from the last failed GetProcAddress attempt, because
                    // suppressErrors prevents any other native call in between.
                    int error = Marshal.GetLastWin32Error();
                    string format = "Cannot find function '{0}' in module '{1}' (error = {2}). The following candidates were tried: {3}.";
                    // The candidate iterator is run again here to list every name that was tried.
                    string candidatesText = string.Join(", ", GetEntryPointCandidates(field));
                    string message = string.Format(format, field.Name, moduleName, error, candidatesText);
                    throw new Win32Exception(error, message);
                }
                field.SetValue(result, actual);
            }

            return result;
        }

        public static bool IsProperlyInitialized<T>(T pinvokeObject)
        {
            var bindingFlags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
            // Value-type fields box to non-null objects, so only reference fields such as
            // delegates can make this false.
            return pinvokeObject.GetType().GetFields(bindingFlags).Select(field => field.GetValue(pinvokeObject)).All(value => value != null);
        }

        /// <summary>
        /// For a field named Foo whose delegate type has CharSet.Unicode, in a 32-bit process with
        /// the default Winapi convention, the candidates are FooW, Foo and then the decorated
        /// stdcall name.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<string> GetEntryPointCandidates(FieldInfo field)
        {
            var callingConvention = CallingConvention.Winapi;
            // Without an UnmanagedFunctionPointerAttribute, Winapi and CharSet.None apply, giving
            // just the plain name on 64-bit and the plain plus the decorated name on 32-bit.
            var charSet = CharSet.None;

            var attribute = GetUnmanagedFunctionPointerAttribute(field.FieldType);

            if (attribute != null)
            {
                callingConvention = attribute.CallingConvention;
                charSet = attribute.CharSet;
            }

            if (charSet == CharSet.Ansi)
            {
                string actual = string.Format("{0}A", field.Name);
                yield return actual;
            }
            else if (charSet == CharSet.Unicode || charSet == CharSet.Auto)
            {
                string actual = string.Format("{0}W", field.Name);
                yield return actual;
            }

            yield return field.Name;

            // Names decorated with a byte count are produced only for 32-bit stdcall or Winapi; a
            // 64-bit process gets none.
            if (!Environment.Is64BitProcess)
            {
                if (callingConvention == CallingConvention.StdCall || callingConvention == CallingConvention.Winapi)
                {
                    // The byte count is the sum of the parameter sizes, each rounded up to a
                    // four-byte stack slot. For example, Foo(int, IntPtr, byte) in a 32-bit
                    // process gives 4 + 4 + 4 = 12, so the candidate is _Foo@12.
                    int size = field
                        .FieldType
                        .GetMethod("Invoke")
                        .GetParameters()
                        .Select(GetParameterSize)
                        .Sum();
                    string candidate = string.Format("_{0}@{1}", field.Name, size);
                    yield return candidate;
                }
            }
        }

        private static UnmanagedFunctionPointerAttribute GetUnmanagedFunctionPointerAttribute(Type delegateType)
        {
            var attributes = delegateType.GetCustomAttributes(typeof(UnmanagedFunctionPointerAttribute), false);
            // Returns null when the delegate type carries no such attribute; inherited attributes
            // are not considered.
            return attributes.OfType<UnmanagedFunctionPointerAttribute>().SingleOrDefault();
        }

        /// <summary>
        /// Returns the stack bytes a parameter takes in a 32-bit stdcall frame, which feeds the
        /// decorated-name byte count.
        /// </summary>
        private static int GetParameterSize(ParameterInfo parameter)
        {
            int result;

            var type = parameter.ParameterType;
            // Strings, arrays, delegates and by-ref parameters are passed as pointers, so each
            // counts as IntPtr.Size.
            if (type == typeof(string))
            {
                result = IntPtr.Size;
            }
            else if (type.IsArray)
            {
                result = IntPtr.Size;
            }
            else if (typeof(Delegate).IsAssignableFrom(type))
            {
                result = IntPtr.Size;
            }
            else if (type.IsByRef)
            {
                result = IntPtr.Size;
            }
            else
            {
                // Other types use their marshaled size rounded up to a multiple of four: a long
                // gives (8 + 3) / 4 * 4 = 8, and a 6-byte struct also gives 8.
                result = (Marshal.SizeOf(type) + 3) / 4 * 4;
            }

            return result;
        }

        /// <summary>
        /// Signature of the callback handed to the native initializer: it receives the interface
        /// pointer and its size and returns a status code, using the cdecl convention.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int InitializeDakbindDakitInterfaceCallback(IntPtr dakitInterface, int size);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int InitializeDakbindDakitInterface(InitializeDakbindDakitInterfaceCallback callback);
    }
}
