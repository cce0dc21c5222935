/*
 * Exercises the script builder, which turns calls on its script interface into C# statements
 * inside a generated Run method. The first test shows that statements are kept only between
 * StartRecording and StopRecording, while the record callback hears every call. The second shows
 * that form snippets arriving through the builder's snippet handler are kept only when an
 * environment variable enables them, and that a repeated commit replaces earlier lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tekla.Technology.Akit.Internal;
using Xunit;

namespace Tekla.Technology.Akit.Tests
{
    public class ScriptBuilderTests
    {
        [Serializable]
        internal sealed class CommitInfo : IFormScriptCommitInfo
        {
            public string Id;
            /// <summary>
            /// Equality compares only Id, so snippets created with the same commit string count as
            /// the same commit.
            /// </summary>
            public override bool Equals(object obj) => obj is CommitInfo other && other.Id == Id;
            public override int GetHashCode() => Id.GetHashCode();
        }

        [Serializable]
        internal sealed class Snippet : INewFormScriptSnippetEventArgs
        {
            public Snippet(string commit, params string[] lines)
            {
                SourceLines = lines;
                CommitInfo = new CommitInfo { Id = commit };
            }
            public string[] SourceLines { get; }
            public IFormScriptCommitInfo CommitInfo { get; }
        }

        /// <summary>
        /// Keeps only deeply indented lines of the generated source, the method body, and trims
        /// them, so class and method scaffolding is dropped.
        /// </summary>
        private static string[] Body(ScriptBuilder builder) =>
            builder.Source.Split('\n').Where(line => line.StartsWith("            ")).Select(line => line.Trim()).ToArray();

        [Fact]
        public void RecordsActionsWhileStartedAndReportsEveryAction()
        {
            var builder = new ScriptBuilder();
            var reported = new List<string>();
            builder.RecordCallback = (action, time) => reported.Add(action);
            IScript akit = builder;

            akit.PushButton("Before", "dia");
            builder.StartRecording();
            akit.PushButton("OK", "dia");
            akit.ValueChange("dia", "name", "a\"b");
            akit.ListSelect("dia", "list", "x", "y");
            akit.TableSelect("dia", "table", null);
            akit.MouseUp("frame", null, 1, 2, 0);
            akit.CommandStart("cmd", "p", null);
            akit.CommandEnd();
            builder.StopRecording();
            akit.CheckValue("after", 1);
            akit.ValueChange("dia", "text", "line 1\nline 2");

            // The quote is emitted as a verbatim literal with a doubled quote, the null
            // TableSelect argument is dropped while CommandStart keeps its null, and MouseUp
            // leaves no statement despite being called while recording.
            Assert.Equal(new[]
            {
                "akit.PushButton(\"OK\", \"dia\");",
                "akit.ValueChange(\"dia\", \"name\", @\"a\"\"b\");",
                "akit.ListSelect(\"dia\", \"list\", \"x\", \"y\");",
                "akit.TableSelect(\"dia\", \"table\");",
                "akit.CommandStart(\"cmd\", \"p\", null);",
                "akit.CommandEnd();",
            }, Body(builder));
            // Ten calls were made, counting those before start and after stop: index 5 is MouseUp
            // and index 9 keeps the raw newline inside the verbatim string.
            Assert.Equal(10, reported.Count);
            Assert.Equal("akit.MouseUp(\"frame\", null, 1, 2, 0);", reported[5]);
            Assert.Equal("akit.ValueChange(\"dia\", \"text\", @\"line 1\nline 2\");", reported[9]);
            Assert.Contains("public static void Run(Tekla.Technology.Akit.IScript akit)", builder.Source);

            // Once time stamps are on, Source shows each statement followed by a tab-separated
            // comment beginning with a date.
            builder.TimeStamps = true;
            Assert.Matches("akit.CommandEnd\\(\\);\t\t// \\d{4}-\\d\\d-\\d\\dT", builder.Source);

            // Clear leaves only a placeholder comment block in the body.
            builder.Clear();
            Assert.Equal(new[] { "//", "// TODO: Write your script here...", "//" }, Body(builder));
        }

        [Fact]
        public void KeepsFormSnippetsOnlyWithFormsRecordingOnAndReplacesARepeatedCommit()
        {
            var builder = new ScriptBuilder();
            INewFormScriptSnippetEventHandler handler = builder;
            var sender = new object();
            try
            {
                Environment.SetEnvironmentVariable("AKIT5_ENABLE_FORMS_RECORDING", null);
                builder.StartRecording();
                // With the variable unset, this snippet is not kept.
                handler.Invoke(sender, new Snippet("1", "form.Set(1);"));
                Assert.DoesNotContain("form.Set(1);", Body(builder));

                Environment.SetEnvironmentVariable("AKIT5_ENABLE_FORMS_RECORDING", "True");
                builder.StartRecording();
                handler.Invoke(sender, new Snippet("1", "form.Set(1);", "form.Set(2);"));
                // Same sender and commit as the previous snippet, so its single line replaces both
                // earlier lines.
                handler.Invoke(sender, new Snippet("1", "form.Set(3);"));
                handler.Invoke(sender, new Snippet("2", "form.Set(4);"));
                // Same commit as the line before but another sender, so this appends instead of
                // replacing.
                handler.Invoke(new object(), new Snippet("2", "form.Set(5);"));

                Assert.Equal(new[] { "form.Set(3);", "form.Set(4);", "form.Set(5);" }, Body(builder));
                Assert.Contains("[assembly: Tekla.Technology.Scripting.Compiler.Reference(\"Tekla.Technology.Akit.Forms\")]", builder.Source);

                builder.Clear();
                Assert.DoesNotContain("[assembly:", builder.Source);
            }
            finally
            {
                // Resets the process-wide variable so it does not carry into other tests.
                Environment.SetEnvironmentVariable("AKIT5_ENABLE_FORMS_RECORDING", null);
            }
        }
    }
}
