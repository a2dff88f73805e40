/*
 * Shows FileHelper in use from start to end. It creates a new temporary folder, writes a GB2312
 * text file and appends a second line to it, then writes a 1536-byte zero-filled binary file. It
 * prints what the read, size, hash, name, image-check and name-cleaning helpers return, then
 * deletes the folder.
 */
using System;
using System.IO;
using OA.Common;

namespace OA.Common.Example
{
    /// <summary>
    /// Writes a few files into a temporary folder with FileHelper and prints what comes back.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // Each run gets a new folder whose name starts with the prefix, and the recursive
            // delete at the end removes everything written into it.
            string dir = Directory.CreateTempSubdirectory("oa-common-example-").FullName;
            string text = Path.Combine(dir, "notes.txt");
            string data = Path.Combine(dir, "photo.jpg");

            FileHelper.Write(text, "第一行", "GB2312");
            FileHelper.Append(text, "第二行");
            FileHelper.WriteDatas(data, new byte[1536]);

            // The two lines come back joined by a newline, and the replacement shows them on one
            // line, as "第一行 / 第二行".
            Console.WriteLine("Read: " + FileHelper.Read(text).Replace(Environment.NewLine, " / "));
            // The 1536-byte file is above the 1024-byte threshold, so it is shown in KB with two
            // decimals, as 1.50KB.
            Console.WriteLine("FileSize: " + FileHelper.FileSize(text) + ", " + FileHelper.FileSize(data));
            Console.WriteLine("ReadDatas: " + FileHelper.ReadDatas(data).Length + " bytes");
            Console.WriteLine("MD5: " + FileHelper.GetMD5HashFromFile(text));
            Console.WriteLine("GetFileName: " + FileHelper.GetFileName(data) + ", GetExtension: " + FileHelper.GetExtension(data));
            Console.WriteLine("IsImage: " + FileHelper.IsImage(data) + ", " + FileHelper.IsImage(text));
            // The colon and the question mark are replaced by "_", giving "报告_2026_.txt".
            Console.WriteLine("ProFileName: " + FileHelper.ProFileName("报告:2026?.txt", "_"));

            Directory.Delete(dir, true);
        }
    }
}
