/*
 * Exercises the process-wide TraceHandler: its in-memory history with severity filter and size
 * limit, its log file with a startup line and multi-line entries, the wrapping of exceptions into
 * FinalException, and the error dialog. The handler's state is static, so the constructor and
 * Dispose both call Reset, which re-initialises every setting and clears the list; without it, one
 * test's entries and settings would leak into the next.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Xunit;
using zalvoLix.Library.Traceing;

namespace zalvoLix.Tests.Library
{
    /// <summary>TraceHandler is process-wide: every test starts and ends from its defaults.</summary>
    public class TraceTests : IDisposable
    {
        public TraceTests() { Reset(); }
        public void Dispose() { Reset(); }

        private static void Reset()
        {
            // Keeps a Verbose history of 100 entries, sets no file level or path, and gives an
            // empty startup message; the other settings are left at None or empty.
            TraceHandler.Initialize(enmTraceSeverity.Verbose, 100, enmTraceSeverity.None, "", enmTraceSeverity.None,
                                    "", 25, "", "", false, "", "", enmTraceSeverity.None, "");
            TraceHandler.ClearTraceEntryList();
        }

        [Fact]
        public void History_KeepsLevelsAndFormatsMessages()
        {
            // Raising the list level to warnings drops the Information entry, while the Always
            // entry is kept.
            TraceHandler.TraceSeverityList = enmTraceSeverity.WarningsAndHigher;
            int added = 0;
            // The event is static, so the handler is removed in finally, or it would go on
            // counting in later tests.
            EventHandler<TraceEntryEventArgs> count = (s, e) => added++;
            TraceHandler.TraceEntryAdded += count;
            try
            {
                TraceHandler.DateTimeTrace(enmMessageSeverity.Information, "dropped");
                TraceHandler.DateTimeTrace(enmMessageSeverity.Warning, @"a\tb");
                TraceHandler.DateTimeTrace(enmMessageSeverity.Always, "always is kept");
                TraceHandler.DateTimeTrace(enmMessageSeverity.Error, "{0}-{1:00}", "x", 7);
                TraceHandler.DateTimeTrace(enmMessageSeverity.Fatal, "wrapped", new Exception("inner"));
                // A format that does not fit its arguments is recorded, never thrown.
                TraceEntry bad = TraceHandler.DateTimeTrace(enmMessageSeverity.Error, "{0} {1}", "only");
                Assert.Contains("{0} {1}", bad.Message);
                Assert.Contains("0: only", bad.Message);
            }
            finally { TraceHandler.TraceEntryAdded -= count; }

            // Five of the six calls reach the list and raise TraceEntryAdded; only the Information
            // one is filtered out.
            Assert.Equal(5, added);
            var errors = TraceHandler.GetTraceEntryList(enmTraceSeverity.ErrorsAndHigher);
            // The entries come back oldest first, formatted: "{0}-{1:00}" with x and 7 gives x-07,
            // and the attached exception's text shows in FullMessage.
            Assert.Equal(new[] { "x-07", "wrapped" }, errors.Take(2).Select(e => e.Message));
            Assert.Contains("inner", errors[1].FullMessage);
            var warnings = TraceHandler.GetTraceEntryList(enmTraceSeverity.WarningsAndHigher);
            // The backslash-t written in the verbatim string is stored as a real tab; Source is
            // the calling class and method.
            Assert.Equal("a\tb", warnings[0].Message);
            Assert.Equal("TraceTests.History_KeepsLevelsAndFormatsMessages", warnings[0].Source);
            Assert.Empty(TraceHandler.GetTraceEntryList(enmTraceSeverity.None));

            // Lowering the maximum trims the history to two entries; zero is refused with a
            // message containing 10000.
            TraceHandler.MaxTraceMessages = 2;
            Assert.Equal(2, TraceHandler.GetTraceEntryList(enmTraceSeverity.WarningsAndHigher).Count);
            var ex = Assert.ThrowsAny<Exception>(() => TraceHandler.MaxTraceMessages = 0);
            Assert.Contains("10000", ex.Message);
        }

        [Fact]
        public void File_WritesStartupAndEntriesAboveItsLevel()
        {
            // A fresh directory for each run; in finally, Reset runs first so the handler is
            // pointed away from the file before its directory is deleted.
            string dir = Path.Combine(Path.GetTempPath(), "libtrace" + Guid.NewGuid().ToString("N"));
            try
            {
                // The file takes warnings and higher, plus the startup line logged as Always from
                // TraceHandler.Initialize; because the name holds {date}, the file is found with a
                // wildcard.
                TraceHandler.Initialize(enmTraceSeverity.Verbose, 100, enmTraceSeverity.WarningsAndHigher,
                                        Path.Combine(dir, "trace_{date}.log"), enmTraceSeverity.None,
                                        "", 25, "", "", false, "", "", enmTraceSeverity.None, "started");
                TraceHandler.DateTimeTrace(enmMessageSeverity.Information, "not in file");
                TraceHandler.DateTimeTrace(enmMessageSeverity.Error, "line1\nline2", new InvalidOperationException("cause"));

                string[] lines = Directory.GetFiles(dir, "trace_*.log").SelectMany(File.ReadAllLines).ToArray();
                Assert.Contains(lines, l => l.EndsWith("\tAlways\tTraceHandler.Initialize\tstarted"));
                // Fields are tab-separated; later lines of a message and the exception go on
                // continuation lines that begin with three tabs, leaving the leading fields empty.
                Assert.Contains(lines, l => l.EndsWith("\tError\tTraceTests.File_WritesStartupAndEntriesAboveItsLevel\tline1"));
                Assert.Contains("\t\t\tline2", lines);
                Assert.Contains(lines, l => l.StartsWith("\t\t\tException: System.InvalidOperationException"));
                Assert.DoesNotContain(lines, l => l.Contains("not in file"));
            }
            finally
            {
                Reset();
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void HandleException_WrapsOnceAndKeepsState()
        {
            // Wrapping copies the message and severity, records the calling method, keeps the
            // original as InnerException, marks the entry as listed, and writes the inner
            // exception chain into InnerMessage.
            FinalException fe = TraceHandler.HandleException(enmMessageSeverity.Warning,
                new InvalidOperationException("bad", new ArgumentException("root")));
            Assert.Equal("bad", fe.Message);
            Assert.Equal(enmMessageSeverity.Warning, fe.Severity);
            Assert.Equal("TraceTests.HandleException_WrapsOnceAndKeepsState", fe.ClassAndMethodName);
            Assert.IsType<InvalidOperationException>(fe.InnerException);
            Assert.True(fe.IsProcessed_List);
            TraceEntry entry = TraceHandler.GetTraceEntryList(enmTraceSeverity.Verbose).Single();
            Assert.Contains("Inner exception:", entry.InnerMessage);
            Assert.Contains("root", entry.InnerMessage);

            // A FinalException passes through unchanged and is not listed twice.
            Assert.Same(fe, TraceHandler.HandleException(enmMessageSeverity.Fatal, "other", fe));
            Assert.Equal(enmMessageSeverity.Warning, fe.Severity);
            Assert.Single(TraceHandler.GetTraceEntryList(enmTraceSeverity.Verbose));

            // Escapes in the message become real characters; a null exception still gives a
            // FinalException whose message says so.
            Assert.Equal("first\nsecond", TraceHandler.HandleException(enmMessageSeverity.Error, @"first\nsecond", new Exception()).Message);
            Assert.Equal("'ex' is Null", TraceHandler.HandleException(enmMessageSeverity.Error, null).Message);

            // A wrapping FinalException copies the inner one; the state survives serialization.
            var copy = new FinalException(enmMessageSeverity.Verbose, "x", fe);
            Assert.Equal("bad", copy.Message);
            Assert.Equal(enmMessageSeverity.Warning, copy.Severity);
            var stream = new MemoryStream();
            new BinaryFormatter().Serialize(stream, copy);
            stream.Position = 0;
            var back = (FinalException)new BinaryFormatter().Deserialize(stream);
            Assert.Equal(new object[] { "bad", enmMessageSeverity.Warning, true, fe.ClassAndMethodName },
                         new object[] { back.Message, back.Severity, back.IsProcessed_List, back.ClassAndMethodName });
        }

        [Fact]
        public void ErrorDialog_ShowsTheException()
        {
            var ex = new FinalException(enmMessageSeverity.Error, "shown");
            using (var dlg = new dlgErrorMessage(ex))
            {
                // The dialog is shown modeless and pumped once so it becomes visible; its property
                // grid must hold the very exception passed in.
                dlg.Show();
                Application.DoEvents();
                Assert.True(dlg.Visible);
                Assert.Same(ex, dlg.Controls.OfType<PropertyGrid>().Single().SelectedObject);
                dlg.Close();
            }
        }
    }
}
