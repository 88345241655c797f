/*
 * Checks two messages built from resources: the one for copying out of a late-load item collection
 * that is not loaded, and the errors of the Equal and In match operations.
 */
using System;
using System.IO;
using Xunit;
using Zendedex.ContainerModel;
using Zendedex.ContainerModel.FileModel;
using Zendedex.Text.Outline;
using Zendedex.Text.Outline.SyntaxItemOperations;

namespace LineCounter.Tests
{
    public class BuildTests
    {
        [Fact]
        public void CopyToOfAnUnloadedLateLoadCollectionThrowsTheResourceMessage()
        {
            using (var folder = new TempFolder())
            {
                folder.Write("a.cs", "class A { }");
                var manager = new LocalFileListManager(false);
                // With automatic loading off, CopyTo cannot load the folder's one entry itself, so
                // it refuses with the resource message.
                manager.AutoEnsureSubItemsLoaded = false;
                var item = new ContainerItem<LocalFile>(new LocalDirectory(folder.Path), true, "top");
                manager.Root.Items.Add(item);
                item.Items.LateLoadEnabled = true;

                var error = Assert.Throws<InvalidOperationException>(() => item.Items.CopyTo(new IContainerItem<LocalFile>[1], 0));
                Assert.Equal("The objects in all of the sub containers are not loaded correctly.", error.Message);
            }
        }

        [Fact]
        public void EqualAndInOperationsReportTheExpectedValues()
        {
            SessionError error;
            // The error names the expected value in double quotes and uses the UnexpectedValue
            // code.
            Assert.False(new EqualOperation<string>("class").Process("struct", null, null, out error));
            Assert.Equal(OperationErrorCodes.UnexpectedValue, error.Code);
            Assert.Contains("\"class\"", error.Message);

            // For InOperation, the accepted values appear in the message joined by ", ".
            Assert.False(new InOperation<string>("{", "}").Process(";", null, null, out error));
            Assert.Equal(OperationErrorCodes.UnexpectedValue, error.Code);
            Assert.Contains("{, }", error.Message);
        }
    }
}
