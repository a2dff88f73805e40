/*
 * Static helpers for files on disk: reading, writing and appending text in a chosen encoding,
 * reading and writing raw bytes, cleaning file names, detecting images by extension, formatting
 * file sizes and computing MD5 digests. Each text method that takes an encoding name falls back to
 * GB2312 when that name is null or empty, and the Append and Read overloads without one pass
 * GB2312 explicitly. The static constructor registers the code-pages provider so that name
 * resolves. The methods share no other state and can be called in any order.
 */
using System;
using System.Text;
using System.IO; 
using System.Collections.Generic;
using System.Security.Cryptography; //MD5

namespace OA.Common
{
    /// <summary>
    /// 文件操作帮助类
    /// </summary>
    public class FileHelper
    {
        /// <summary>
        /// Runs once before the first use of any member, so the GB2312 lookups in Append, Write and
        /// Read can resolve that name.
        /// </summary>
        static FileHelper()
        {
            // GB2312, the default text encoding here, is served by the code-pages provider.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        /// <summary>
        /// 获取文件扩展名
        /// </summary>
        /// <param name="FileName"></param>
        /// <returns></returns>
        public static string GetExtension(string FileName)
        {
            // Null and empty names both yield an empty string instead of reaching
            // Path.GetExtension; otherwise the result keeps the leading dot, e.g. "report.JPG"
            // gives ".JPG".
            if (FileName == null || FileName == "")
            {
                return "";
            }
            else
            {
                return System.IO.Path.GetExtension(FileName);
            }
        }

        #region 追加内容

        public static void Append(string path, string content)
        {
            FileHelper.Append(path, content, "GB2312");
        }
        /// <summary>
        /// 追加文件
        /// </summary>
        /// <param name="path">路径</param>
        /// <param name="content">内容</param>
        public static void Append(string path, string content, string EncodeString)
        {
            // A null or empty encoding name falls back to GB2312, while an unknown non-empty name
            // makes Encoding.GetEncoding throw.
            if (string.IsNullOrEmpty(EncodeString))
            {
                EncodeString = "GB2312";
            }
            // The true argument opens the file in append mode and creates it when it does not
            // exist, so content goes after any existing text with no newline added.
            using (StreamWriter sw = new StreamWriter(path, true, Encoding.GetEncoding(EncodeString)))
            {
                sw.Write(content);
                sw.Close();
            }
        }

        #endregion

        #region 写入文件
        /// <summary>
        /// 写入文本文件
        /// </summary>
        /// <param name="path"></param>
        /// <param name="contend"></param>
        public static void Write(string path, string contend)
        {
            // File.CreateText writes UTF-8 and overwrites any existing file, so this overload does
            // not use the GB2312 default of the other text methods.
            StreamWriter sw = File.CreateText(path);
            sw.Write(contend);
            sw.Close();
        }
        public static void Write(string path, string contend, string EncodeString)
        {
            if (string.IsNullOrEmpty(EncodeString))
            {
                EncodeString = "GB2312";
            }

            // Unlike the two-argument overload, this one uses WriteLine, so a line terminator
            // follows the content.
            using (StreamWriter sw = new StreamWriter(path, false, Encoding.GetEncoding(EncodeString)))
            {
                sw.WriteLine(contend);
                sw.Close();
            }

        }

        /// <summary>
        /// 写入文件
        /// </summary>
        /// <param name="path">路径</param>
        /// <param name="datas">号内的是数据</param>
        /// <returns>写入是否成功</returns>
        public static bool WriteDatas(string path, byte[] datas)
        {
            FileStream fs = null;
            BinaryWriter bw = null;
            bool wflag = false;
            try
            {
                // FileMode.Create truncates an existing file or creates a new one.
                fs = new FileStream(path, FileMode.Create);
                bw = new BinaryWriter(fs);
                bw.Write(datas, 0, datas.Length);
                wflag = true;
            }
            catch (Exception)
            {
                // Any failure, including a null datas array or an unwritable path, is reported
                // only through the false result.
                wflag = false;
            }
            finally
            {
                if (bw != null)
                {
                    bw.Close();
                }
                if (fs != null)
                {
                    fs.Close();
                }
            }
            return wflag;
        }

        #endregion

        #region 读取文件

        public static string Read(string path)
        {
            return FileHelper.Read(path, "GB2312");
        }
        /// <summary>
        ///读取文件的所有数据
        /// </summary>
        /// <param name="path">文件的路程</param>
        /// <returns>返回文件的数据</returns>
        public static string Read(string path, string EncodeString)
        {
            if (string.IsNullOrEmpty(EncodeString))
            {
                EncodeString = "GB2312";
            }
            // A missing file yields an empty string, the same result as an empty file.
            string datas = "";
            if (File.Exists(path))
            {
                using (StreamReader sr = new StreamReader(path, Encoding.GetEncoding(EncodeString)))
                {
                    datas = sr.ReadToEnd();
                    sr.Close();
                }
            }
            return datas;
        }
        /// <summary>
        /// 读取文件数据
        /// </summary>
        /// <param name="path">路径</param>
        /// <returns>文件数据</returns>
        public static byte[] ReadDatas(string path)
        {
            // Builds the result in 1 MB chunks; for a 1.5 MB file the loop reads 1 MB, then the
            // remaining 0.5 MB, then stops once length reaches 2 MB.
            int chunkSize = 1024 * 1024; //1M
            long length = 0;
            // FileMode.Open throws when the file does not exist, unlike Read, which returns an
            // empty string.
            FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read);
            BinaryReader br = new BinaryReader(stream);
            long size = stream.Length;
            List<byte> datas = new List<byte>();
            while (length <= size)
            {
                byte[] buffer;
                if (length + chunkSize > size)
                {
                    // When size is an exact multiple of chunkSize, the last pass lands here with a
                    // zero-length buffer and adds nothing.
                    buffer = new byte[size - length];
                    br.Read(buffer, 0, Convert.ToInt32(size - length));
                }
                else
                {
                    buffer = new byte[chunkSize];
                    br.Read(buffer, 0, chunkSize);
                }
                datas.AddRange(buffer);
                length = length + chunkSize;
            }
            br.Close();
            stream.Close();
            return datas.ToArray();
        }

        #endregion
         
        #region 从目录中获取文件名
        /// <summary>
        /// 从目录中取文件名
        /// </summary>
        /// <param name="FullPath"></param>
        /// <returns></returns>
        public static string GetFileName(string FullPath)
        {
            return System.IO.Path.GetFileNameWithoutExtension(FullPath);
        }
        #endregion
         
        #region 其他方法

        /// <summary>
        /// 文件名检查
        /// </summary>
        /// <param name="Filename">原始文件名</param>
        /// <param name="rep">需要替换的符号(如果替换的是“\\”磁盘文件夹，那么会处理错误)</param>
        /// <returns>返回除去后的文件名称</returns>
        public static string ProFileName(string Filename,string rep){
            // Each of the nine characters / \ " : * ? < > | is replaced by rep in turn, e.g. with
            // rep "" the name "a:b?.txt" becomes "ab.txt"; a null Filename throws on the first
            // Replace.
            Filename = Filename.Replace("/", rep);
            Filename = Filename.Replace("\\", rep);
            Filename = Filename.Replace("\"", rep);
            Filename = Filename.Replace(":", rep);
            Filename = Filename.Replace("*", rep);
            Filename = Filename.Replace("?", rep);
            Filename = Filename.Replace("<", rep);
            Filename = Filename.Replace(">", rep);
            Filename = Filename.Replace("|", rep);
            return Filename;
        }

        /// <summary>
        /// 去掉非法字符
        /// </summary>
        /// <param name="Filename"></param>
        /// <returns></returns>
        public static string ProFileName(string Filename)
        {
            return ProFileName(Filename, "");
        }
         
        /// <summary>
        /// 判断是不是图片文件 
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static bool IsImage(string filename)
        {
            string extension = FileHelper.GetExtension(filename).ToLower();
            // The lowercased extension is compared, so ".PNG" matches; a null or empty name gets
            // "" from GetExtension and so returns false.
            if (extension == ".gif" || extension == ".jpg" || extension == ".jpeg" || extension == ".bmp" || extension == ".png" || extension == ".tif")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 判断是不是图片文件 
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public static bool IsImage(System.IO.FileInfo file)
        {
            // Only the extension of the full path decides the result; the file's contents are not
            // examined.
            return IsImage(file.FullName);
        }
          
        /// <summary>
        /// 返回文件大小
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string FileSize(string path)
        {
            // A missing file returns a message string rather than throwing.
            if (!System.IO.File.Exists(path))
            {
                return "文件不存在";
            }
            else
            {
                // The decimal divisions are formatted to two places, e.g. 1536 bytes gives
                // "1.50KB" and 3,145,728 gives "3.00MB".
                decimal length = new FileInfo(path).Length;
                if (length < (1024))
                {
                    return length.ToString() + "B";
                }
                else if (length < (1024 * 1024))
                {
                    return (length / 1024).ToString("0.00") + "KB";
                }
                else if (length < (1024 * 1024 * 1024))
                {
                    return (length / 1024 / 1024).ToString("0.00") + "MB";
                }
                else
                {
                    // Any size from 1,073,741,824 bytes up is shown in GB.
                    return (length / 1024 / 1024 / 1024).ToString("0.00") + "GB";
                }
            }
        }

        public static string GetMD5HashFromFile(string fileName)
        {
            try
            {
                FileStream file = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                MD5 md5 = new MD5CryptoServiceProvider();
                // ComputeHash reads the whole stream, and the 16-byte digest becomes 32 lowercase
                // hex characters through the "x2" format.
                byte[] retVal = md5.ComputeHash(file);
                file.Close();

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < retVal.Length; i++)
                {
                    sb.Append(retVal[i].ToString("x2"));
                }
                return sb.ToString();
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing file, surfaces as a new Exception whose message
                // includes the original message.
                throw new Exception("GetMD5HashFromFile() fail,error:" + ex.Message);
            }
        }

        #endregion
          
    }
}
