/*
 * Carries a method name and an argument array so that a call can be replayed by reflection on the
 * receiving side. The arguments are packed into one byte array with BinaryFormatter and written
 * after the name. On reading, they are unpacked through CopyDataMessageBinder before InvokeOn
 * looks up the method by name on T.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security;
using Tekla.Technology.Akit.IO;
using Tekla.Technology.Akit.IO.Extensions;
using Tekla.Technology.Akit.Messaging;

namespace Tekla.Technology.Akit.ScriptMessages
{
    public sealed class InvokeMethodMessage : ScriptMessage
    {
        public InvokeMethodMessage()
            : base()
        {
        }

        public InvokeMethodMessage(string methodName, params object[] parameters)
        {
            MethodName = methodName;
            Parameters = parameters;
        }

        public string MethodName { get; set; }

        public object[] Parameters { get; set; }

        /// <summary>
        /// The lookup uses the static type T rather than the target's runtime type and finds public
        /// methods only. A null target, a null name or an unknown method yields null, and an
        /// overloaded name makes GetMethod throw AmbiguousMatchException.
        /// </summary>
        public object InvokeOn<T>(T target)
        {
            object result = null;
            if (target != null && MethodName != null)
            {
                result = typeof(T).GetMethod(MethodName)?.Invoke(target, Parameters);
            }
            return result;
        }

        public override void Accept(IScriptMessageVisitor visitor)
        {
            visitor.Visit(this);
        }

        protected override void DeserializeCore(IBinaryReader reader)
        {
            base.DeserializeCore(reader);
            MethodName = reader.ReadString();
            // Cleared first so that a null array on the wire leaves Parameters null instead of
            // keeping an old value.
            Parameters = null;
            byte[] data = reader.ReadArray(reader.ReadByte);
            if (data != null)
            {
                using (MemoryStream memoryStream = new MemoryStream(data))
                {
                    BinaryFormatter formatter = new BinaryFormatter { Binder = new CopyDataMessageBinder() };
                    // A payload that is not an object[] leaves Parameters null rather than
                    // throwing.
                    Parameters = formatter.Deserialize(memoryStream) as object[];
                }
            }
        }

        protected override void SerializeCore(IBinaryWriter writer)
        {
            base.SerializeCore(writer);
            writer.WriteString(MethodName);
            byte[] data = null;
            if (Parameters != null)
            {
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    formatter.Serialize(memoryStream, Parameters);
                    data = memoryStream.ToArray();
                }
            }
            writer.WriteArray(data, writer.WriteByte);
        }
    }
}
