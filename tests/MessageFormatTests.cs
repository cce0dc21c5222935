/*
 * Checks the binary framing of the messages passed between processes. AllMessages collects one
 * message per adapter call, plus a snippet message and a response. Write and Read pass each
 * message through VarIntBinaryWriter and VarIntBinaryReader, and the round-trip test compares the
 * public properties of each copy with its original. The other tests expect reading to refuse
 * altered frames and payloads of an unlisted type, and PeekChar to agree with ReadChar.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Tekla.Technology.Akit.Internal;
using Tekla.Technology.Akit.IO;
using Tekla.Technology.Akit.Messaging;
using Tekla.Technology.Akit.ScriptMessages;
using Xunit;

namespace Tekla.Technology.Akit.Tests
{
    public class MessageFormatTests
    {
        /// <summary>
        /// A serializable type that no message is meant to carry. Writing it succeeds, and only
        /// reading it back is expected to throw.
        /// </summary>
        [Serializable]
        internal sealed class Result
        {
            public string Text;
        }

        /// <summary>
        /// Every message the adapter makes from an IScript or snippet call, and a response.
        /// </summary>
        private static List<CopyDataMessage> AllMessages()
        {
            // The adapter hands each message it builds to this delegate, which stores it and
            // returns null to the adapter.
            var messages = new List<CopyDataMessage>();
            var adapter = new ScriptMessageAdapter(message => { messages.Add(message); return null; });
            IScript akit = adapter;
            // The arguments include negative and extreme ints, a null inside a list, a null file
            // list, a null form command and a non-ASCII string, so the round trip covers those
            // encodings.
            akit.MouseUp("frame", "sub", 1, -2, 3);
            akit.MouseDown("frame", null, 300, 4, 5);
            akit.PushButton("OK", "dia");
            akit.Callback("cb", "p", "frame");
            akit.PopupCallback("cb", "p", "frame", "control");
            akit.CommandStart("cmd", "p", "frame");
            akit.CommandEnd();
            akit.ListSelect("dia", "list", "a", null, "c");
            akit.TableSelect("dia", "table", 1, -1, int.MaxValue);
            akit.TableValueChange("dia", "table", "field", "data");
            akit.TreeSelect("dia", "tree", "row");
            akit.Activate("dia", "field");
            akit.TabChange("dia", "tabs", "tab");
            akit.ValueChange("dia", "field", "värde");
            akit.ModalDialog(-7);
            akit.FileSelection(null);
            akit.CheckValue("name", int.MinValue);
            akit.CustomLine("akit.Custom({0});");
            akit.FormInvoke("group", "form", "control", null);
            ((INewFormScriptSnippetEventHandler)adapter).Invoke("sender", new ScriptBuilderTests.Snippet("1", "form.Set(1);"));
            // A response with a string array result is added directly alongside the requests.
            messages.Add(new CopyDataResponseMessage { Result = new[] { "answer" } });
            return messages;
        }

        /// <summary>
        /// The writer is disposed before ToArray so that anything it still buffers reaches the
        /// stream. MemoryStream.ToArray still works after the stream is closed.
        /// </summary>
        private static byte[] Write(CopyDataMessage message)
        {
            var stream = new MemoryStream();
            using (var writer = new VarIntBinaryWriter(stream))
            {
                message.Serialize(writer);
            }
            return stream.ToArray();
        }

        private static CopyDataMessage Read(Type type, byte[] data)
        {
            // Each message type needs a public parameterless constructor; the empty instance is
            // then filled from the bytes.
            var message = (CopyDataMessage)Activator.CreateInstance(type);
            using (var reader = new VarIntBinaryReader(new MemoryStream(data)))
            {
                message.Deserialize(reader);
            }
            return message;
        }

        [Fact]
        public void EveryMessageRoundTripsThroughTheFraming()
        {
            var messages = AllMessages();
            // The messages must span 20 distinct ScriptMessage types, so dropping a call from
            // AllMessages makes this fail.
            Assert.Equal(20, messages.OfType<ScriptMessage>().Select(message => message.GetType()).Distinct().Count());

            foreach (var message in messages)
            {
                // The sender value is wider than 32 bits, so the round trip checks that the full
                // handle survives the frame.
                message.Sender = new IntPtr(0x12345678abL);
                var copy = Read(message.GetType(), Write(message));

                // Each public property must come back equal. Snippet event args are checked by
                // their SourceLines and CommitInfo rather than by object equality.
                foreach (var property in message.GetType().GetProperties())
                {
                    object expected = property.GetValue(message), actual = property.GetValue(copy);
                    if (expected is INewFormScriptSnippetEventArgs args)
                    {
                        Assert.Equal(args.SourceLines, ((INewFormScriptSnippetEventArgs)actual).SourceLines);
                        Assert.Equal(args.CommitInfo, ((INewFormScriptSnippetEventArgs)actual).CommitInfo);
                    }
                    else
                    {
                        Assert.Equal(expected, actual);
                    }
                }
            }
        }

        [Fact]
        public void RefusesAFrameWithAWrongMarkerOrVersion()
        {
            var data = Write(new PushButtonMessage { Button = "OK", Frame = "dia" });
            // Each of the first three bytes is set to 9 in turn, on a fresh clone so earlier
            // changes do not carry over, and each altered frame must be refused.
            for (int index = 0; index < 3; index++)
            {
                var broken = (byte[])data.Clone();
                broken[index] = 9;
                Assert.Throws<InvalidOperationException>(() => Read(typeof(PushButtonMessage), broken));
            }
            // This keeps the length but replaces the final byte with 0, which must also be
            // refused.
            var truncated = data.Take(data.Length - 1).Concat(new byte[] { 0 }).ToArray();
            Assert.Throws<InvalidOperationException>(() => Read(typeof(PushButtonMessage), truncated));
        }

        [Fact]
        public void RefusesAValueOfATypeNoMessageCarries()
        {
            var result = new Result { Text = "answer" };
            var response = Write(new CopyDataResponseMessage { Result = result });
            var invoke = Write(new InvokeMethodMessage("FormInvoke", "group", "form", "control", result));

            // Both payloads fail on reading with SerializationException, not with the framing
            // InvalidOperationException.
            Assert.Throws<SerializationException>(() => Read(typeof(CopyDataResponseMessage), response));
            Assert.Throws<SerializationException>(() => Read(typeof(InvokeMethodMessage), invoke));
        }

        [Fact]
        public void PeekCharSeesTheCharacterReadCharReads()
        {
            // The character is above 127. PeekChar must return it without consuming it, so
            // ReadChar then gets the same character, and PeekChar gives -1 once the stream is used
            // up.
            var stream = new MemoryStream();
            using (var writer = new VarIntBinaryWriter(stream))
            {
                writer.WriteChar('\u00e9');
            }
            using (var reader = new VarIntBinaryReader(new MemoryStream(stream.ToArray())))
            {
                Assert.Equal('\u00e9', reader.PeekChar());
                Assert.Equal('\u00e9', reader.ReadChar());
                Assert.Equal(-1, reader.PeekChar());
            }
        }
    }
}
