/*
 * Checks the static Tracer's indented Start and End lines as a TextWriterTraceListener receives
 * them. Also checks the display name, type name, icon and system image index that
 * FileHelper.GetShellFileInfo gives files and folders.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using sliver.Diagnostics;
using Xunit;
using Zendedex.Utilities;

namespace LineCounter.Tests
{
    public class NativeStubTests
    {
        [Fact]
        public void TracerWritesNestedIndentedLinesWithTheElapsedTime()
        {
            var writer = new StringWriter();
            var listener = new TextWriterTraceListener(writer);
            // Tracer's switches are static and Trace.Listeners is shared, so the finally block
            // turns them off and removes the listener even when a step throws. The test assembly
            // also turns off parallel test runs.
            Trace.Listeners.Add(listener);
            try
            {
                Tracer.Enabled = true;
                Tracer.TrackTime = true;
                Tracer.IndentSize = 2;
                Tracer.WriteStart("outer");
                Tracer.WriteStart("inner");
                Tracer.WriteEnd();
                Tracer.WriteEnd();
                // "untimed" starts with time tracking off and ends with it on, so its End line
                // takes a different form from the timed ones.
                Tracer.TrackTime = false;
                Tracer.WriteStart("untimed");
                Tracer.TrackTime = true;
                Tracer.WriteStart("timed");
                Tracer.WriteEnd();
                Tracer.WriteEnd();
                listener.Flush();
            }
            finally
            {
                Tracer.Enabled = false;
                Tracer.TrackTime = false;
                Trace.Listeners.Remove(listener);
            }
            // Lines that begin with "Starting Trace" are dropped, leaving eight: four Start lines
            // and four End lines.
            string[] lines = writer.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            lines = Array.FindAll(lines, line => !line.StartsWith("Starting Trace"));
            Assert.Equal(8, lines.Length);
            // The indent is IndentSize times the depth, so "outer" gets two spaces and "inner"
            // four. End lines put the elapsed time first, then a space, then the same indent.
            Assert.EndsWith("  Start outer", lines[0]);
            Assert.EndsWith("    Start inner", lines[1]);
            Assert.Matches(@"\d{4}\.\d{3}ms     End inner$", lines[2]);
            Assert.Matches(@"\d{4}\.\d{3}ms   End outer$", lines[3]);
            Assert.Matches(@"\d{4}\.\d{3}ms     End timed$", lines[6]);
            Assert.Matches(@"\d{6} +End untimed$", lines[7]);
        }

        [Fact]
        public void GetShellFileInfoDescribesFilesAndFolders()
        {
            using (var folder = new TempFolder())
            {
                string a = folder.Write("a.cs", "class A { }");
                string b = folder.Write("b.cs", "class B { }");
                string sub = Directory.CreateDirectory(Path.Combine(folder.Path, "sub")).FullName;

                // The two .cs files share a type name and an image index whatever the icon size.
                // IconSize.None gives no icon, and the folder gets its own index and type name.
                var infoA = FileHelper.GetShellFileInfo(a, FileHelper.IconSize.Small);
                var infoB = FileHelper.GetShellFileInfo(b, FileHelper.IconSize.Large);
                var infoSub = FileHelper.GetShellFileInfo(sub, FileHelper.IconSize.None);

                Assert.Equal("a.cs", infoA.DisplayName);
                Assert.Equal("CS File", infoA.TypeName);
                Assert.Equal(16, infoA.Icon.Width);
                Assert.Equal(32, infoB.Icon.Height);
                Assert.Equal(infoA.SystemImageListIndex, infoB.SystemImageListIndex);
                Assert.Equal("sub", infoSub.DisplayName);
                Assert.Equal("File folder", infoSub.TypeName);
                Assert.NotEqual(infoA.SystemImageListIndex, infoSub.SystemImageListIndex);
                Assert.Null(infoSub.Icon);
            }
        }
    }
}
