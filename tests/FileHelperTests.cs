/*
 * xUnit tests that pin down FileHelper behaviour. Each test works on paths from PathOf in the
 * folder that TempFolder provides. They cover default and named encodings for Append, Write and
 * Read, byte round trips at two sizes, file name rules, size formatting thresholds, and the MD5
 * result and its failure.
 */
using System;
using System.IO;
using System.Text;
using Xunit;

namespace OA.Common.Tests
{
    public class FileHelperTests : TempFolder
    {
        // "中文" in GB2312.
        private static readonly byte[] Gb2312Text = { 0xD6, 0xD0, 0xCE, 0xC4 };

        [Fact]
        public void AppendWritesGb2312ByDefaultOrTheNamedEncoding()
        {
            string path = PathOf("append.txt");
            FileHelper.Append(path, "中");
            // An empty encoding name falls back to the same default as no name, so both appends
            // together must equal the GB2312 bytes.
            FileHelper.Append(path, "文", "");
            Assert.Equal(Gb2312Text, File.ReadAllBytes(path));

            string utf8 = PathOf("utf8.txt");
            FileHelper.Append(utf8, "中文", "utf-8");
            Assert.Equal("中文", File.ReadAllText(utf8, Encoding.UTF8));
        }

        [Fact]
        public void WriteOverwritesInUtf8OrWritesALineInTheNamedEncoding()
        {
            string path = PathOf("write.txt");
            // The longer first text checks that Write truncates. The exact byte match also shows
            // that the UTF-8 output has no byte order mark.
            FileHelper.Write(path, "a longer first text");
            FileHelper.Write(path, "中文");
            Assert.Equal(Encoding.UTF8.GetBytes("中文"), File.ReadAllBytes(path));

            // Given an encoding name, Write adds a line ending, and the default GB2312 Read
            // decodes it back.
            FileHelper.Write(path, "中文", "GB2312");
            Assert.Equal("中文" + Environment.NewLine, FileHelper.Read(path));
        }

        /// <summary>
        /// One size ends exactly on a 2 MiB boundary and the other runs half a MiB past it.
        /// </summary>
        [Theory]
        [InlineData(2 * 1024 * 1024 + 512 * 1024)]
        [InlineData(2 * 1024 * 1024)]
        public void WriteDatasAndReadDatasRoundTripAcrossChunks(int size)
        {
            string path = PathOf("datas.bin");
            byte[] datas = new byte[size];
            // Seeding Random with the size makes each case's content the same on every run.
            new Random(size).NextBytes(datas);

            Assert.True(FileHelper.WriteDatas(path, datas));
            Assert.Equal(datas, FileHelper.ReadDatas(path));
            // A read-only file must still be readable, so ReadDatas needs only read access. The
            // attribute is reset so that the later write and the folder cleanup are not blocked.
            File.SetAttributes(path, FileAttributes.ReadOnly);
            Assert.Equal(datas, FileHelper.ReadDatas(path));
            File.SetAttributes(path, FileAttributes.Normal);
            Assert.False(FileHelper.WriteDatas(path, null));
        }

        [Fact]
        public void ReadUsesGb2312ByDefaultOrTheNamedEncoding()
        {
            string path = PathOf("read.txt");
            File.WriteAllBytes(path, Gb2312Text);
            Assert.Equal("中文", FileHelper.Read(path));
            Assert.Equal("中文", FileHelper.Read(path, ""));

            File.WriteAllText(path, "中文", Encoding.Unicode);
            Assert.Equal("中文", FileHelper.Read(path, "utf-16"));
            // A missing file yields an empty string instead of an exception.
            Assert.Equal("", FileHelper.Read(PathOf("missing.txt")));
        }

        [Fact]
        public void NameRules()
        {
            Assert.Equal("", FileHelper.GetExtension(null));
            Assert.Equal("", FileHelper.GetExtension(""));
            Assert.Equal(".txt", FileHelper.GetExtension("dir/a.b.txt"));
            Assert.Equal("a.b", FileHelper.GetFileName("dir/a.b.txt"));

            // Each of the nine characters is replaced one for one. Without a replacement, the next
            // call simply drops them.
            Assert.Equal("a_b_c_d_e_f_g_h_i_.txt", FileHelper.ProFileName("a/b\\c\"d:e*f?g<h>i|.txt", "_"));
            Assert.Equal("ab.txt", FileHelper.ProFileName("a:b?.txt"));

            // Extensions match case-insensitively and ".tif" is accepted but ".tiff" is not. The
            // FileInfo overload works on a file that was never created.
            Assert.True(FileHelper.IsImage("photo.JPG"));
            Assert.False(FileHelper.IsImage("photo.tiff"));
            Assert.True(FileHelper.IsImage(new FileInfo(PathOf("scan.tif"))));
        }

        [Fact]
        public void FileSizeUsesTheThresholds()
        {
            string path = PathOf("size.bin");
            // A missing file yields a fixed message instead of throwing.
            Assert.Equal("文件不存在", FileHelper.FileSize(path));

            File.WriteAllBytes(path, new byte[1023]);
            // 1023 stays below 1024, so it is shown in bytes. 1536/1024 gives 1.50KB and
            // 3·1024·1024 gives 3.00MB. The expected values are built with ToString so the decimal
            // separator follows the current culture.
            Assert.Equal("1023B", FileHelper.FileSize(path));
            File.WriteAllBytes(path, new byte[1536]);
            Assert.Equal(1.5m.ToString("0.00") + "KB", FileHelper.FileSize(path));
            File.WriteAllBytes(path, new byte[3 * 1024 * 1024]);
            Assert.Equal(3m.ToString("0.00") + "MB", FileHelper.FileSize(path));
        }

        [Fact]
        public void Md5IsLowercaseHexAndAMissingFileThrows()
        {
            string path = PathOf("md5.txt");
            File.WriteAllText(path, "abc");
            // Making the file read-only shows that hashing needs only read access. The hash is the
            // known MD5 of "abc" in lowercase hex.
            File.SetAttributes(path, FileAttributes.ReadOnly);
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", FileHelper.GetMD5HashFromFile(path));

            // Assert.Throws matches the exact type, so the failure must come out as a plain
            // Exception carrying this message prefix.
            Exception ex = Assert.Throws<Exception>(() => FileHelper.GetMD5HashFromFile(PathOf("missing.txt")));
            Assert.StartsWith("GetMD5HashFromFile() fail,error:", ex.Message);
        }
    }
}
