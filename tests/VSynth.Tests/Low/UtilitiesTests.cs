/*
 * Unit tests for small helpers: a compressed data file with a header and an information block, a
 * copy-data container sent through XML text and read back, a worker thread whose items may remove
 * themselves while it runs, and an MD5 hex string. Each test writes values and checks what is read
 * back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using Utilities;
using XmlClasses;
using Xunit;

namespace VSynth.Tests.Low
{
    public class UtilitiesTests
    {
        [Fact]
        public void FileDataWritesCompressedAndReadsBack()
        {
            // GetTempFileName creates an empty file, which WriteCompressToFile then writes over;
            // the Delete at the end runs only if every assertion before it passes.
            string file = Path.GetTempFileName();
            XmlSerializer serializer = new XmlSerializer(typeof(List<string>));
            FileData data = new FileData { Type = "Sound", Info = new FileData.Information { Description = "a sine" } };
            data.WriteCompressToFile(file, serializer, new List<string> { "one", "two" });

            // The header, the payload and the information block are each read by a separate static
            // call on the same path, so each call must find its own part without the others having
            // been read first.
            Assert.Equal("GZip", FileData.ReadFileData(file).CompressType);
            Assert.Equal(new List<string> { "one", "two" }, FileData.ReadCompressFile<List<string>>(file, serializer));
            Assert.Equal("a sine", FileData.ReadInformation(file).Description);
            File.Delete(file);
        }

        [Fact]
        public void CopyDataRoundTripsAndRefusesBadText()
        {
            CopyData copy = new CopyData();
            copy.AddValue(CopyDataType.SYMBOL_TYPE_STRUCT, "<symbol/>");
            CopyData read = CopyData.GetCopyData(XmlSerialize.WriteAsText(CopyData.XmlSerializerCopyData, copy));
            Assert.Equal(CopyDataType.SYMBOL_TYPE_STRUCT, read.Data[0].Key);
            Assert.Equal("<symbol/>", read.Data[0].Value);
            // Text that is not XML gives null rather than an exception.
            Assert.Null(CopyData.GetCopyData("no xml"));
        }

        [Fact]
        public void ToDoThreadKeepsRunningAfterAnItemRemovesItself()
        {
            ToDoThread todo = new ToDoThread();
            AutoResetEvent ran = new AutoResetEvent(false);
            // Each item is overdue and removes itself, leaving the list empty.
            for (int i = 0; i < 2; i++)
            {
                // A negative interval makes the item due at once; the 2 s wait per item fails the
                // test if the thread stopped working after the first item removed itself.
                todo.Add(new ToDoIntervalItem(TimeSpan.FromSeconds(-1), (item, t) => { t.Remove(item); ran.Set(); }));
                Assert.True(ran.WaitOne(2000));
            }
            todo.Stop();
        }

        [Fact]
        public void Md5StringIsTheHexDigest()
        {
            // The expected value is 32 lowercase hex characters with no separators.
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Hash.Md5String("abc"));
        }
    }
}
