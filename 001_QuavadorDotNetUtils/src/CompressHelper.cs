/*
 * Compresses and restores data in memory with deflate streams, and builds and extracts zip
 * archives on disk, both through SharpZipLib. The in-memory methods work in pairs:
 * Compress(MemoryStream) with DeCompress(MemoryStream), Compress(byte[]) and CompressString with
 * the Base64 DeCompress methods, and CompressBytes with DeCompressBytes; every compressor here
 * uses level 9. The folder overloads of CompressFiles walk the tree recursively through
 * CompressFilesHelper, naming each entry by cutting a fixed-length prefix off its path, and
 * DeCompressFiles recreates that layout under a destination folder. A progress window is opened
 * only for a non-empty message and is closed in a finally block.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Zip.Compression;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using QUAVADOR.DotNetUtils.Extend;


namespace QUAVADOR.DotNetUtils
{
    public class CompressHelper
    {
        /// <summary>
        /// Chunk size, 1,048,576 bytes, of the buffers used to copy file and stream data; each call
        /// allocates its own buffer, so no buffer is shared between calls.
        /// </summary>
        public const int BUFFERSIZE = 1024 * 1024;
        #region 压缩
        /// <summary>
        /// 压缩内存流
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        public static MemoryStream Compress(MemoryStream stream)
        {
            byte[] buffer = null;
            // The input stream is disposed here, so callers must not use it afterwards; ToArray
            // copies all of its bytes whatever its Position.
            using(stream)
            {
                buffer = stream.ToArray();
            }
            MemoryStream ms = new MemoryStream();
            Deflater deflater = new Deflater(9);
            // The deflater's internal buffer is 1024 * 64 * 100 = 6,553,600 bytes, and the
            // Deflater's level 9 selects best compression.
            DeflaterOutputStream zos = new DeflaterOutputStream(ms, deflater, 1024 * 64 * 100);
            zos.Write(buffer, 0, buffer.Length);
            // Finish flushes the remaining compressed bytes into ms without closing it, which is
            // why ms can still be rewound and returned.
            zos.Finish();
            // Rewound so the caller, for example DeCompress(MemoryStream), reads the compressed
            // data from the start.
            ms.Position = 0;
            return ms;
        }


        /// <summary>
        /// 压缩（返回Base64字符串）
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public static string Compress(byte[] buffer)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                Deflater deflater = new Deflater(9);                
                DeflaterOutputStream zos = new DeflaterOutputStream(ms, deflater);
                zos.Write(buffer, 0, buffer.Length);
                zos.Finish();
                // ToArray is taken after Finish so the whole compressed stream is in the Base64
                // text that DeCompress(string) expects.
                return Convert.ToBase64String(ms.ToArray());
            }
        }


		/// <summary>
		/// 压缩
		/// </summary>
		/// <param name="buffer"></param>
		/// <returns></returns>
		public static byte[] CompressBytes(byte[] buffer)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				Deflater deflater = new Deflater(9);
				DeflaterOutputStream zos = new DeflaterOutputStream(ms, deflater, 1024 * 64 * 100);
				zos.Write(buffer, 0, buffer.Length);
				zos.Finish();
				// Returns the raw compressed bytes that DeCompressBytes restores, using the same
				// level and buffer size as Compress(MemoryStream).
				return ms.ToArray();
			}
		}


        /// <summary>
        /// 压缩字符串
        /// </summary>
        /// <param name="strValue"></param>
        /// <returns></returns>
        public static string CompressString(string strValue)
        {
            // Encoding.Unicode is UTF-16 little-endian, two bytes per character ("ab" becomes 4
            // bytes), so the result must be read back with DeCompressString, which uses the same
            // encoding.
            return Compress(Encoding.Unicode.GetBytes(strValue));
        }
        /// <summary>
        /// 压缩文件
        /// </summary>
        /// <param name="strFileName">被压缩的文件名</param>
        public static string CompressFile(string strFileName, string strTargetFile)
        {
            // The target name is kept as given, with no .zip appended.
            return CompressFile(strFileName, strTargetFile, false);                   
        }

        /// <summary>
        /// 压缩文件
        /// </summary>
        /// <param name="strFileName">被压缩的文件名</param>
        public static string CompressFile(string strFileName, string strTargetFile,bool boolZipExtend)
        {
            // The check ignores case: "out" becomes "out.zip" while "OUT.ZIP" is kept, and the
            // possibly changed name is what the method returns.
            if (boolZipExtend && !strTargetFile.ToLower().EndsWith(".zip"))
            {
                strTargetFile += ".zip";
            }
            // FileMode.Create replaces an existing archive, and FileShare.None keeps others from
            // opening it while it is written.
            using (Stream targetStream = File.Open(strTargetFile, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                using (ZipOutputStream zipOutStream = new ZipOutputStream(targetStream))
                {
                    zipOutStream.SetLevel(9);
                    byte[] buffer = new byte[BUFFERSIZE];
                    using (FileStream streamToZip = File.OpenRead(strFileName))
                    {
                        // The entry holds only the file name, without folders, and is stamped with
                        // the current time rather than the file's own time.
                        ZipEntry entry = new ZipEntry(Path.GetFileName(strFileName))
                        {
                            DateTime = DateTime.Now,
                            Size = streamToZip.Length
                        };
                        zipOutStream.PutNextEntry(entry);
                        // Copies the file in BUFFERSIZE chunks until Read returns 0 at end of
                        // file.
                        for (int sizeRead = streamToZip.Read(buffer, 0, buffer.Length); sizeRead > 0; sizeRead = streamToZip.Read(buffer, 0, buffer.Length))
                        {
                            zipOutStream.Write(buffer, 0, sizeRead);
                         
                        }
                      
                        // Finish writes the zip's central directory, so it must come after the
                        // last entry's data.
                        zipOutStream.Finish();
                       
                    }
                }
            }
            return strTargetFile;
        }

        /// <summary>
        /// 压缩目录下的文件（含子文件夹下的文件）
        /// </summary>
        /// <param name="strSource">源路径</param>
        /// <param name="strTargetFile">目标文件名</param>
        public static void CompressFiles(string strSource, string strTargetFile)
        {
            // No progress window, and the source is kept.
            CompressFiles(strSource, strTargetFile, null,false);
        }

        public static void CompressFiles(string[] listFileNames, string strTargetFile)
        {
            // Entry names come from the file paths, and the source files are kept.
            CompressFiles(listFileNames, null, strTargetFile, false);
        }

        public static void CompressFiles(string strSource, string strTargetFile, string progressMessage)
        {
            CompressFiles(strSource, strTargetFile, progressMessage, false);
        }

        /// <summary>
        /// 压缩目录下的文件（含子文件夹下的文件）
        /// </summary>
        /// <param name="strSource">源路径</param>
        /// <param name="strTargetFile">目标文件名</param>
        public static string CompressFiles(string strSource, string strTargetFile, string progressMessage, bool clearSource)
        {
            int intBaseDirectoryLength;
            // A path that is not an existing folder is compressed as that one file, named
            // relative to its parent folder's parent, as the files of a folder are.
            if (!Directory.Exists(strSource))
            {
                // Example: for "C:\data\b.txt" the folder "C:\data" gives index 2 + 1 = 3, so the
                // entry is "data\b.txt"; only backslashes count as separators.
                intBaseDirectoryLength = Path.GetDirectoryName(strSource).LastIndexOf('\\') + 1;
            }
            else
            {
                // For folder "C:\data\docs" the prefix length is 7 + 1 = 8, so
                // "C:\data\docs\a\b.txt" becomes entry "docs\a\b.txt", keeping the folder's own
                // name; with a trailing backslash ("C:\data\docs\") the length is 13 and entries
                // start below the folder.
                intBaseDirectoryLength = strSource.LastIndexOf('\\') + 1;
            }
            Crc32 crc = new Crc32();

            using (Stream targetStream = File.Open(strTargetFile, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                using (ZipOutputStream zipOutStream = new ZipOutputStream(targetStream))
                {
                    zipOutStream.SetLevel(9);
                    QUAVADOR.DotNetUtils.WinForms.ProgressStatus progress = null;
                    if (progressMessage != null && progressMessage.Length > 0)
                    {
                        // The window's total is the number of files in the whole tree, or 1 for a
                        // single file, matching the one UpdateStatus call CompressFilesHelper
                        // makes per file.
                        int count = Directory.Exists(strSource) ? Directory.GetFiles(strSource, "*", System.IO.SearchOption.AllDirectories).Length : 1;
                        progress = new QUAVADOR.DotNetUtils.WinForms.ProgressStatus(count, progressMessage);
                        progress.Show();
                    }
                    try
                    {
                        CompressFilesHelper(zipOutStream, crc, strSource, intBaseDirectoryLength, progress);
                        // Finish runs only after all entries are written; if the helper throws,
                        // the exception propagates once the progress window is closed.
                        zipOutStream.Finish();
                    }
                    finally
                    {
                        if (progress != null)
                        {
                            progress.Finish();
                        }
                    }
                }                
            }
            // Deletes strSource. A folder is removed with everything under it, and errors are
            // ignored.
            if (clearSource)
            {
				// This runs only after the archive streams are closed, so the zip is complete
				// before the source is removed.
				try {
					if (Directory.Exists(strSource))
					{
						Directory.Delete(strSource, true);
						// Both branches return strTargetFile; the early return only skips
						// File.Delete for a folder.
						return strTargetFile;
					}
					File.Delete(strSource);
				}catch{}
            }
			return strTargetFile;
        }

        /// <summary>
        /// 压缩多个文件
        /// </summary>
        /// <param name="listFileNames">要压缩的文件的全路径列表</param>
        /// <param name="strTargetFile">目标File</param>
        /// <param name="zipEntryNames">压缩包内的条目名列表（若为null或长度不足则默认为fileNames[i]）</param>
        /// <param name="clearSourceFiles">压缩后，是否清除源文件</param>
        public static void CompressFiles(string[] listFileNames, string[] zipEntryNames, string strTargetFile, bool clearSourceFiles)
        {
            Crc32 crc = new Crc32();

            using (Stream targetStream = File.Open(strTargetFile, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                using (ZipOutputStream zipOutStream = new ZipOutputStream(targetStream))
                {
                    zipOutStream.SetLevel(9);
                    byte[] buffer = new byte[BUFFERSIZE];


                    for (int i = 0; i < listFileNames.Length; i++)
                    {
                        string file = listFileNames[i];
                        string stringZipEntryName = file;
                        // A supplied name is used only when the array is long enough and its item
                        // at i is not rejected by IsNullOrEmptyExt; otherwise the full source path
                        // serves as the name.
                        if (zipEntryNames != null && i < zipEntryNames.Length && !zipEntryNames[i].IsNullOrEmptyExt())
                        {
                            stringZipEntryName = zipEntryNames[i];
                        }
                        using (FileStream streamToZip = File.OpenRead(file))
                        {
                            // Only the last part of the chosen name is kept, so "sub\a.txt" is
                            // stored as "a.txt" and folder structure is dropped; a name whose last
                            // part is empty, such as one ending in a separator, is used whole.
                            string fileName = Path.GetFileName(stringZipEntryName);
                            if (fileName.IsNullOrEmptyExt())
                            {
                                fileName = stringZipEntryName;
                            }
                            ZipEntry entry = new ZipEntry(fileName)
                            {
                                DateTime = DateTime.Now,
                                Size = streamToZip.Length
                            };
                            zipOutStream.PutNextEntry(entry);
                            for (int sizeRead = streamToZip.Read(buffer, 0, buffer.Length);
                                sizeRead > 0;
                                sizeRead = streamToZip.Read(buffer, 0, buffer.Length))
                            {
                                zipOutStream.Write(buffer, 0, sizeRead);
                            }
                        }
                    }
                    // One Finish after the loop closes the archive with all entries in it.
                    zipOutStream.Finish();                    
                }
            }
            if (clearSourceFiles)
            {
                // Runs after the archive is closed; each deletion is tried on its own and failures
                // are ignored, so one locked file does not stop the rest.
                for (int i = 0; i < listFileNames.Length; i++)
                {
                    try { File.Delete(listFileNames[i]); }
                    catch{}
                }
            }
        }

        /// <summary>
        /// Writes the files directly in strSource, then recurses into each subfolder, so entries
        /// appear folder by folder, depth first, and empty folders add no entries. Each entry name
        /// is the full path with its first intBaseDirectoryLength characters removed, so every path
        /// must start with the prefix the caller measured.
        /// </summary>
        private static void CompressFilesHelper(ZipOutputStream zipOutStream, Crc32 crc, string strSource, int intBaseDirectoryLength, QUAVADOR.DotNetUtils.WinForms.ProgressStatus progress)
        {
            string[] paths = null;
            string[] directories = null;

            if (Directory.Exists(strSource))
            {
                paths = Directory.GetFiles(strSource);
                directories = Directory.GetDirectories(strSource);
            }
            else
            {
                // A path that is not an existing folder is added as a single file.
                paths = new string[] { strSource };
            }

            // One buffer serves all files of this folder; each recursive call allocates its own.
            byte[] buffer = new byte[BUFFERSIZE];
            foreach (string file in paths)
            {
                using (FileStream streamToZip = File.OpenRead(file))
                {
                    ZipEntry entry = new ZipEntry(file.Substring(intBaseDirectoryLength))
                    {
                        DateTime = DateTime.Now,
                        Size = streamToZip.Length
                    };
                    zipOutStream.PutNextEntry(entry);
                    for (int sizeRead = streamToZip.Read(buffer, 0, buffer.Length);
                        sizeRead > 0;
                        sizeRead = streamToZip.Read(buffer, 0, buffer.Length))
                    {
                        zipOutStream.Write(buffer, 0, sizeRead);
                    }
                }
                if (progress != null)
                {
                    // Advanced once per file, after that file's data is written.
                    progress.UpdateStatus();
                }
            }
            if (directories != null)
            {
                foreach (string child in directories)
                {
                    CompressFilesHelper(zipOutStream, crc, child, intBaseDirectoryLength, progress);
                }
            }
        }
        #endregion

        #region 解压缩

        /// <summary>
        /// 解压缩内存流
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        public static MemoryStream DeCompress(MemoryStream stream)
        {
            // Reads from the stream's current position, so a stream returned by
            // Compress(MemoryStream), already rewound to 0, can be passed straight in.
            using (InflaterInputStream infStream = new InflaterInputStream(stream))
            {
                MemoryStream ms = new MemoryStream();
                byte[] buffer = new byte[BUFFERSIZE];
                for (var sizeRead = infStream.Read(buffer, 0, buffer.Length); sizeRead > 0;
                    sizeRead = infStream.Read(buffer, 0, buffer.Length))
                {
                    ms.Write(buffer, 0, sizeRead);
                }
                // Rewound so the caller reads the restored bytes from the start.
                ms.Position = 0;
                return ms;
            }

        }

        /// <summary>
        /// 解压缩
        /// </summary>
        /// <param name="strBase64String"></param>
        /// <returns></returns>
        public static byte[] DeCompress(string strBase64String)
        {
            byte[] buffer = null;
            // Convert.FromBase64String throws FormatException on text that is not valid Base64,
            // before any inflating starts.
            using (InflaterInputStream inf = new InflaterInputStream(new MemoryStream(Convert.FromBase64String(strBase64String))))
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    byte[] temp = new byte[BUFFERSIZE];
                    for (var sizeRead = inf.Read(temp, 0, temp.Length); sizeRead > 0;
                        sizeRead = inf.Read(temp, 0, temp.Length))
                    {
                        ms.Write(temp, 0, sizeRead);
                    }
                    buffer = ms.ToArray();
                }
            }
            return buffer;
        }

		/// <summary>
		/// 解压缩
		/// </summary>
		/// <param name="buffer"></param>
		/// <returns></returns>
		public static byte[] DeCompressBytes(byte[] buffer)
		{
            byte[] bytes = null;
			// Same copy loop as DeCompress(string), but on raw bytes such as those produced by
			// CompressBytes.
			using (InflaterInputStream inf = new InflaterInputStream(new MemoryStream(buffer)))
			{
				using (MemoryStream ms = new MemoryStream())
				{
					byte[] temp = new byte[BUFFERSIZE];
					for (var sizeRead = inf.Read(temp, 0, temp.Length); sizeRead > 0;
						sizeRead = inf.Read(temp, 0, temp.Length))
					{
						ms.Write(temp, 0, sizeRead);
					}
                    bytes = ms.ToArray();
				}
			}
			return bytes;
		}

        /// <summary>
        /// 解压缩字符串
        /// </summary>
        /// <param name="strBase64String"></param>
        /// <returns></returns>
        public static string DeCompressString(string strBase64String)
        {
            byte[] buffer = DeCompress(strBase64String);
            // Decodes as UTF-16 to match CompressString; bytes compressed from text in another
            // encoding would not round-trip.
            return Encoding.Unicode.GetString(buffer);
        }
        /// <summary>
        /// 解压缩文件
        /// </summary>
        /// <param name="strZipSourceFile"></param>
        /// <param name="strTargetFile"></param>
        public static void DeCompressFile(string strZipSourceFile, string strTargetFile)
        {
            // Extracts only the first entry of the archive, whatever its name, into strTargetFile;
            // an empty archive leaves no file.
            using (ZipInputStream zipStream = new ZipInputStream(File.OpenRead(strZipSourceFile)))
            {
                // The target's folder is created first so the FileStream below can open the file.
                string strTargetPath = Path.GetDirectoryName(Path.GetFullPath(strTargetFile));
                if (!Directory.Exists(strTargetPath))
                {
                    Directory.CreateDirectory(strTargetPath);
                }
#pragma warning disable 0168
                ZipEntry theEntry;
                while ((theEntry = zipStream.GetNextEntry()) != null)
                {
                    using (FileStream streamWriter = new FileStream(strTargetFile, FileMode.Create, FileAccess.Write, FileShare.None))
                    {
                        byte[] data = new byte[BUFFERSIZE];
                        for (int sizeRead = zipStream.Read(data, 0, data.Length); sizeRead > 0;
                            sizeRead = zipStream.Read(data, 0, data.Length))
                        {
                            streamWriter.Write(data, 0, sizeRead);
                        }
                        // Leaving the loop here means any further entries are never read.
                        break;
                    }
#pragma warning restore 0168
                }
            }
        }
        /// <summary>
        /// 解压缩目录(若zip内含子文件夹，会在解压目标文件夹下创建同名文件夹，将文件解压至该文件夹)
        /// </summary>
        /// <param name="strZipSourceFile"></param>
        /// <param name="strDestinationPath"></param>
        public static void DeCompressFiles(string strZipSourceFile, string strDestinationPath)
        {
            // No progress window.
            DeCompressFiles(strZipSourceFile, strDestinationPath, null);            
            
        }

        public static void DeCompressFiles(string strZipSourceFile, string strDestinationPath, string progressMessage)
        {
            // The trailing backslash makes Path.GetDirectoryName return the destination folder
            // itself ("C:\out" becomes "C:\out\", whose directory name is "C:\out" rather than
            // "C:\"), and keeps the StartsWith test below from matching a sibling such as
            // "C:\outer".
            if (!strDestinationPath.EndsWith("\\"))
            {
                strDestinationPath += "\\";
            }
            QUAVADOR.DotNetUtils.WinForms.ProgressStatus progress = null;
            using (ZipInputStream zipStream = new ZipInputStream(File.OpenRead(strZipSourceFile)))
            {
                try
                {
                    if (progressMessage != null && progressMessage.Length > 0)
                    {
                        // The progress total is the archive's size in bytes, and each update below
                        // reports the position reached in the compressed input.
                        progress = new QUAVADOR.DotNetUtils.WinForms.ProgressStatus((int)new FileInfo(strZipSourceFile).Length, progressMessage);
                        progress.Show();
                    }
                    ZipEntry theEntry;
                    string path = Path.GetDirectoryName(strDestinationPath);
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                    string strDestinationFullPath = Path.GetFullPath(strDestinationPath);

                    while ((theEntry = zipStream.GetNextEntry()) != null)
                    {
                        // Entries with no file part, such as folder entries ending in a separator,
                        // are skipped; folders are created only as files need them.
                        if (Path.GetFileName(theEntry.Name).Length > 0)
                        {
                            // GetFullPath folds any ".." parts, so an entry such as "..\x.txt"
                            // resolves outside the destination and is skipped by the prefix test,
                            // which ignores case.
                            string strEntryFile = Path.GetFullPath(strDestinationPath + theEntry.Name);
                            if (!strEntryFile.StartsWith(strDestinationFullPath, StringComparison.OrdinalIgnoreCase))
                            {
                                continue;
                            }
                            // Subfolders are created for names using '\\' or '/' (as zip libraries
                            // store them) as a separator at a position after the start.
                            if (theEntry.Name.IndexOfAny(new[] { '\\', '/' }) > 0)
                            {
                                // path becomes the destination plus the name up to its last
                                // separator, e.g. "a/b/c.txt" gives destination + "a/b", and
                                // CreateDirectory builds every missing level.
                                path = strDestinationPath + theEntry.Name.Substring(0, theEntry.Name.LastIndexOfAny(new[] { '\\', '/' }));
                                if (!Directory.Exists(path))
                                {
                                    Directory.CreateDirectory(path);
                                }
                            }
                            
                            // FileMode.Create overwrites any file of the same name already in the
                            // destination.
                            using (FileStream streamWriter = new FileStream(strEntryFile, FileMode.Create, FileAccess.Write, FileShare.None))
                            {
                                byte[] data = new byte[BUFFERSIZE];
                                for (int sizeRead = zipStream.Read(data, 0, data.Length); sizeRead > 0;
                                    sizeRead = zipStream.Read(data, 0, data.Length))
                                {
                                    streamWriter.Write(data, 0, sizeRead);
                                }
                                if (progress != null)
                                {
                                    progress.UpdateStatus((int)zipStream.Position);
                                }
                            }
                        }
                    }
                }
                finally
                {
                    if (progress != null)
                    {
                        // Closed even if extraction throws.
                        progress.Finish();
                    }
                }
            }
        }
        #endregion

    }

}
