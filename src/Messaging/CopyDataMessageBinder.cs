namespace Tekla.Technology.Akit.Messaging
{
    using System;
    using System.Linq;
    using System.Runtime.Serialization;
    using Internal;

    /// <summary>
    /// Resolves the types in the BinaryFormatter data of a received message. The data comes from
    /// another process, so every type that no message carries is refused.
    /// </summary>
    internal sealed class CopyDataMessageBinder : SerializationBinder
    {
        /// <summary>
        /// What messages carry besides primitive types, strings, enumerations and arrays of them
        /// (decimal, DateTime and TimeSpan the formatter writes as primitives): form commands and
        /// their results, forms, and form script snippets.
        /// </summary>
        private static readonly Type[] CarriedTypes =
        {
            typeof(Guid), typeof(IFormCommand), typeof(IAkitForm), typeof(INewFormScriptSnippetEventArgs), typeof(IFormScriptCommitInfo)
        };

        public override Type BindToType(string assemblyName, string typeName)
        {
            var type = Type.GetType(typeName + ", " + assemblyName);
            var elementType = type;

            while (elementType != null && elementType.IsArray)
            {
                elementType = elementType.GetElementType();
            }

            if (elementType == null || !(elementType.IsPrimitive || elementType.IsEnum || elementType == typeof(string) ||
                CarriedTypes.Any(carried => carried.IsAssignableFrom(elementType))))
            {
                throw new SerializationException($"A message may not carry the type '{typeName}' from '{assemblyName}'.");
            }

            return type;
        }
    }
}
