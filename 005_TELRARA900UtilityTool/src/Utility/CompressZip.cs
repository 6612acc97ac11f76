/*
 * Packs up to two files into a zip archive and unpacks an archive into a folder, using DotNetZip
 * with UTF-8 entry names. Unpacking skips any entry that would land outside the target folder,
 * keeps files already present, and hands back the path of the first accepted entry. Both methods
 * report failure through a false return and the exception text in errmsg rather than throwing.
 */
using Ionic.Zip;
using System;
using System.Text;

namespace TELRARA900UtilityTool.Utility
{
    class CompressZip
    {
        private static CompressZip instance;

        public static CompressZip Instance
        {
            get
            {
                if (instance == null)
                    instance = new CompressZip();
                return instance;
            }
        }

        /// <summary>
        /// 圧縮処理
        /// </summary>
        /// <param name="fname1"></param>
        /// <param name="fname2"></param>
        /// <param name="zfname"></param>
        /// <param name="errmsg"></param>
        /// <returns></returns>
        public bool CompressToZipFile(string fname1, string fname2, string zfname, ref string errmsg)
        {
            // Either name may be empty to leave it out; both files go to the archive root because
            // the directory-in-archive argument is empty.
            bool ret = false;
            errmsg = string.Empty;
            try
            {
                // UTF-8 is given so entry names with non-ASCII characters are stored in that
                // encoding.
                using (ZipFile zip = new ZipFile(System.Text.Encoding.GetEncoding("UTF-8")))
                {
                    if (fname1 != string.Empty)
                    {
                        zip.AddFile(fname1, "");        // zip圧縮ファイルに追加
                    }
                    if (fname2 != string.Empty)
                    {
                        zip.AddFile(fname2, "");        // zip圧縮ファイルに追加
                    }
                    zip.Save(zfname);
                    zip.Dispose();

                    ret = true;
                }
            }
            catch (Exception ex)
            {
                errmsg = ex.Message;
            }
            return ret;
        }
        /// <summary>
        /// 解凍処理
        /// </summary>
        /// <param name="zfname"></param>
        /// <param name="extpath"></param>
        /// <param name="firstSqlPath"></param>
        /// <param name="errmsg"></param>
        public bool UnCompressFromZipFile(string zfname, string extpath, ref string firstSqlPath, ref string errmsg)
        {
            bool ret = false;
            errmsg = string.Empty;
            // firstSqlPath becomes the path of the first entry that passes the folder check, built
            // as extpath + "/" + entry name, whether or not that entry is actually extracted.
            firstSqlPath = string.Empty;
            try
            {
                // 読取り、特定フォルダに解凍
                using (ZipFile zip1 = ZipFile.Read(zfname))
                {
                    zip1.ExtractExistingFile = ExtractExistingFileAction.OverwriteSilently;
                    foreach (ZipEntry zipEntry in zip1)
                    {
					    // 解凍
                        if (!IsInsideFolder(extpath, zipEntry.FileName))
                        {
                            continue;
                        }
                        string path = extpath + "/" + zipEntry.FileName;
                        // Extraction happens only when fileExist reports false for the target
                        // path, so a file already there is not replaced.
                        if (FileAccess.Instance.fileExist(path) == false)
                        {
                            zipEntry.Extract(extpath);
                        }
                        if (firstSqlPath == string.Empty)
                        {
                            firstSqlPath = path;
                        }
                    }
                }
                // Also reached for an empty archive or when nothing was extracted; firstSqlPath
                // then stays empty, so callers should check it as well.
                ret = true;
            }
            catch (Exception ex)
            {
                errmsg = ex.Message;
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Resolves both paths fully and requires the entry to start with the base folder plus a
        /// separator, ignoring case. Example: base "C:\out", entry "a/b.sql" gives
        /// "C:\out\a\b.sql", which is inside; entry "../x.sql" gives "C:\x.sql", which is not. The
        /// added separator stops a sibling such as "C:\out2" from matching "C:\out". An empty base
        /// means the current directory.
        /// </summary>
        private static bool IsInsideFolder(string baseDir, string entryName)
        {
            string baseFull = System.IO.Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
            if (!baseFull.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
            {
                baseFull += System.IO.Path.DirectorySeparatorChar;
            }
            string target = System.IO.Path.GetFullPath(System.IO.Path.Combine(baseFull, entryName));
            return target.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }
    }
}
