/*
 * Tests the Xml profile through its public members. Values set by section and entry are read back
 * by a second instance. Buffered changes stay in memory until disposal, with an optional file
 * lock. Changing handlers can cancel an encoding change or a write. Read-only and unnamed profiles
 * throw InvalidOperationException.
 */
using System;
using System.IO;
using System.Text;
using OA.Common.Profile;
using Xunit;

namespace OA.Common.Tests
{
    public class XmlProfileTests : TempFolder
    {
        [Fact]
        public void SetValueThenGetValue()
        {
            Xml profile = new Xml(PathOf("profile.xml"));
            // The file does not exist yet, so any entry reads as null.
            Assert.Null(profile.GetValue("db", "host"));

            profile.SetValue("db", "host", "localhost");
            profile.SetValue("db", "port", 5432);
            profile.SetValue("ui", "lang", "zh");
            // Setting the same entry again overwrites it. The integer port is read back as the
            // text "5432".
            profile.SetValue("db", "host", "server");

            // The copy shares only the name, so its reads show what was saved to the file.
            Xml other = new Xml(profile);
            Assert.Equal("server", other.GetValue("db", "host"));
            Assert.Equal("5432", other.GetValue("db", "port"));
            Assert.Equal("zh", other.GetValue("ui", "lang"));
            // A missing entry in an existing section and a missing section both give null.
            Assert.Null(other.GetValue("ui", "host"));
            Assert.Null(other.GetValue("log", "host"));

            Assert.Throws<InvalidOperationException>(() => new Xml().GetValue("db", "host"));
        }

        [Fact]
        public void BufferWritesOnDispose()
        {
            string path = PathOf("profile.xml");
            Xml profile = new Xml(path);
            profile.SetValue("db", "host", "localhost");
            // This snapshot proves the file stays unchanged until the using block disposes the
            // buffer.
            byte[] before = File.ReadAllBytes(path);

            using (profile.Buffer(false))
            {
                profile.SetValue("db", "host", "server");
                profile.SetValue("ui", "lang", "zh");
                Assert.True(profile.Buffering);
                Assert.Equal(before, File.ReadAllBytes(path));
            }
            Assert.False(profile.Buffering);
            Assert.Equal("server", new Xml(path).GetValue("db", "host"));
            Assert.Equal("zh", new Xml(path).GetValue("ui", "lang"));

            // Buffer() with no argument locks the file, so opening it elsewhere throws IOException
            // until disposal. The value written in the earlier buffer survives.
            using (profile.Buffer())
            {
                Assert.Throws<IOException>(() => File.OpenRead(path).Dispose());
                profile.SetValue("db", "host", "locked");
            }
            Assert.Equal("locked", new Xml(path).GetValue("db", "host"));
            Assert.Equal("zh", new Xml(path).GetValue("ui", "lang"));
        }

        [Fact]
        public void EncodingRaisesCancellableChangeEvents()
        {
            string path = PathOf("profile.xml");
            Xml profile = new Xml(path);
            string seen = "";
            EventHandler<ProfileChangeArgs> record = (sender, e) => seen += e.ChangeType + ":" + e.Entry + ";";
            // Cancelling blocks both changes: Encoding stays UTF8 and no file is created.
            profile.Changing += (sender, e) => e.Cancel = true;
            profile.Changed += record;

            profile.Encoding = Encoding.Unicode;
            profile.SetValue("db", "host", "server");
            Assert.Equal(Encoding.UTF8, profile.Encoding);
            Assert.False(File.Exists(path));

            // The copy has no cancelling handler, so both changes go through. Only the copy raises
            // events, so record logs one Other for Encoding and one SetValue for host.
            profile = new Xml(profile);
            profile.Changed += record;
            profile.Encoding = Encoding.Unicode;
            profile.SetValue("db", "host", "server");
            Assert.Equal("Other:Encoding;SetValue:host;", seen);
            // Encoding.Unicode writes the UTF-16 little-endian byte order mark first.
            Assert.Equal(new byte[] { 0xFF, 0xFE }, File.ReadAllBytes(path)[..2]);
            Assert.Equal("server", profile.GetValue("db", "host"));

            // Read-only blocks both the encoding change and the write.
            profile.ReadOnly = true;
            Assert.Throws<InvalidOperationException>(() => profile.Encoding = Encoding.UTF8);
            Assert.Throws<InvalidOperationException>(() => profile.SetValue("db", "host", "other"));
        }
    }
}
