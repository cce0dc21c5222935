/*
 * Shared fields and wire format for mouse messages; subclasses add no data and differ only in
 * which Visit overload Accept calls.
 */
using Tekla.Technology.Akit.IO;

namespace Tekla.Technology.Akit.ScriptMessages
{
    public abstract class MouseMessageBase : ScriptMessage
    {
        public string Frame { get; set; }

        public string Subframe { get; set; }

        public int X { get; set; }

        public int Y { get; set; }

        public int Modifier { get; set; }

        /// <summary>
        /// The field order on the wire is Frame, Subframe, X, Y, Modifier after the base fields,
        /// and SerializeCore writes the same sequence; a mismatch would shift every later value.
        /// </summary>
        protected override void DeserializeCore(IBinaryReader reader)
        {
            base.DeserializeCore(reader);
            Frame = reader.ReadString();
            Subframe = reader.ReadString();
            X = reader.ReadInt32();
            Y = reader.ReadInt32();
            Modifier = reader.ReadInt32();
        }

        protected override void SerializeCore(IBinaryWriter writer)
        {
            base.SerializeCore(writer);
            writer.WriteString(Frame);
            writer.WriteString(Subframe);
            writer.WriteInt32(X);
            writer.WriteInt32(Y);
            writer.WriteInt32(Modifier);
        }
    }
}
